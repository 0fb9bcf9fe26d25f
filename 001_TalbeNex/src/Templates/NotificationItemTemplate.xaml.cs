/*
 * Shows one notification and, when tapped, takes the Notification it is bound to and asks Shell to
 * open the detail page, passing that notification's Id in the route query.
 */
using TalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationItemTemplate : ContentView
    {
        public NotificationItemTemplate()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizerTapped(object sender, System.EventArgs e)
        {
            // The cast throws unless BindingContext is a Notification or null, and a null context
            // then fails when Id is read.
            Notification notification = (Notification)BindingContext;
            var navigationParameter = $"notificationId={notification.Id}";

            // For Id 7 the route is "NotificacionDetailPage?notificationId=7".
            await Shell.Current.GoToAsync($"NotificacionDetailPage?{navigationParameter}");
        }
    }
}
