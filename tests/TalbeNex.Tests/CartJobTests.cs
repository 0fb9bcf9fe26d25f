using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Headless;
using MonkeyCache.FileStore;
using TalbeNex.CustomControl;
using TalbeNex.Models;
using TalbeNex.Models.Session;
using TalbeNex.ViewModels;
using WSClient.CustomerArea.Request;
using WSClient.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TalbeNex.Tests
{
    /// <summary>
    /// Add to cart, edit the cart and redeem it, as María (12500 points). Her wish-list reminder offers
    /// 103 (9000) and 110 (2200); 102 costs 2400 with its promotion.
    /// </summary>
    public class CartJobTests : AppDriver
    {
        static List<(long, int)> CartLines => HeadlessHost.Invoke(() => Cart.Current.Items.Select(i => (i.Prize.Id, i.Quantity)).ToList());

        /// <summary>
        /// A CollectionView's item as its template shows it (no renderer realises items here).
        /// </summary>
        static View Item<T>(CollectionView list, Func<T, bool> match) => Realise(list, HeadlessHost.Invoke(() => ((IEnumerable<T>)list.ItemsSource).Single(match)));

        /// <summary>
        /// Logs María in and taps "Agregar a carrito" on the reminder's prize, leaving the reminder open.
        /// </summary>
        static async Task AddFromReminder(long id)
        {
            await LogIn("10000001", "Clave123");
            await Tap(Find<OkayButton>(b => b.Text == "Agregar a carrito", Item<PrizeRO>(Find<CollectionView>(), p => p.Id == id)));
        }

        /// <summary>
        /// Opens 102 from the catalogue's offers and taps its detail page's add button.
        /// </summary>
        static async Task AddFromDetail()
        {
            await HeadlessHost.Run(() => Shell.GoToAsync("//PrizesCatalogPage"));
            var offers = Item<ClassificationPrize>(Find<CollectionView>(c => c.ItemsSource is IEnumerable<ClassificationPrize>), s => s.Name == "Ofertas");
            await Tap(Find<CachedImage>(null, Item<PrizeRO>(Find<CollectionView>(null, offers), p => p.Id == 102)));
            await TapButton("AGREGAR CARRITO DE COMPRAS");
        }

        /// <summary>
        /// 110 from the reminder (closing it goes to the cart), then 102 from its detail page.
        /// </summary>
        static async Task FillCart()
        {
            await AddFromReminder(110);
            await Tap(Find<ImageButton>());
            await AddFromDetail();
        }

        [Fact]
        public async Task AddToCartFromReminderAndDetailGoesToTheCart()
        {
            await AddFromReminder(110);
            Assert.Equal(1, HeadlessHost.Badge.Value);
            await Tap(Find<ImageButton>());
            Assert.Equal("//PrizeCartPage", Location);

            await AddFromDetail();
            Assert.Equal("//PrizeCartPage", Location);
            Assert.Equal(new[] { (110L, 1), (102L, 1) }, CartLines);
            Assert.Equal(2, HeadlessHost.Badge.Value);
            Assert.NotNull(Text("4,600 puntos"));
            Assert.Contains("\"PrizeCode\":\"P-102\"", Preferences.Get($"cart-{CustomerProfile.Instance.Id}", null));
        }

        [Fact]
        public async Task EditCartStepsWithinOneAndTheMaximumRemovesAndComesBackAfterARestart()
        {
            await FillCart();
            var cart = Find<CollectionView>();
            var row = Item<PrizeCart>(cart, l => l.Prize.Id == 102);
            await Tap(Find<Label>(l => l.Text == " - ", row));
            Assert.Equal(new[] { (110L, 1), (102L, 1) }, CartLines);
            for (var i = 0; i < 3; i++)
                await Tap(Find<Label>(l => l.Text == " + ", row));
            // 102 may be exchanged 3 at a time.
            Assert.Equal(new[] { (110L, 1), (102L, 3) }, CartLines);
            Assert.Equal(4, HeadlessHost.Badge.Value);
            Assert.NotNull(Text("9,400 puntos"));

            await Tap(Find<Button>(b => b.Text == "Eliminar", Item<PrizeCart>(cart, l => l.Prize.Id == 110)));
            Assert.Equal(new[] { (102L, 3) }, CartLines);
            Assert.Equal(3, HeadlessHost.Badge.Value);
            Assert.NotNull(Text("7,200 puntos"));
            await TapButton("<< Regresar a Mis Incentivos");
            Assert.Equal("//PrizesCatalogPage/PrizesPage", Location);

            // The app's process ends (only the saved cart is left), starts again and María logs in.
            HeadlessHost.Invoke(() => Cart.Current.Items.Clear());
            HeadlessHost.Start();
            await LogIn("10000001", "Clave123");
            Assert.Equal(new[] { (102L, 3) }, CartLines);
            Assert.Equal(3, HeadlessHost.Badge.Value);
        }

        [Fact]
        public async Task RedeemChargesTheCustomerEmptiesTheCartAndListsTheRedemption()
        {
            await FillCart();
            await TapButton("Siguiente");
            Assert.NotNull(Text("4,600 puntos"));
            await TapButton("REDIMIR");
            Assert.NotNull(Text("¡Redención exitosa!"));
            Assert.Equal(12500 - 4600, CustomerProfile.Instance.Points);
            Assert.Empty(CartLines);
            Assert.Equal(0, HeadlessHost.Badge.Value);

            await TapButton("VER MIS REDENCIONES");
            Assert.Equal("//HomePage/MyPrizesPage", Location);
            var mine = HeadlessHost.Invoke(() => ((MyPrizesViewModel)Page.BindingContext).Prizes.Take(2).OrderBy(p => p.Points).Select(p => (p.Name, p.Points)).ToList());
            Assert.Equal(new[] { ("Canasta navideña", 2200.0), ("Parlante portátil", 2400.0) }, mine);
        }

        [Fact]
        public async Task RedeemWhatTheCustomerCanNoLongerPayShowsTheServersErrorAndKeepsTheCart()
        {
            await AddFromReminder(103);
            // Meanwhile María spends 4500 of her 12500 points on another device.
            string session = (await new SynchroRQ().Send()).Session;
            await new LoginRQ { Session = session, Username = "mrojas", Password = "12/04/1985" }.Send();
            var elsewhere = new ExchangePrizesRQ { Session = session, ExchangeablePrizes = { new ExchangeablePrize { PrizeId = 101, PrizeCode = "P-101", Quantity = 1 } } };
            Assert.True((await elsewhere.Send()).Success);

            await Tap(Find<ImageButton>());
            await TapButton("Siguiente");
            await TapButton("REDIMIR");
            Assert.NotNull(Text("Error"));
            Assert.NotNull(Text("El cliente no posee puntos suficientes para realizar la operación"));
            Assert.Equal(new[] { (103L, 1) }, CartLines);
            Assert.Equal(8000, (await new GetCustomerRQ { Session = session }.Send()).Customer.BalancePoints);
        }

        /// <summary>
        /// The redeem chain's geo levels (Peru's departments): a kept list is served, an expired or
        /// empty one is fetched again and kept.
        /// </summary>
        [Fact]
        public async Task GeoLevelsComeFromTheCacheUnlessExpiredOrEmpty()
        {
            await LogIn("10000002", "Clave456");
            const string key = "GEO_LEVEL-1-604";
            var kept = new List<GeoLevel> { new GeoLevel { Id = 15, Name = "Lima (guardado)" } };
            Barrel.Current.Add(key, kept, TimeSpan.FromDays(1));
            Assert.Equal("Lima (guardado)", (await GeoLevels.Instance.GetGeoLevels(604, 1)).Single().Name);
            Barrel.Current.Add(key, kept, TimeSpan.FromDays(-1));
            Assert.Equal(3, (await GeoLevels.Instance.GetGeoLevels(604, 1)).Count);
            Barrel.Current.Add(key, new List<GeoLevel>(), TimeSpan.FromDays(1));
            Assert.Equal(3, (await GeoLevels.Instance.GetGeoLevels(604, 1)).Count);
            Assert.Equal(new[] { "Arequipa", "Cusco", "Lima" }, Barrel.Current.Get<List<GeoLevel>>(key).Select(g => g.Name));
        }

        /// <summary>
        /// A view bound to the cart's checkout availability follows the cart as it fills and empties.
        /// </summary>
        [Fact]
        public async Task CheckoutAvailabilityFollowsTheCart()
        {
            await LogIn("10000001", "Clave123");
            var next = HeadlessHost.Invoke(() =>
            {
                var button = new Button { BindingContext = Cart.Current };
                button.SetBinding(VisualElement.IsEnabledProperty, nameof(Cart.CanCheckout));
                return button;
            });
            Assert.False(HeadlessHost.Invoke(() => next.IsEnabled));
            await Tap(Find<OkayButton>(b => b.Text == "Agregar a carrito", Item<PrizeRO>(Find<CollectionView>(), p => p.Id == 110)));
            Assert.True(HeadlessHost.Invoke(() => next.IsEnabled));
            await Tap(Find<ImageButton>());
            await Tap(Find<Button>(b => b.Text == "Eliminar", Item<PrizeCart>(Find<CollectionView>(), l => l.Prize.Id == 110)));
            Assert.Empty(CartLines);
            Assert.False(HeadlessHost.Invoke(() => next.IsEnabled));
        }

        /// <summary>
        /// Lima's provinces (level 2 under 15) and level 21 under 5, which has no places, are kept
        /// apart in the cache.
        /// </summary>
        [Fact]
        public async Task GeoLevelsOfDifferentLevelsAndParentsAreKeptApart()
        {
            await LogIn("10000002", "Clave456");
            Assert.Equal(new[] { "Huarochirí", "Lima" }, (await GeoLevels.Instance.GetGeoLevels(15, 2)).Select(g => g.Name));
            Assert.Empty(await GeoLevels.Instance.GetGeoLevels(5, 21));
        }
    }
}
