/*
 * Serves as the base for the view models, providing change notification, busy state and
 * notification-badge state, and four navigation commands created in its constructor. SetProperty
 * stores a new value and raises PropertyChanged only when the value differs from the stored one,
 * and it can run an optional callback in between. GetNumberNotifications awaits a search on the
 * shared notifications holder, copies the resulting count and derives the badge flag from it. Back
 * pops the main page's navigation stack, while BackShell pops the Shell's own stack.
 */
using TalbeNex.Configuration;
using TalbeNex.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public class BaseViewModel:INotifyPropertyChanged
    {
        private bool isBusy = false;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        

        private bool showNotification;
        public bool ShowNotification
        {
            get => showNotification;
            set => SetProperty(ref showNotification, value);
        }

        private int totalNotification;
        public int TotalNotification
        {
            get => totalNotification;
            set => SetProperty(ref totalNotification, value);
        }


        /// <summary>
        /// When the default comparer finds the two values equal, it returns false and raises
        /// nothing; the caller's member name fills propertyName, so a setter can call it with no
        /// extra arguments.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
  [CallerMemberName] string propertyName = "",
  Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // The callback runs after the field has been updated and before listeners are
            // notified, so it already sees the new value.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }



        public Command MenuCommand { get; }
        public Command NotificationsCommand { get; }
        public Command BackCommand { get; }
        public Command BackShellCommand { get; }

        


        public BaseViewModel()
        {
            MenuCommand = new Command(Menu);
            NotificationsCommand = new Command(Notifications);
            BackCommand = new Command(Back);
            BackShellCommand = new Command(BackShell);
        }

        private async void Back()
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void BackShell()
        {
            await Shell.Current.Navigation.PopAsync();
        }

        private async void Notifications()
        {

            var currentNavController = Shell.Current.CurrentItem.CurrentItem;
            var currentTab = currentNavController.Route;

            // On iOS, if the current route does not contain "HomePage", the tab bar is first
            // switched to the home tab, and the absolute route below then opens the notification
            // page under home.
            if (Device.RuntimePlatform == "iOS") {
                if (!currentTab.Contains("HomePage"))
                {
                    AppShell.Shared.tabBar.CurrentItem = AppShell.Shared.homeTab;
                }
            }

           

            await Shell.Current.GoToAsync("//HomePage/NotificationPage");
        }

        /// <summary>
        /// This method is async void, so callers cannot await it, and the count and flag change
        /// only after the search finishes.
        /// </summary>
        public async void GetNumberNotifications()
        {
            await NotificationsHolder.Shared.SearchNotifications();
            TotalNotification = NotificationsHolder.Shared.NumberNotifications;

            // A count of 3 shows the badge, and a count of 0 hides it.
            ShowNotification = TotalNotification > 0;

        }

        void Menu()
        { 
            Shell.Current.FlyoutIsPresented = true;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
