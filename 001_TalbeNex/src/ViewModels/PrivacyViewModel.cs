/*
 * Loads the privacy notice text and the terms URL from the login service on creation. The text is
 * exposed as Body, and TermsCommand opens the URL in the system browser.
 */
using System;
using System.Runtime.CompilerServices;
using TalbeNex.Services;
using Xamarin.Forms;
using TalbeNex.Models;
using WSClient;
using WSClient.Alianzas.response;
using Newtonsoft.Json;
using TalbeNex.Utility;
using TalbeNex.Views;
using TalbeNex.Resx;
using MonkeyCache.FileStore;
using WSClient.CustomerArea.Response;
using Xamarin.Essentials;

namespace TalbeNex.ViewModels
{
    public class PrivacyViewModel : BaseViewModel
    {
        string body;
        public string Body
        {
            get { return body; }
            set { SetProperty(ref body, value); }
        }

        public string UrlTerms { get; set; }
        public Command TermsCommand { get; }

        readonly ILoginService loginService;

        public PrivacyViewModel()
        {
            loginService = DependencyService.Get<ILoginService>();
            TermsCommand = new Command(Terms);
            // GetPolicy is async void, so Body fills in after the constructor returns and reaches
            // the page through SetProperty.
            GetPolicy();
        }

        private async void GetPolicy()
        {
            IsBusy = true;
            LoginWSRP response = await loginService.GetPolicy();
            IsBusy = false;

            // On failure both values keep their old state, so UrlTerms may still be null when
            // Terms runs; Terms then opens nothing.
            if (response.Success)
            {
                Body = response.AvisoPrivacidad;
                UrlTerms = response.UrlTerminos;
            }
        }
        /// <summary>
        /// Does nothing until a non-empty URL has loaded; SystemPreferred lets the platform choose
        /// an in-app or external browser.
        /// </summary>
        private async void Terms() {
            if (string.IsNullOrEmpty(UrlTerms)) return;
            await Browser.OpenAsync(UrlTerms, BrowserLaunchMode.SystemPreferred);
        }
    }
}
