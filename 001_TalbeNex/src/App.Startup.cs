/*
 * At app start, sets the shared FFImageLoading service to apply EXIF orientation and run its
 * handlers in parallel, and raises the per-host HTTP connection limit; any exception thrown during
 * this setup is caught and ignored, so startup continues.
 */
using FFImageLoading;
using FFImageLoading.Config;
using TalbeNex;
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

		protected override void OnStart()
        {
            try
            {
                if (ImageService.Instance != null)
                {
                    var config = new FFImageLoading.Config.Configuration
                    {
                        ExifOrientationEnabled = true,
                        ParallelPerformerHandlers = true
                    };
                    ImageService.Instance.Initialize(config);
                    ImageService.Instance.Initialize(config);

                    // This runs only when the image service instance is non-null, and allows up to
                    // 50 concurrent connections per host for requests managed by
                    // ServicePointManager.
                    ServicePointManager.DefaultConnectionLimit = 50;
                }
            }
            catch(Exception)
            {
            }
		}
    }
}
