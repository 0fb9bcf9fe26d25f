/*
 * Shows a single image page that closes itself when tapped by popping the top modal page off the
 * Shell navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoReedemPage : ContentPage
    {
        public InfoReedemPage()
        {
            // Must run first, because it creates the XAML-named image element used below.
            InitializeComponent();
            

            // On iOS, the page beneath stays visible behind this modal.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);

            image.Source = "info_canje";
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Shell.Current.Navigation.PopModalAsync();
        }
    }
}
