/*
 * Xamarin.Forms page that loads its XAML layout and sends the back button to the prizes catalog
 * route.
 */
using Xamarin.Forms;

namespace TalbeNex.Views
{
    public partial class PrizeCartPage : ContentPage
    {
        public PrizeCartPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            Shell.Current.GoToAsync("//PrizesCatalogPage");
            // Returning true marks the press handled, so the default back navigation does not also
            // run.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
