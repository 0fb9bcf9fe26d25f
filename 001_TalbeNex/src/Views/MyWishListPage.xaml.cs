/*
 * Code-behind for a Xamarin.Forms page that asks its view model for prizes each time the page
 * appears.
 */
using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyWishListPage : ContentPage
    {
        public MyWishListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((MyWishListViewModel)BindingContext).GetPrizes();
        }
    }
}
