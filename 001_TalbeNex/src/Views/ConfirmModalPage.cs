/*
 * Shows a confirmation modal whose texts and icon come from query parameters, and reports which
 * button closed it. Each close path notifies the optional ConfirmModalProtocol receiver.
 */
using System;
using TalbeNex.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

namespace TalbeNex.Views
{
    [QueryProperty(nameof(TitleConfirm), "title")]
    [QueryProperty(nameof(Body), "body")]
    [QueryProperty(nameof(ConfirmText), "confirm")]
    [QueryProperty(nameof(CancelText), "cancel")]
    [QueryProperty(nameof(IsError), "isError")]
    [QueryProperty(nameof(IsOk), "isOk")]
    public partial class ConfirmModalPage : ContentPage
    {
        /// <summary>
        /// Optional receiver; every call on it is null-conditional, so the page also works with no
        /// receiver set.
        /// </summary>
        public ConfirmModalProtocol Interface;
        /// <summary>
        /// Query values arrive URL-encoded, so "Delete%20item" becomes "Delete item" before it
        /// reaches the label.
        /// </summary>
        public string TitleConfirm { set => TitleLabel.Text = Uri.UnescapeDataString(value); }
        public string Body { set => BodyLabel.Text = Uri.UnescapeDataString(value); }
        /// <summary>
        /// BodyB and BodyE have no QueryProperty mapping, so only code can set them.
        /// </summary>
        public string BodyB { set => BodyBold.Text = Uri.UnescapeDataString(value); }
        public string BodyE { set => BodyEnd.Text = Uri.UnescapeDataString(value); }
        public string ConfirmText { set => ConfirmButton.Text = Uri.UnescapeDataString(value); }
        public string CancelText { set => CancelButton.Text = Uri.UnescapeDataString(value); }
        public bool IsError
        {
            set
            {
                // False leaves the icon untouched; if both IsError and IsOk are true, the one
                // applied last decides the image.
                if (value) IconImage.Source = "alertError.png";
            }
        }
        public bool IsOk
        {
            set
            {
                if (value) IconImage.Source = "alertOK.png";
            }
        }

        public ConfirmModalPage()
        {
            InitializeComponent();
            // Replaces a null text from the markup with an empty string.
            ConfirmButton.Text = ConfirmButton.Text ?? string.Empty;
            CancelButton.Text = CancelButton.Text ?? string.Empty;
            // On iOS, OverFullScreen keeps the page underneath visible behind the modal.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>()
                .SetModalPresentationStyle(UIModalPresentationStyle.OverFullScreen);
        }

        protected override bool OnBackButtonPressed()
        {
            // The receiver is told before the base class handles the back press.
            Interface?.ModalCloseEvent();
            return base.OnBackButtonPressed();
        }

        async void CloseClicked(object sender, EventArgs e)
        {
            // The modal is popped before the receiver is told, so its callback runs once the page
            // has closed.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            Interface?.ModalCloseEvent();
        }

        async void ConfirmClicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
            Interface?.ModalConfirmEvent();
        }

        async void CancelClicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
            Interface?.ModalCancelEvent();
        }
    }
}
