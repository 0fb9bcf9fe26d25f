/*
 * Drives the login screen: it signs a customer in from a client number and password, optionally
 * remembers that number masked on screen, and offers an app update when a newer version is
 * flagged. The constructor wires the commands, restores any remembered number and starts the
 * version check. Login chains an optional API check, a customer search by card and a service
 * login, then stores the session data and swaps the main page for the shell. NumberClientHolder
 * carries the real number whenever NumberClient only shows its masked form. The update modal calls
 * back into this class through ConfirmModalProtocol.
 */
using System.Threading.Tasks;
using WSClient.Model;
using WSClient.Terminal.Response;
using Xamarin.Forms;
using Xamarin.Essentials;
using TalbeNex.Services;
using TalbeNex.Views;
using TalbeNex.Configuration;
using TalbeNex.Utility;
using System;
using TalbeNex.Models;
using Newtonsoft.Json;
using TalbeNex.Models.Session;

namespace TalbeNex.ViewModels
{
    /// <summary>
    /// Implementing ConfirmModalProtocol lets the update modal built in ShowUpdateModal pass its
    /// button presses back here.
    /// </summary>
    public class LoginViewModel : BaseViewModel,ConfirmModalProtocol
    {
        #region Fields
        string numberClient;
        string password;
        bool rememberNumber;
        bool isPassword;
        readonly ILoginService loginService;
        #endregion

        #region Properties
        public string NumberClient
        {
            get { return numberClient; }
            set { SetProperty(ref numberClient, value); }
        }
        /// <summary>
        /// Holds the unmasked client number while NumberClient shows only its last two digits, so
        /// Login and the remember logic must read this field rather than the bound text.
        /// </summary>
        private string NumberClientHolder { get; set; }
        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }
        public bool RememberNumber
        {
            get { return rememberNumber; }
            set { SetProperty(ref rememberNumber, value); }
        }
        public bool IsPassword
        {
            get { return isPassword; }
            set { SetProperty(ref isPassword, value); }
        }
        #endregion

        #region Commands
        public Command ShowPasswordCommand { get; }
        public Command RecoverPasswordCommand { get; }
        public Command RememberNumberCommand { get; }
        public Command LoginCommand { get; }
        public Command JoinCommand { get; }
        #endregion

