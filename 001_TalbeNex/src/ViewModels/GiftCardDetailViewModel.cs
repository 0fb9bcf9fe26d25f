/*
 * Drives a gift-card screen where the user moves points onto a card. On construction it reads the
 * selected prize stored locally as JSON, looks up the matching gift card in the local database by
 * the prize code, and reports the prize as seen. Disperse stores the amount, opens a confirmation
 * modal and registers itself as that modal's callback. When the modal is confirmed,
 * ConfirmDispersion sends the card id and points to the service and opens a success or error modal
 * depending on the response. Cancel and close lead only to an empty cleanup method.
 */
using WSClient.CustomerArea.Response;
using TalbeNex.Configuration;
using TalbeNex.Models;
using TalbeNex.Services;
using TalbeNex.Utility;
using TalbeNex.Views;
using Newtonsoft.Json;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace TalbeNex.ViewModels
{
    public class GiftCardDetailViewModel : BaseViewModel, ConfirmModalProtocol
    {
        private readonly LocalDataBase localDB;
        private readonly IPrizesService prizesService;


        double maxPointLimit;
        public double MaxPointLimit
        {
            get => maxPointLimit;
            set => SetProperty(ref maxPointLimit, value);
        }

        double points;
        public double Points
        {
            get => points;
            set => SetProperty(ref points, value);
        }


        public PrizeRO Prize { get; set; }
        public GiftCardRO GiftCard { get; set; }



        public Command DisperseCommand { get; }

        public GiftCardDetailViewModel()
        {
            localDB = new LocalDataBase();
            prizesService = DependencyService.Get<IPrizesService>();
            DisperseCommand = new Command<Object>(points => Disperse(Convert.ToDouble(points)));

            string json = LocalSave.Get("Prize");
            Prize = JsonConvert.DeserializeObject<PrizeRO>(json);

            // PrizeCode has to parse as an integer, because int.Parse throws otherwise.
            GiftCard = localDB.GetGiftCard(int.Parse(Prize.PrizeCode));



            // PrizeSeen is async void, so the constructor returns without waiting for the service
            // call.
            PrizeSeen();
        }

        private async void PrizeSeen()
        {
            await prizesService.PrizeSeen(Prize.Id, Prize.PrizeCode, Prize.IdCatalog);
        }

        /// <summary>
        /// Only stores the amount and asks for confirmation through the modal page; the transfer
        /// itself happens in ConfirmDispersion, which the modal's confirm calls back.
        /// </summary>
        async void Disperse(double points)
        {
            Points = points;
            var title = "Confirmar la dispersión de puntos";
            // With comma group separators, 1500 formats as "1,500"; the question mark is written
            // in its encoded form "%3F".
            var body = "¿Deseas realizar la dispersión de " + Points.ToString("N0") + " puntos%3F";
            var confirm = "Finalizar Dispersión";
            var cancel = "Cancelar Dispersión";
            string parameters = "title=" + title + "&body=" + body + "&confirm=" + confirm + "&cancel=" + cancel;
            // The navigation is awaited so that, on the next line, Shell's current page is the new
            // modal, which is cast and given this object as its callback.
            await Shell.Current.GoToAsync(nameof(ConfirmModalPage) + "?" + parameters);
            ((ConfirmModalPage)Shell.Current.CurrentPage).Interface = this;
        }

        /// <summary>
        /// The modal calls back through ConfirmModalProtocol, and cancel and close both go the same
        /// way.
        /// </summary>
        public void ModalConfirmEvent() => ConfirmDispersion(this, EventArgs.Empty);

        public void ModalCancelEvent() => CancelDispersion(this, EventArgs.Empty);

        public void ModalCloseEvent() => CancelDispersion(this, EventArgs.Empty);

        async void ConfirmDispersion(object sender, EventArgs e)
        {
            CleanModalConfirmDispersion();
            // IsBusy is true only while the service request is awaited.
            IsBusy = true;
            ExchangeExternalTransferRP response = await prizesService.Disperse(GiftCard.Id, Points);
            IsBusy = false;

            // The success modal has only a confirm button, while the error modal has only a cancel
            // button.
            if (response.Success)
            {
                var title = "Dispersión Exitosa";
                var body = "Tu dispersión ha sido solicitada";
                var confirm = "Ir a Mis Premios";
                string parameters = "title=" + title + "&body=" + body + "&confirm=" + confirm;
                await Shell.Current.GoToAsync(nameof(ConfirmModalPage) + "?" + parameters);
            }
            else
            {
                var title = "Error";
                var cancel = "Cerrar";
                // The server message is encoded, so its '&', '=' or '?' stay in the body.
                string parameters = "title=" + title + "&body=" + Uri.EscapeDataString(response.Message ?? "") + "&cancel=" + cancel;
                await Shell.Current.GoToAsync(nameof(ConfirmModalPage) + "?" + parameters);

            }
        }

        void ModalMyPrizeClose(object sender, EventArgs e)
        {
            CleanModalMyPrizes();
        }

        void CancelDispersion(object sender, EventArgs e)
        {
            CleanModalConfirmDispersion();
        }

        void CleanModalConfirmDispersion()
        {
        }

        /// <summary>
        /// Goes first to the absolute HomePage route and then pushes MyPrizesPage on top of it.
        /// </summary>
        async void GoToMyPrizes(object sender, EventArgs e)
        {

            CleanModalMyPrizes();
            await Shell.Current.GoToAsync("//HomePage");
            await Shell.Current.GoToAsync(nameof(MyPrizesPage));
        }

        void CleanModalMyPrizes()
        {
        }
    }
}
