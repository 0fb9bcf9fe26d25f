/*
 * Redeems every line of the shared cart. It reads the saved customer, builds one shipping address
 * and sends a separate exchange request for each cart line, then removes the lines the server
 * accepted from the cart. When at least one line succeeds, a confirmation modal opens with this
 * object as its handler, the customer profile is reloaded and the redeemed-prizes list state is
 * reset. Otherwise an error modal shows the last failure message. Confirming the success modal
 * trims the navigation stack and routes to the prizes page under the home page.
 */
using System;
using System.Collections.Generic;
using TalbeNex.Services;
using Newtonsoft.Json;
using WSClient.CustomerArea;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using TalbeNex.Models;
using MonkeyCache.FileStore;
using TalbeNex.Resx;
using TalbeNex.Views;

namespace TalbeNex.ViewModels
{
    /// <summary>
    /// Serves as the handler for the success modal it opens, so the ConfirmModalProtocol callbacks
    /// land in the methods below.
    /// </summary>
    class ExchangePrize: ConfirmModalProtocol
    {
        readonly IExchangeService exchangeService;
        readonly IProfileService profileService;

        /// <summary>
        /// Both services are resolved from the Xamarin.Forms DependencyService, so they must be
        /// registered before the first instance is created.
        /// </summary>
        public ExchangePrize()
        {
            exchangeService = DependencyService.Get<IExchangeService>();
            profileService = DependencyService.Get<IProfileService>();
        }

        public async Task Exchange()
        {
            // Reads the customer JSON saved under the "Customer" key; the address fields and the
            // country used below come from it.
            var json = Utility.LocalSave.Get("Customer");

            var customer = JsonConvert.DeserializeObject<CustomerLogin>(json);

            // Fetches level-1 geo levels for the customer's country so the state name can be found
            // by the customer's GeoLevel1 id; if none matches, Find yields null and the ESTADO
            // label is sent with no name.
            List<GeoLevel> geoLevels = await GeoLevels.Instance.GetGeoLevels((int)customer.Country, 1);

            // The street number goes under the exterior label; when AddressNumber is empty that
            // label is sent with no value.
            ShippingInformation address = new ShippingInformation()
            {
                Address1 = $"CALLE: {customer.Address} | No.EXTERIOR: {customer.AddressNumber}",
                Address2 = "",
                // OJO pidieron que se mandara en Address 2 un espacio vacio: ""
                Address3 = $"ESTADO: {geoLevels.Find(it => it.Id == customer.GeoLevel1)?.Name}",
                Zip = customer.Zip
            };

            // responseSuccess turns false on any failed line and stays false; responseMessage
            // keeps only the message of the last failure.
            bool responseSuccess = true;
            string responseMessage = string.Empty;

            // Collects accepted lines so they are removed after the loop, and the cart is not
            // changed while its Items are being enumerated.
            List<PrizeCart> redeemList = new List<PrizeCart>();

            foreach (var item in Models.Cart.Current.Items)
            {
                // Each cart line goes in its own one-element request, so one rejected prize does
                // not stop the others; with three lines where the second fails, two are redeemed
                // and the success modal gets the partial note.
                List<ExchangeablePrize> exchange = new List<ExchangeablePrize>() {
                    new ExchangeablePrize(){
                        PrizeId = item.Prize.Id,
                        PrizeCode = item.Prize.PrizeCode,
                        Quantity = item.Quantity,
                        ShopId = item.Prize.ShopId,
                        CatalogId = item.Prize.IdCatalog,
                        PointUse = item.Prize.Points,
                        MoneyUse = item.Prize.MoneyValue
                    },
                };

                var response = await exchangeService.ExchangePrizes(exchange, address);

                if (response.Success)
                {
                    redeemList.Add(item);
                }
                else
                {
                    responseSuccess = false;
                    responseMessage = response.Message;
                }


            }

            foreach (var redeem in redeemList)
            {
                Models.Cart.Current.Remove(redeem.Prize);
            }


            // A single accepted line is enough for the success path, even if other lines failed.
            if (redeemList.Count > 0)
            {
                var confirmPage = new ConfirmModalPage();
                confirmPage.TitleConfirm = AppResources.SuccessRedeem;
                var sBody = AppResources.CheckRedeem;
                if(!responseSuccess)
                {
                    // The Spanish note about unredeemed prizes is appended only on partial
                    // success.
                    sBody += " (No se redimieron algunos premios)";
                }
                confirmPage.Body = sBody;
                confirmPage.ConfirmText = AppResources.RedeemButton;
                confirmPage.IsOk = true;
                // Setting Interface to this routes the modal's confirm to ModalConfirmEvent below.
                confirmPage.Interface = this;

                await Shell.Current.Navigation.PushModalAsync(confirmPage);

                // Reloads the customer after redeeming so the session profile reflects the
                // server's current data.
                var getCustomerResponse = await profileService.GetCustomer();

                Models.Session.CustomerProfile.Instance.SetInfoFromCustomer(getCustomerResponse.Customer);


                //Limpiar todo el catalogo de premios canjeados
                ViewModels.MyPrizesViewModel.PrizesComplete.Clear();
                // Resets the shared MyPrizesViewModel state so it does not keep the list it held
                // before this redemption.
                ViewModels.MyPrizesViewModel.initLimit = 0;
            }
            else
            {
                // Reached when no line succeeded, including an empty cart, in which case
                // responseMessage is still empty and the modal body is blank.
                var confirmPage = new ConfirmModalPage();
                confirmPage.TitleConfirm = "Error";
                confirmPage.Body = responseMessage;
                confirmPage.IsOk = false;
                confirmPage.CancelText = "Cerrar";
                await Shell.Current.Navigation.PushModalAsync(confirmPage);
            }
        }

        /// <summary>
        /// Cancel and close need no action here; only confirm navigates.
        /// </summary>
        public void ModalCancelEvent()
        {
            
        }

        public void ModalCloseEvent()
        {
        }

        public async void ModalConfirmEvent()
        {

            var navigation = Shell.Current.Navigation;

            // Removes the page just below the top until two pages remain; a stack of 5 loses 3
            // pages as i goes 4, 3, 2.
            for (var i = navigation.NavigationStack.Count - 1; i > 1; i--)
            {
                navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
            }
            var routeCurrent = Shell.Current.CurrentItem.CurrentItem.Route;

            // On iOS the tab bar is switched to the home tab before routing.
            if (Device.RuntimePlatform == Device.iOS)
            {
                AppShell.Shared.tabBar.CurrentItem = AppShell.Shared.homeTab;
            }

            // Absolute route to the prizes page nested under HomePage.
            await Shell.Current.GoToAsync("//HomePage/MyPrizesPage");
            await Task.Delay(500);
        }
    }
}
