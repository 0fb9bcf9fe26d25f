/*
 * Code-behind for the prizes catalog page: it creates its own PrizesCatalogViewModel as binding
 * context and forwards lifecycle, search and tap events to it. Tapping a prize stores it as JSON
 * in local storage before routing to the detail page, so only the back text travels in the route.
 */
using TalbeNex.Models;
using TalbeNex.ViewModels;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrizesCatalogPage : ContentPage
    {
        public PrizesCatalogPage()
        {
            InitializeComponent();
            // Every handler casts BindingContext to PrizesCatalogViewModel, so assigning another
            // type breaks them at runtime.
            BindingContext = new PrizesCatalogViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((PrizesCatalogViewModel)BindingContext).OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            Shell.Current.GoToAsync("//HomePage");
            // Returning true stops the default back handling, which is replaced by the unawaited
            // jump to the HomePage route.
            return true;
        }

        private void ArrowLeftTapped(object sender, EventArgs e)
        {
            // Drops focus, while SearchTapped gives it, before running the same search-bar
            // command.
            SearchEntry.Unfocus();
            ShowSearchBar();
        }

        private void SearchTapped(object sender, EventArgs e)
        {
            SearchEntry.Focus();
            ShowSearchBar();
        }

        private void CleanSearchTapped(object sender, EventArgs e)
        {
            ((PrizesCatalogViewModel)BindingContext).SearchText = "";
        }

        void ShowSearchBar()
        {
            ((PrizesCatalogViewModel)BindingContext).ShowSearchBarCommand.Execute(null);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ((PrizesCatalogViewModel)BindingContext).ShowSearchBarCommand.Execute(null);
        }

        private void CustomEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            ((PrizesCatalogViewModel)BindingContext).SearchCommand.Execute(e.NewTextValue);
        }

        private void HowToRedeemTapped(object sender, EventArgs e)
        {
            Shell.Current.Navigation.PushModalAsync(new InfoReedemPage(), true);
        }

        private async void ButtonClicked(object sender, EventArgs e)
        {
            string backText = "%3C%3C Regresar a Mis Incentivos";

            // Throws InvalidCastException unless the event is a tap whose parameter is a PrizeRO.
            var prize = JsonConvert.SerializeObject((PrizeRO)((TappedEventArgs)e).Parameter);

            Utility.LocalSave.Set("Prize", prize);

            // Runs after the prize is saved.
            await Shell.Current.GoToAsync($"PrizeDetailPage?backText={backText}");
        }
    }
}
