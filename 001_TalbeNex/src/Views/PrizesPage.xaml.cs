/*
 * Code-behind for a Xamarin.Forms page whose binding context is the view model from
 * PrizesViewModel.Current; it forwards UI events to that view model. Callers can set
 * ShowCategoryPicker or ShowSearch before the page shows. OnAppearing first runs Init on the view
 * model, then handles each set flag and clears it. Typing, tap and clear events go to the view
 * model's commands and SearchText.
 */
using System;
using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizesPage : ContentPage
    {
        /// <summary>
        /// A one-time request: OnAppearing opens the category picker and resets this to false, so
        /// later appearances do not reopen it.
        /// </summary>
        public bool ShowCategoryPicker { get; set; }
        public bool ShowSearch { get; set; }
        public PrizesPage()
        {
            InitializeComponent();
            BindingContext = PrizesViewModel.Current;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ((PrizesViewModel)BindingContext).Init();

            if (ShowCategoryPicker)
            {
                categoryPicker.OpenPicker();
                ShowCategoryPicker = false;
            }

            if (ShowSearch)
            {
                SearchEntry.Focus();
                ((PrizesViewModel)BindingContext).VisibleSearchBar = true;
                ShowSearch = false;
            }
        }

        /// <summary>
        /// Each text change runs SearchCommand with the entry's new text.
        /// </summary>
        void CustomEntryTextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            ((PrizesViewModel)BindingContext).SearchCommand.Execute(e.NewTextValue);

        }

        /// <summary>
        /// This and SearchTapped both run ShowSearchBarCommand; they differ only in whether the
        /// entry loses or gains focus.
        /// </summary>
        void ArrowLeftTapped(object sender, EventArgs e)
        {
            SearchEntry.Unfocus();
            ShowSearchBar();
        }

        void SearchTapped(object sender, EventArgs e)
        {
            SearchEntry.Focus();
            ShowSearchBar();
        }

        void ShowSearchBar()
        {
            ((PrizesViewModel)BindingContext).ShowSearchBarCommand.Execute(null);
        }

        void CleanSearchTapped(object sender, EventArgs e)
        {
            ((PrizesViewModel)BindingContext).SearchText = "";
        }

        async void ShowMenuRight(System.Object sender, System.EventArgs e)
        {
            await filter.ShowMenuRight();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            ((PrizesViewModel)BindingContext).ShowSearchBarCommand.Execute(null);
        }

        void HowToRedeemTapped(System.Object sender, System.EventArgs e)
        {
            // Shows InfoReedemPage as an animated modal over the shell.
            Shell.Current.Navigation.PushModalAsync(new InfoReedemPage(), true);
        }
    }
}
