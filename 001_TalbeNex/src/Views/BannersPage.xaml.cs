/*
 * Presents the page over the full screen on iOS, then runs the bound view model's add-event
 * command each time it appears and its remove-event command each time it disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using TalbeNex.ViewModels;

namespace TalbeNex.Views
{
    public partial class BannersPage : ContentPage
    {
        public BannersPage()
        {
            InitializeComponent();
            // Over-full-screen leaves the presenting page visible behind this modal on iOS.
            this.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((BannersViewModel)this.BindingContext)?.AddEventCommand?.Execute(null);
        }

        /// <summary>
        /// A null binding context or command skips the call, but a context of another type makes
        /// the cast throw.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ((BannersViewModel)this.BindingContext)?.RemoveEventCommand?.Execute(null);
        }
    }
}