        public LoginViewModel()
        {
            loginService = DependencyService.Get<ILoginService>();
            ShowPasswordCommand = new Command(() => 
            { IsPassword = !IsPassword; });
            RememberNumberCommand = new Command(RememberNumberClient);
            LoginCommand = new Command(Login);
            JoinCommand = new Command(async () =>
            {
                await Browser.OpenAsync(Config.Shared.URL_JOIN);
            });
            // Starts with the password hidden; ShowPasswordCommand flips this flag on each tap.
            IsPassword = true;
            // A non-empty stored "NumberClientL" value means a number was remembered earlier, so
            // the checkbox is restored and the number is checked again with the service.
            if (!string.IsNullOrEmpty(LocalSave.Get("NumberClientL")))
            {
                RememberNumber = true;
                InitRememberNumberClient();
            }
            // The version check runs every time the view model is built, alongside the
            // remembered-number lookup, and both set IsBusy.
            ShowUpdateModal();
        }
        private async void InitRememberNumberClient()
        {
            IsBusy = true;
            var numberClient = LocalSave.Get("NumberClientL");
            // A 12-character value is taken as a full card number; anything else gets
            // Config.Shared.CardPrefix in front, so a short typed number is expanded before the
            // search.
            var card = numberClient.Length == 12 ? numberClient : Config.Shared.CardPrefix + numberClient;
            GetInfoRP customerResponse = await loginService.SearchCustomer(card);
            IsBusy = false;
            if (customerResponse.Success && customerResponse.Customer != null)
            {
                NumberClientHolder = numberClient;
                // Keeps the last two characters and left-pads with '*' to the original length, so
                // "123456789012" shows as "**********12".
                NumberClient = numberClient
                    .Substring(numberClient.Length - 2)
                    .PadLeft(numberClient.Length, '*');
            }else
            {
                // When the remembered number no longer finds a customer, the checkbox is cleared
                // and the number stays out of the field.
                RememberNumber = false;
            }
        }
        private async void RememberNumberClient()
        {
            // Checking the box with a number typed: the number is looked up first, and only a
            // found customer causes it to be masked and kept in NumberClientHolder.
            if (RememberNumber && !string.IsNullOrEmpty(NumberClient))
            {
                IsBusy = true;
                var card = NumberClient.Length == 12 ? NumberClient : Config.Shared.CardPrefix + NumberClient;
                GetInfoRP customerResponse = await loginService.SearchCustomer(card);
                IsBusy = false;
                if (customerResponse.Success && customerResponse.Customer != null)
                {
                    NumberClientHolder = NumberClient;
                    NumberClient = NumberClient
                        .Substring(NumberClient.Length - 2)
                        .PadLeft(NumberClient.Length, '*');
                }else
                {
                    RememberNumber = false;
                }
            }else
            {
                // Unchecking the box (or checking it with no number) drops the stored value and
                // puts the real number back in the field from NumberClientHolder.
                LocalSave.Remove("NumberClientL");
                RememberNumber = false;
                NumberClient = NumberClientHolder;
                NumberClientHolder = null;
            }
            // Runs on both branches, so the stored value follows NumberClientHolder: the real
            // number after a successful remember, null after unchecking.
            LocalSave.Set("NumberClientL", NumberClientHolder);
        }
        private async void Login()
        {
            // Ignores further taps while a login or lookup is running.
            if (IsBusy) { return; }
            IsBusy = true;
            string titleError = "Usuario o contraseña incorrectos",
                bodyError = "Por favor revisa tus datos";
            // With RememberNumber on, the field holds the masked text, so the real number already
            // in NumberClientHolder is kept; otherwise the typed number is used.
            NumberClientHolder = RememberNumber ? NumberClientHolder : NumberClient;
            if (Config.Shared.UseApiLogin)
            {
                // When API login is enabled, a false result stops the flow with the
                // wrong-credentials page before any customer search.
                var resultAPI = await Task.Run(() => loginService.LoginAPI(NumberClientHolder, Password));
                if (!resultAPI)
                {
                    IsBusy = false;
                    await Application.Current.MainPage.Navigation.PushModalAsync(new ErrorPage(titleError, bodyError, "Cerrar"));
                    return;
                }
            }
            var card = NumberClientHolder.Length == 12 ? NumberClientHolder : Config.Shared.CardPrefix + NumberClientHolder;
            GetInfoRP customerResponse = await loginService.SearchCustomer(card);
            if (customerResponse.Success && customerResponse.Customer != null)
            {
                CustomerTerminal customer = customerResponse.Customer;
                // The service login is called with the customer's user name and birthdate as
                // "dd/MM/yyyy", both taken from the search result rather than from the typed
                // password.
                WSClient.CustomerArea.Response.LoginRP loginResponse = await loginService.Login(customer.PersonalInfo.UserName,
                    customer.PersonalInfo.Birthdate.Value.ToString("dd/MM/yyyy"));
                if (loginResponse.AnswerCode == 0)
                {
                    // The serialized customer under "Customer" is what
                    // MyAccountViewModel.FillProfile later reads back.
                    string json = JsonConvert.SerializeObject(loginResponse.Customer);
                    LocalSave.Set("Customer", json);
                    WSClient.Alianzas.response.LoginWSRP loginAliance = await loginService.GetPolicy();
                    if (loginAliance.Success)
                    {
                        LocalSave.Set("UrlPrivacy", loginAliance.UrlPrivacidad);
                        LocalSave.Set("UrlTerms", loginAliance.UrlTerminos);
                    }
                    // The player ID is sent only when one is stored and no "SendedPlayerID" entry
                    // exists for this client number.
                    if (LocalSave.Get("PlayerID") != "" && LocalSave.Get("SendedPlayerID" + NumberClientHolder) == "")
                    {
                        loginService.SendPlayerID(NumberClientHolder, LocalSave.Get("PlayerID"));
                    }
                    // Notifications, dynamic fields, profile, session tracking and wish list are
                    // set up before the shell is built and the main page replaced.
                    await NotificationsHolder.Shared.SearchNotifications();
                    await DynamicFieldsHolder.Shared.SearchDynamicFields();
                    CustomerProfile.Instance.SetInfoFromCustomer(loginResponse.Customer);
                    SessionManager.Instance.StartTrackSessionAsync();
                    await WishHolder.Shared.SearchWishList();
                    AppShell.InitShell();
                    Application.Current.MainPage = AppShell.Shared;
                    await Shell.Current.GoToAsync("//PrizesCatalogPage");
                    IsBusy = false;
                }else if (loginResponse.AnswerCode == Config.Shared.ErrorUserAndPassword)
                {
                    IsBusy = false;
                    await Application.Current.MainPage.Navigation.PushModalAsync(new ErrorPage(titleError, bodyError, "Cerrar"));
                }else{
                    IsBusy = false;
                    ShowError(loginResponse.Message);
                }
            }else if (customerResponse.AnswerCode == Config.Shared.ErrorConection)
            {
                IsBusy = false;
                ShowError(customerResponse.Message);
            }else{
                IsBusy = false;
                await Application.Current.MainPage.Navigation.PushModalAsync(new ErrorPage(titleError, bodyError, "Cerrar"));
            }
        }
        /// <summary>
        /// Shows the given text as the error page title with no body.
        /// </summary>
        private async void ShowError(string title)
        {
            ErrorPage page = new ErrorPage(title, null, "Cerrar");
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
        }
        public async void ShowUpdateModal()
        {
            IsBusy = true;
            // AppVersion.Shared.CheckVersion decides ShowUpdateMessage; the flag is cleared before
            // the modal is shown, so one flag raise produces one prompt.
            await AppVersion.Shared.CheckVersion();
            IsBusy = false;
            if (AppVersion.Shared.ShowUpdateMessage)
            {
                AppVersion.Shared.ShowUpdateMessage = false;
                var title = "Actualiza tu aplicación";
                // Only the store name in the message depends on the platform; every non-iOS
                // platform is called "Play Store".
                var logo = Device.RuntimePlatform == "iOS" ? "App Store" : "Play Store";
                var message = $"Existe una nueva versión, actualiza tu aplicación desde la tienda {logo}";
                ConfirmModalPage modal = new ConfirmModalPage
                {
                    TitleConfirm = title,
                    Body = message,
                    CancelText = "Cerrar",
                    ConfirmText = "Actualizar",
                    Interface = this
                };
                await Application.Current.MainPage.Navigation.PushModalAsync(modal);
            }
        }
        private async void UpdateApp()
        {
            string url;
            // Android opens the Play Store URL and every other platform the App Store URL, in an
            // external browser.
            if(Device.RuntimePlatform=="Android")
            {
                url = Config.Shared.PlayStoreURL;
            }else
            {
                url = Config.Shared.AppStoreURL;
            }
            await Browser.OpenAsync(url, BrowserLaunchMode.External);
        }
        #region ConfirmModalProtocol implementation
        public void ModalCloseEvent()
        {

        }
        public void ModalCancelEvent()
        {

        }
        /// <summary>
        /// Only the confirm button acts, opening the store; close and cancel simply let the modal
        /// go.
        /// </summary>
        public void ModalConfirmEvent()
        {
            UpdateApp();
        }
        #endregion
    }
}
