using FFImageLoading;
using FFImageLoading.Config;
using TalbeNex;
using TalbeNex.Core;
using TalbeNex.Views;
using Plugin.InputKit;
using System;
using System.Net;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex
{
	public partial class App : Application
	{
        enum Environment
        {
            TEST,
            PROD
        }

        Environment environment = Environment.PROD;

		public App ()
		{
			InitializeComponent();

			base.Resources = new ResourceDictionary();
			// Shared label style registered under the key LabelNaranjaMM15 for pages to look up.
			Xamarin.Forms.Style naranjaStyle = new Style(typeof(Label)) { 
				Setters = { new Setter {  Property = Label.TextColorProperty , Value = TalbeNex.Core.Colores.Naranja }} };;
			base.Resources.Add("LabelNaranjaMM15", naranjaStyle);

            // Only the presence of the stored login key is checked, not its value, so any saved
            // entry opens the home screen.
            if (Preferences.ContainsKey(Util.AppPrefConstants.UserLogin))
            {
                MainPage = new NavigationPage(new InicioPage());
            }
            else
            {
                // The login page receives this App instance, presumably so it can replace MainPage
                // after a successful login.
                MainPage = new NavigationPage(new LoginPage(this));
            }
		}

		protected override void OnStart()
        {
            Com.OneSignal.OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit();
			Com.OneSignal.OneSignal.Current.IdsAvailable(delegate(string playerID, string pushToken)
			{
				// IdsAvailable can report a null player id, so the previously stored device id is
				// kept instead of being overwritten with null.
				if (playerID != null) {
				  Xamarin.Essentials.Preferences.Set(Util.AppPrefConstants.UserFCM, playerID);
				}
			});

            // Failures while setting up image loading are swallowed so startup continues with
            // default image and connection settings.
            try
            {
                if (ImageService.Instance != null)
                {
                    var config = new Configuration
                    {
                        ExifOrientationEnabled = true,
                        ParallelPerformerHandlers = true
                    };
                    ImageService.Instance.Initialize(config);
                    ImageService.Instance.Initialize(config);

                    // Raises the per-host limit on concurrent HTTP connections to 50, process-wide
                    // for ServicePointManager.
                    ServicePointManager.DefaultConnectionLimit = 50;
                }
            }
            catch(Exception)
            {
            }
		}

		protected override void OnSleep ()
		{
		}
        protected override void OnResume()
        {
        }
    }
}
