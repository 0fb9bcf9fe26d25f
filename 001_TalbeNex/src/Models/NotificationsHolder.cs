/*
 * Keeps one shared, bindable list of the customer's notifications and a count of them. The
 * notification service is resolved from DependencyService once, when the shared instance is built.
 * SearchNotifications asks that service for sent messages. A nonzero answer code returns early and
 * keeps the old list; otherwise the list is cleared and rebuilt, mapping subject, body and sending
 * date to title, description and date.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TalbeNex.ViewModels;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;
using TalbeNex.Services;

namespace TalbeNex.Models
{
    public class NotificationsHolder : BaseViewModel
    {
        static readonly NotificationsHolder shared = new NotificationsHolder();
        private readonly INotificationService notificationService;
        private int _numberNotifications;

        public ObservableCollection<Notification> Notifications { get; set; } = new ObservableCollection<Notification>();

        private NotificationsHolder()
        {
            notificationService = DependencyService.Get<INotificationService>();
        }

        public async Task SearchNotifications()
        {
            GetMessageSendPushRP response = await notificationService.GetNotifications();

            if (response.AnswerCode != 0)
                return;


            Notifications.Clear();

            foreach (var item in response.MessageSendList)
            {
                Notifications.Add(new TalbeNex.ViewModels.Notification
                {
                    Id = item.Id,
                    Title = item.Subject,
                    Description = item.Body,
                    Status = item.Status,
                    Date = item.SendingDate
                });
            }

            // Counts notifications whose Status is not 5; e.g. four notifications, two of them at
            // status 5, give 2.
            NumberNotifications = Notifications.Count(it => it.Status != 5);
        }


        public int NumberNotifications
        {
            get { return _numberNotifications; }
            set
            {
                SetProperty(ref _numberNotifications, value);
            }
        }

        public static NotificationsHolder Shared => shared;
    }
}
