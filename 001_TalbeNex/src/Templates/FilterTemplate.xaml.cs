/*
 * Drives a slide-in filter panel that starts hidden, with its own FilterViewModel as binding
 * context. ShowMenuRight slides the filter element to -260 while fading filterBackground to 0.7,
 * and the hide, apply and clean handlers all end in CloseFilter, which reverses both animations
 * and hides the view. The checked-change handlers keep the filter2 and filter3 radios exclusive of
 * each other and clear the matching Order or OrderPoints value.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.CustomControl;
using TalbeNex.Resx;
using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterTemplate : ContentView
    {
        private FilterViewModel ViewModel { get; set; }

        public FilterTemplate()
        {
            InitializeComponent();
            ViewModel = new FilterViewModel();
            BindingContext = ViewModel;
            IsVisible = false;
        }

        public async Task ShowMenuRight()
        {
            IsVisible = true;
            filterBackground.IsVisible = true;
            filterBackground.Opacity = 0;
            await Task.WhenAll<bool>
            (
                filter.TranslateTo(-260, 0, 300, Easing.SinInOut),
                filterBackground.FadeTo(0.7, 300,Easing.SinInOut)
            );
            // Pins the end values in case an animation is cancelled before it finishes.
            filter.TranslationX = -260;
            filterBackground.Opacity = 0.7;

        }


        private async void HideMenuRight(object sender, EventArgs e)
        {
            await CloseFilter();
        }

        private void filter2_1_CheckedChanged(object sender, EventArgs e)
        {          
            var rb = sender as RadioButton;
            // CheckedChanged also fires when a radio is unchecked. Returning here stops the
            // unchecks made below from clearing the other group in turn.
            if (!rb.IsChecked)
            {
                return;
            }
            filter3_1.IsChecked = false;
            filter3_2.IsChecked = false;
            ViewModel.OrderPoints = null;
        }

        private void filter3_1_CheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            if (!rb.IsChecked)
            {
                return;
            }
            filter2_1.IsChecked = false;
            filter2_2.IsChecked = false;
            ViewModel.Order = null;
        }

        private async void ApplyFilter(object sender, EventArgs e)
        {
            ViewModel.ApplyCommand.Execute(null);
            await CloseFilter();
        }

        private async void CleanFilter(object sender, EventArgs e)
        {
            // The unchecks below only reach the early return in the change handlers, so the three
            // view model values are also cleared explicitly.
            ViewModel.CleanCommand.Execute(null);
            filter1_1.IsChecked = false;
            filter1_2.IsChecked = false;
            filter1_3.IsChecked = false;
            filter1_4.IsChecked = false;
            filter2_1.IsChecked = false;
            filter2_2.IsChecked = false;
            filter3_1.IsChecked = false;
            filter3_2.IsChecked = false;
            ViewModel.Order = null;
            ViewModel.OrderPoints = null;
            ViewModel.TypePrize = null;

            await CloseFilter();
        }

        private async Task CloseFilter()
        {
            await Task.WhenAll<bool>
            (
                 filter.TranslateTo(260, 0, 300, Easing.SinInOut),
                 filterBackground.FadeTo(0, 300, Easing.SinInOut)
            );
            // TranslateTo moves to an absolute offset, so the next show travels from 260 to -260.
            filter.TranslationX = 260;
            filterBackground.IsVisible = false;
            IsVisible = false;
        }
    }
}
