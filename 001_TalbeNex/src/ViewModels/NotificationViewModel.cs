/*
 * Backs the notification list page. On creation and on reload it asks NotificationsHolder to fetch
 * notifications, then replaces NotificationList with the holder's items and sets NoNotify when
 * there are none.
 */
using System.Windows.Input;
using TalbeNex.Extension;
using TalbeNex.Models;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{

    public class NotificationViewModel : BaseViewModel
    {
        public RangeObservableCollection<Notification> NotificationList { get; } = new RangeObservableCollection<Notification>();

        bool noNotify = false;
        public bool NoNotify
        {
            get { return noNotify; }
            set { SetProperty(ref noNotify, value); }
        }

        bool isRefreshing = false;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        public ICommand ReloadCommand { get; }

        public NotificationViewModel()
        {
            ReloadCommand = new Command(Reload);
            // GetNotifications is async void, so the constructor returns before loading ends;
            // IsBusy marks the load meanwhile.
            GetNotifications();
        }

        private async void GetNotifications()
        {
            IsBusy = true;

            await NotificationsHolder.Shared.SearchNotifications();
            // Clear then AddRange keeps the list equal to the holder's contents, with no entries
            // left over from earlier loads.
            NotificationList.Clear();
            NotificationList.AddRange(NotificationsHolder.Shared.Notifications);

            NoNotify = NotificationList.Count == 0;

            IsBusy = false;
        }

        /// <summary>
        /// Differs from the first load only in clearing IsRefreshing instead of IsBusy, which ends
        /// the refresh state.
        /// </summary>
        private async void Reload()
        {
            await NotificationsHolder.Shared.SearchNotifications();
            NotificationList.Clear();
            NotificationList.AddRange(NotificationsHolder.Shared.Notifications);

            NoNotify = NotificationList.Count == 0;

            IsRefreshing = false;
        }

    }
}
