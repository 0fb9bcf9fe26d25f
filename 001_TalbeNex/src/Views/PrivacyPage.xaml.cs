/*
 * Presents a privacy page as a modal, shown over the full screen on iOS. Each button removes it
 * from the modal stack, and agree or reject answers reach subscribers through two events.
 */
using System;
using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPage : ContentPage
    {
        public PrivacyPage()
        {
            InitializeComponent();
            this.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        public PrivacyPage(bool showReject)
        {
            InitializeComponent();
            this.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
            // The reject option's visibility is set only by this constructor; the parameterless
            // one leaves the markup's setting.
            rejectOption.IsVisible = showReject;
        }

        private async void CloseClicked(object sender, EventArgs e)
        {
            // Closing raises neither event.
            await Navigation.PopModalAsync();
        }

        private async void ButtonAgreeClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
            // Raised after the pop completes, so handlers run once the page is off the modal
            // stack.
            this.EventAgree?.Invoke(sender, e);
        }

        private async void ButtonRejectClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
            this.EventReject?.Invoke(sender, e);
        }

        public event EventHandler EventAgree;
        public event EventHandler EventReject;
    }
}
