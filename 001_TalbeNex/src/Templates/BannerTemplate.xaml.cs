/*
 * Banner view that opens a tapped item's link, taken from the gesture's command parameter, in the
 * system-preferred browser.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalbeNex.Templates
{
    public partial class BannerTemplate : ContentView
    {
         private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The casts throw InvalidCastException if the event is not TappedEventArgs or the
            // parameter is a non-string value.
            var Vinculo = (string)((TappedEventArgs)e).Parameter;
            // Null or empty links are ignored, so taps without a link do nothing.
            if (Vinculo != null && Vinculo != "")
            {
                await Browser.OpenAsync(Vinculo, BrowserLaunchMode.SystemPreferred);
            }
        }

        public BannerTemplate()
        {
            InitializeComponent();
        }

        void CloseClicked(object sender, EventArgs e)
        {
        }
    }
}
