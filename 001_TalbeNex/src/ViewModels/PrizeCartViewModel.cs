/*
 * Drives the prize cart page over the shared Cart.Current. One command returns to the prize
 * catalog, and another asks for confirmation showing the cart's point total. Confirming starts an
 * ExchangePrize run that redeems the cart; this view model handles the confirmation modal's
 * callbacks, and ExchangePrize then opens its own result modal.
 */
using System.Collections.ObjectModel;
using TalbeNex.Models;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Xamarin.Forms;
using System;
using TalbeNex.Services;
using Newtonsoft.Json;
using TalbeNex.Utility;
using WSClient;
using TalbeNex.Resx;
using TalbeNex.Views;

namespace TalbeNex.ViewModels
{
    public partial class PrizeCartViewModel : BaseViewModel, ConfirmModalProtocol
    {
        public ObservableCollection<PrizeCart> PrizeList { get; set; } = new ObservableCollection<PrizeCart>();
        /// <summary>
        /// Set while the confirmation modal is being pushed so repeated taps do not open several
        /// modals; cleared once the push completes.
        /// </summary>
        public bool Block = false;


        public Cart Cart
        {
            get;
            set;
        }

        public PrizeCartViewModel()
        {
            GoToPrizesCatalogCommand = new Command(async () =>
            {
                var navigation = Shell.Current.Navigation;

                // Keeps only the bottom two pages of the stack before the absolute, non-animated
                // route to the catalog.
                for (var i = navigation.NavigationStack.Count - 1; i > 1; i--)
                {
                    navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                }
                await Shell.Current.GoToAsync("//PrizesCatalogPage/PrizesPage", false);
            });

            NextCommand = new Command(async () =>
            {
                if (Block) return;
                Block = true;

                ConfirmModalPage confirmModalPage = new ConfirmModalPage();
                confirmModalPage.Interface = this;
                confirmModalPage.TitleConfirm = AppResources.ConfirmRedeem;
                confirmModalPage.Body = AppResources.WantToRedeem;
                // Point total with group separators; under a culture using commas, 12500 becomes
                // "12,500 puntos".
                confirmModalPage.BodyB = $"{Cart.TotalPointsInKart:#,##0} puntos";
                confirmModalPage.BodyE = "?";
                confirmModalPage.ConfirmText = AppResources.MakeRedeem;
                confirmModalPage.CancelText = "CANCELAR";

                await Shell.Current.Navigation.PushModalAsync(confirmModalPage);

                Block = false;
            });



            // Uses the shared Cart.Current, the same instance ExchangePrize reads and removes
            // redeemed lines from.
            Cart = Cart.Current;


        }

        public void ModalCloseEvent()
        {

        }

        public void ModalCancelEvent()
        {

        }

        public async void ModalConfirmEvent()
        {
            // IsBusy stops a second confirm from starting another redemption while one is running.
            if (IsBusy) return;
            IsBusy = true;
            ExchangePrize exchangePrize = new ExchangePrize();

            await exchangePrize.Exchange();
            IsBusy = false;
        }


        public Command GoToPrizesCatalogCommand { get; }
        public Command NextCommand { get; }

    }
}
