/*
 * Shows a modal result page with a caller-supplied title, body and button label. The action button
 * closes the modal and then raises Event; the close control only closes it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessfulPage : ContentPage
    {
        public event EventHandler Event;

        public SuccessfulPage(
            string title,
            string body,
            string textButton = "Cerrar")
        {
            InitializeComponent();

            TitleLabel.Text = title;
            BodyLabel.Text = body;
            ActionButton.Text = textButton;

            // On iOS, over-full-screen presentation keeps the presenting page rendered beneath
            // this modal.
            On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        /// <summary>
        /// Dismisses without raising Event, so subscribers never hear about this path.
        /// </summary>
        async void CloseClicked(object sender, EventArgs e)
        {
             await Navigation.PopModalAsync();
        }

        async void ButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
            // Raised only after the pop finishes, passing the tapped button as sender; nothing
            // happens when no handler is subscribed.
            Event?.Invoke(sender, e);
        }
    }
}
