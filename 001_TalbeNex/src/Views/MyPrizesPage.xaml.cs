/*
 * Page code-behind that loads its XAML layout and, on every appearance, awaits its view model's
 * Init.
 */
using TalbeNex.ViewModels;
using Xamarin.Forms;

namespace TalbeNex.Views
{
    public partial class MyPrizesPage : ContentPage
    {
        public MyPrizesPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Throws if BindingContext is null or is not a MyPrizesViewModel.
            await ((MyPrizesViewModel)BindingContext).Init();
        }
    }
}
