/*
 * Shows a session-expired notice modally; every exit, hardware back or either button handler, runs
 * the shell's logout command.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpiredSessionPage : ContentPage
    {
        public ExpiredSessionPage()
        {
            InitializeComponent();
            TitleLabel.Text = "Cierre de sesión";
            BodyLabel.Text = "Su sesión ha expirado por inactividad, por favor ingrese nuevamente.";
            ActionButton.Text = "Cerrar";
            // On iOS, over-full-screen presentation leaves the page beneath rendered behind this
            // modal.
            On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        protected override bool OnBackButtonPressed()
        {
            ((AppShell)Shell.Current).LogOutCommand.Execute(null);
            // Returning true swallows the back press, so logout replaces the default pop.
            return true;
        }

        async void CloseClicked(object sender, System.EventArgs e)
        {
            // Popping first means logout runs after this modal leaves the stack; the cast throws
            // if Shell.Current is not an AppShell.
            await Navigation.PopModalAsync();
            ((AppShell)Shell.Current).LogOutCommand.Execute(null);
        }

        async void ButtonClicked(object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync();
            ((AppShell)Shell.Current).LogOutCommand.Execute(null);
        }
    }
}
