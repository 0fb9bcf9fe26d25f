/*
 * Holds the home screen's bindable state: a circle-visibility flag, prize category and prize lists
 * that start out empty, and a banner flag. GoToCommand sends Shell to whatever route string it
 * receives. The prizes service is resolved through the dependency service. ShowError opens the
 * confirmation modal in error mode, using the configured error body.
 */
using TalbeNex.Configuration;
using Xamarin.CommunityToolkit.UI.Views;
using TalbeNex.Services;
using System;
using System.Collections.Generic;
using TalbeNex.Models;
using Xamarin.Forms;
using TalbeNex.Utility;
using TalbeNex.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using WSClient.Model;

namespace TalbeNex.ViewModels
{
    public class HomeViewModel:BaseViewModel
    {


        bool showCircle;
        public bool ShowCircle
        {
            get => showCircle;
            set => SetProperty(ref showCircle, value);
        }
        


        readonly ILoginService loginService;
        readonly IPrizesService prizesService;
        

        public List<PrizeCategory> PrizeCategoriesList { get; set; }
        public List<PrizeCustomer> PrizeList { get; set; }


        /// <summary>
        /// As a plain auto-property, it raises no PropertyChanged when changed, so bound views do
        /// not refresh on their own.
        /// </summary>
        public bool BannerVisible {get;set;}

        public Command GoToCommand { get; }



        public HomeViewModel()
        {
            
            prizesService = DependencyService.Get<IPrizesService>();

            PrizeCategoriesList = new List<PrizeCategory>();
            PrizeList = new List<PrizeCustomer>();

            

            // The command parameter is the route itself; for example, "//HomePage" goes to that
            // absolute route.
            GoToCommand = new Command<string>(async (s) => await Shell.Current.GoToAsync(s));

            
            
        }

        public void Appearing()
        {

        }



        private void CloseWishListEvent(object sender,EventArgs e)
        {
            BannerVisible = false;
            if (IsBusy) return;
        }

        private async void ShowError(string title)
        {

         
            // A title of "Error" produces "title=Error&body=…&confirm=Cerrar&isError=True",
            // because the bool is concatenated as "True".
            string parameters = "title=" + title + "&body=" + Config.Shared.ErrorBody + "&confirm=Cerrar&isError="+true;
            await Shell.Current.GoToAsync(nameof(ConfirmModalPage) + "?" + parameters);

        }

        private async void ShowModalWishList()
        {
            
        }

    }
}
