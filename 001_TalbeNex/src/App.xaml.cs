/*
 * Bootstraps the Xamarin.Forms app. The constructor selects the production environment, loads
 * XAML, registers service types with DependencyService, and starts OneSignal push handling. It
 * then sets the resource culture and shows the login page inside a navigation stack.
 * SetEnvironment runs before anything reads Config.Shared. Incoming pushes refresh the shared
 * notification holder. An opened push carrying a messageId also navigates Shell to that
 * notification's detail page.
 */
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Com.OneSignal.Abstractions.Subscription;
using TalbeNex.Models;
using TalbeNex.Utility;
using TalbeNex.Configuration;

namespace TalbeNex
{
    public partial class App : Application
    {
        private static OldDataBase olddatabase;
        /// <summary>
        /// Created on first access and reused for every later access.
        /// </summary>
        public static OldDataBase OldDatabase
        {
            get
            {
                if (olddatabase == null)
                {
                    olddatabase = new OldDataBase();
                }
                return olddatabase;
            }
        }

        public App()
        {
            // PROD passes false to both Init calls in SetEnvironment; only TEST yields true.
            SetEnvironment(Environment.PROD);
            InitializeComponent();
            RegisterServices();
            OneSignalRegistration();

            Resx.AppResources.Culture = new System.Globalization.CultureInfo(Config.Shared.CultureInfo);
            MainPage = new NavigationPage(new Views.LoginPage());
        }

        private void RegisterServices(){
            DependencyService.Register<Services.SessionService>();
            DependencyService.Register<Services.LoginService>();
            DependencyService.Register<Services.RegisterService>();
            DependencyService.Register<Services.PrizesService>();
            DependencyService.Register<Services.ProfileService>();
            DependencyService.Register<Services.NewsService>();
            DependencyService.Register<Services.MovementsService>();
            DependencyService.Register<Services.NotificationService>();
            DependencyService.Register<Services.ExchangeService>();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        private void OneSignalRegistration()
        {
            // Log output is verbose, while visual log alerts are turned off.
            OneSignal.Current.SetLogLevel(LOG_LEVEL.VERBOSE, LOG_LEVEL.NONE);
            // The iOS permission prompt is not shown automatically at init, and launch URLs do not
            // open in an in-app browser. Notifications are still displayed while the app is in the
            // foreground.
            OneSignal.Current.StartInit(Config.Shared.OneSignalAppId)
                          .HandleNotificationReceived(HandleNotificationReceived)
                          .HandleNotificationOpened(HandleNotificationOpened)
                          .Settings(new Dictionary<string, bool>() {
                            { IOSSettings.kOSSettingsKeyAutoPrompt, false },
                            { IOSSettings.kOSSettingsKeyInAppLaunchURL, false }
                          })
                          .InFocusDisplaying(OSInFocusDisplayOption.Notification)
                          .EndInit();

            OneSignal.Current.IdsAvailable((playerID, pushToken) =>
            {
                // IDs are saved only once a player ID exists; the push token is stored as
                // received, even if null.
                if (playerID != null)
                {
                    LocalSave.Set("PlayerID", playerID);
                    LocalSave.Set("RegistrationID", pushToken);
                }
            });

            OneSignal.Current.RegisterForPushNotifications();
        }

        private static async void HandleNotificationReceived(OSNotification notification)
        {
            // The notification list is reloaded on every received push; the payload is not
            // inspected.
            await NotificationsHolder.Shared.SearchNotifications();
        }

        private static async void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            OSNotificationPayload payload = result.notification.payload;
            Dictionary<string, object> additionalData = payload.additionalData;
            if (additionalData != null)
            {
                if (additionalData.ContainsKey("messageId"))
                {
                    // The list is reloaded before navigating, so the detail page opens after the
                    // holder is refreshed.
                    await NotificationsHolder.Shared.SearchNotifications();
                    var id = additionalData["messageId"].ToString();
                    // The route is absolute from HomePage; a messageId of 42 gives a query of
                    // notificationId=42.
                    await Xamarin.Forms.Shell.Current.GoToAsync($"//HomePage/NotificationPage/NotificacionDetailPage?notificationId={id}");
                }
            }
        }

        private void SetEnvironment(Environment environment)
        {
            WSClient.Settings.Init(environment == Environment.TEST);
            Config.Init(environment == Environment.TEST);
        }
    }
}
