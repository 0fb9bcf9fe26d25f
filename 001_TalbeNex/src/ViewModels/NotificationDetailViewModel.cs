/*
 * Holds one notification for the detail page, chosen by id from the shared NotificationsHolder
 * list. Marking it read updates the service, the local Status, the shared list entry and the
 * unread count together.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TalbeNex.Models;
using TalbeNex.Services;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public class NotificationDetailViewModel : BaseViewModel
    {
        readonly INotificationService notificationService;
        Notification notification;

        public NotificationDetailViewModel()
        {
            notificationService = DependencyService.Get<INotificationService>();
        }

        public Notification Notification
        {
            get { return notification; } 
            set { SetProperty(ref notification, value); }
        }

        public string NotificationRequest
        {
            set
            {
                // Set from a string id; a non-numeric value makes long.Parse throw while the list
                // is searched, and an id with no match leaves Notification null.
                Notification = NotificationsHolder.Shared.Notifications.Where(it => it.Id == long.Parse(value)).DefaultIfEmpty(null)?.First();
            }
        }

        public async void RegisterRead()
        {
            // No matching notification: after a short delay, go back to the notification list
            // instead of showing an empty detail.
            if (Notification == null)
            {
                await Task.Delay(300);
                await Shell.Current.GoToAsync("//HomePage/NotificationPage");
                return;
            }

            if (Notification != null && Notification.Status != 5)
            {
                // Marks it read on the service and locally, writes the same object back into the
                // shared list, and recounts entries whose Status is not 5, so NumberNotifications
                // drops by one.
                notificationService.ReadNotification(Notification.Id);
                Notification.Status = 5;
                var sharedNotification = NotificationsHolder.Shared.Notifications.Where(it => it.Id == Notification.Id).First();
                var index = NotificationsHolder.Shared.Notifications.IndexOf(sharedNotification);
                NotificationsHolder.Shared.Notifications[index] = Notification;
                NotificationsHolder.Shared.NumberNotifications = NotificationsHolder.Shared.Notifications.Count(it => it.Status != 5);
            }
        }

    }
}
