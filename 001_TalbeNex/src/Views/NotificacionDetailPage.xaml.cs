/*
 * Shows one notification's details: the URL-unescaped navigation query value goes to the view
 * model bound to the page, and each time the page appears it registers a read.
 */
using System;
using TalbeNex.ViewModels;
using Xamarin.Forms;

namespace TalbeNex.Views
{
    [QueryProperty(nameof(NotificationId), "notificationId")]
    public partial class NotificacionDetailPage : ContentPage
    {
        public string NotificationId
        {
            // A null query value is passed on as an empty string, never as null.
            set => ViewModel.NotificationRequest = Uri.UnescapeDataString(value ?? string.Empty);
        }

        public NotificationDetailViewModel ViewModel { get; set; } = new NotificationDetailViewModel();

        public NotificacionDetailPage()
        {
            InitializeComponent();

            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.RegisterRead();
        }
    }
}
