/*
 * Home screen page that calls its view model's Appearing each time the page is shown. The cast
 * throws if the binding context is not a HomeViewModel.
 */
using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((HomeViewModel)BindingContext).Appearing();
        }
    }
}
