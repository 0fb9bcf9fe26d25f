/*
 * Shows one prize read from local storage, reports to the prizes service that it was seen, and
 * adds it to the shared cart. The prize JSON must be saved under "Prize" before construction,
 * because InitPrizeDetail reads it there and PrizeSeen uses its values.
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
namespace TalbeNex.ViewModels
{
    public class PrizeDetailViewModel : BaseViewModel
    {
        readonly IPrizesService prizesService;
        readonly LocalDataBase localDB;
        public Command AddToCartCommand { get; }

        public PrizeRO Prize { get; set; }

        bool enoughPoints;
        public bool EnoughPoints
        {
            get { return enoughPoints; }
            set { SetProperty(ref enoughPoints, value); }
        }

        public PrizeDetailViewModel()
        {
            prizesService = DependencyService.Get<IPrizesService>();
            localDB = new LocalDataBase();
            AddToCartCommand = new Command(AddToCart);
            InitPrizeDetail();
            // PrizeSeen runs after InitPrizeDetail because it needs Prize; it is async void, so
            // the constructor does not wait for it.
            PrizeSeen();
        }
        public void InitPrizeDetail()
        {
            var json = Utility.LocalSave.Get("Prize");
            Prize = JsonConvert.DeserializeObject<PrizeRO>(json);
            // EnoughPoints copies the prize's CanReedem flag instead of comparing point values
            // here.
            EnoughPoints = Prize.CanReedem;
        }

        private async void PrizeSeen()
        {
            await prizesService.PrizeSeen(Prize.Id, Prize.PrizeCode, Prize.IdCatalog);
        }

        private async void AddToCart()
        {
            var prizeCart = new PrizeCart();
            prizeCart.Prize = Prize;
            // Each tap adds a line with quantity 1 to the shared cart.
            prizeCart.Quantity = 1;
            Models.Cart.Current.Add(prizeCart);

            var navigation = Shell.Current.Navigation;

            // Trims the stack to two pages, then routes absolutely to the cart page.
            for (var i = navigation.NavigationStack.Count - 1; i > 1; i--)
            {
                navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
            }
            await Shell.Current.GoToAsync(state: "//PrizeCartPage");
        }

    }
}
