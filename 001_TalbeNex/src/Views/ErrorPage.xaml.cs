/*
 * Shows an error as a modal page with the title, body and button text passed in; both handlers
 * dismiss it, but only the action button raises Event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPage : ContentPage
    {
        public event EventHandler Event;

        public ErrorPage(string title, string body = null, string textButton = "Cerrar")
        {
            // Only null falls back to the shared configured body; an empty string is shown as
            // given.
            if (body == null) body = Configuration.Config.Shared.ErrorBody;
            InitializeComponent();
            TitleLabel.Text = title;
            BodyLabel.Text = body;
            ActionButton.Text = textButton;
            On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        async void CloseClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        async void ButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
            // Raised only after the modal has been popped.
            Event?.Invoke(sender, e);
        }
    }
}
