/*
 * Exercises the catalogue side of the app end to end: each test logs a customer in through
 * AppDriver, then drives Shell navigation, searches, filters, the wish list and its reminder, and
 * checks both view models and the server's answers. Item views are never realised by a renderer
 * here, so the helpers find the right CollectionView, realise the bound item and search its
 * element tree before tapping. The cart is shared across the process, so Dispose empties it after
 * the base teardown. One test swaps the shared prize holder's private service through reflection
 * and restores it in a finally block so later tests see the real one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Headless;
using TalbeNex.CustomControl;
using TalbeNex.Models;
using TalbeNex.Templates;
using TalbeNex.ViewModels;
using TalbeNex.Views;
using WSClient.CustomerArea.Request;
using Xamarin.Forms;
using Xunit;

namespace TalbeNex.Tests
{
    /// <summary>
    /// Home, the prize catalogue, all prizes, how to redeem, prize detail, the wish list and its reminder.
    /// </summary>
    public class CatalogueJobTests : AppDriver
    {
        /// <summary>
        /// The catalogue tab's page is reached through IShellContentController and read through
        /// HeadlessHost.Invoke, like the other view reads in these tests.
        /// </summary>
        static PrizesCatalogPage CatalogPage => HeadlessHost.Invoke(() => (PrizesCatalogPage)((IShellContentController)Shell.catalogTab).Page);

        static PrizesCatalogViewModel Catalogue => (PrizesCatalogViewModel)CatalogPage.BindingContext;

        static PrizesViewModel AllPrizes => PrizesViewModel.Current;

        /// <summary>
        /// The catalogue tile of a prize, in the first section that shows it.
        /// </summary>
        static View Tile(long id)
        {
            // Takes the first section that lists the prize, realises that section's row in the
            // outer list, then realises the prize inside the section's own CollectionView. A prize
            // in several sections resolves to the earliest one.
            var section = Catalogue.ListContent.First(s => s.Prizes.Any(p => p.Id == id));
            return Realise(Find<CollectionView>(root: Realise(Find<CollectionView>(root: CatalogPage), section)), section.Prizes.First(p => p.Id == id));
        }

        static Task TapOption(string label, Element root = null) => Tap(Find<StackLayout>(s => s.Children.OfType<Label>().Any(l => l.Text == label), root));

        /// <summary>
        /// The radio option is checked by setting IsChecked directly, not by a tap, and this runs
        /// through HeadlessHost.Run so the change is handled there.
        /// </summary>
        static Task Check(string option) => HeadlessHost.Run(async () => Find<RadioButton>(r => r.Content as string == option).IsChecked = true);

        static Task CloseReminder() => Tap(Find<ImageButton>());

        static Task TapVerTodos()
        {
            // The footer is a plain object property, not a realised child.
            var list = Find<CollectionView>(root: CatalogPage);
            var footer = HeadlessHost.Invoke(() => (View)list.Footer);
            // Adding the footer as a logical child gives it the list as its parent, so the footer
            // inherits the list's binding context before its label is tapped.
            HeadlessHost.Invoke(() => list.AddLogicalChild(footer));
            return Tap(Find<Label>(l => l.Text == "Ver todos los incentivos >>", footer));
        }

        static async Task PickCategory(string name)
        {
            // Tapping the Frame inside the picker view opens PickerSelectionPage. The row whose
            // PickerDescription matches is realised, its view with a gesture recognizer is tapped,
            // and ACEPTAR confirms the choice.
            await Tap(Find<Frame>(root: Find<PickerSearchFormView>()));
            var picker = (PickerSelectionPage)Page;
            await Tap(Find<View>(v => v.GestureRecognizers.Count > 0, Realise(Find<CollectionView>(), picker.List.Single(c => c.PickerDescription == name))));
            await TapButton("ACEPTAR");
        }

        static Task GoBack() => HeadlessHost.Run(() => Shell.GoToAsync(".."));

        /// <summary>
        /// The search bar's close control is identified only by its image file name.
        /// </summary>
        static Task CloseSearchBar() => Tap(Find<Image>(i => (i.Source as FileImageSource)?.File == "icon_serch_back"));

        static string[] Names => AllPrizes.PrizeList.Select(p => p.Name).ToArray();

        /// <summary>
        /// The request runs on the thread pool, not through HeadlessHost. The ids are sorted so the
        /// result can be compared with LocalWishes regardless of order.
        /// </summary>
        static Task<long[]> ServerWishes() => Task.Run(async () =>
            (await new GetWishlistRQ { Session = Utility.LocalSave.Get("Session") }.Send()).PrizeList.Select(p => p.Id).OrderBy(i => i).ToArray());

        /// <summary>
        /// This is the app's local copy of the wish list, sorted the same way, so a test can show
        /// that server and app agree.
        /// </summary>
        static long[] LocalWishes() => HeadlessHost.Invoke(() => WishHolder.Shared.GetWishList().Select(p => p.Id).OrderBy(i => i).ToArray());

        /// <summary>
        /// The cart is process-wide and logout keeps it: the reminder's add must not reach the next test.
        /// </summary>
        public override void Dispose()
        {
            // The base teardown runs first, then the process-wide cart is emptied so the next test
            // starts with no lines.
            base.Dispose();
            HeadlessHost.Invoke(() => Cart.Current.Items.Clear());
        }

        [Fact]
        public async Task HomeIsTheBaseOfTheFlyoutRoutes()
        {
            await LogIn("10000002", "Clave456");
            await Flyout("Mis puntos");
            Assert.Equal("//HomePage/MyPointsPage", Location);
            // "Mis puntos" opens on top of HomePage (the route above), so going back one level
            // lands on HomePage.
            await GoBack();
            Assert.IsType<HomePage>(Page);
        }

        [Fact]
        public async Task CatalogueBuildsItsSectionsWithLabelsForTheCustomersPoints()
        {
            await LogIn("10000002", "Clave456");
            var catalogue = Catalogue;
            Assert.Equal(new[] { "Incentivos destacados", "Incentivos más redimidos", "Ofertas", "Incentivos de temporada" }, catalogue.ListContent.Select(s => s.Name));
            Assert.Equal(new[] { "Todos", "Tecnología", "Hogar" }, catalogue.ListCategory.Select(c => c.Description));
            // Section 2 is "Ofertas" in the order asserted above. "Te faltan 1,600" on a 2,400
            // price means this customer holds 800 points (2400 − 1600).
            var offer = catalogue.ListContent[2].Prizes.Single(p => p.Id == 102);
            Assert.Equal(("Ahora 2,400 puntos", "Antes 3,000 puntos", "Te faltan 1,600 puntos"), (offer.PointsLabel, offer.PromotionLabel, offer.RedeemLabel));
            Assert.Equal("YA PUEDES REDIMIR", catalogue.ListContent[1].Prizes.Single().RedeemLabel);
            Assert.NotNull(Text("Ahora 2,400 puntos", Tile(102)));

            // Typing in the catalogue's entry narrows the all-prizes list that Names reads. The
            // empty text typed afterwards restores it.
            await Type(Find<CustomEntry>(root: CatalogPage), "toallas");
            Assert.Equal(new[] { "Set de toallas" }, Names);
            await Type(Find<CustomEntry>(root: CatalogPage), "");

            await TapOption("Buscar");
            // Opening "Buscar" twice, with a back step in between, shows that the search bar is
            // shown each time the option is used.
            Assert.True(Assert.IsType<PrizesPage>(Page).BindingContext == AllPrizes && AllPrizes.VisibleSearchBar);
            await GoBack();
            await TapOption("Buscar");
            Assert.True(AllPrizes.VisibleSearchBar);
            await CloseSearchBar();
            await GoBack();
            await Tap(Find<Frame>(f => f.Parent is StackLayout s && s.Children.OfType<Label>().Any(l => l.Text == "Selecciona una Categoría"), CatalogPage));
            Assert.IsType<PickerSelectionPage>(Page);
            await TapButton("CANCELAR");
            await GoBack();
            await TapVerTodos();
            Assert.Equal("//PrizesCatalogPage/PrizesPage", Location);
            // Unhandled stays empty only if none of the navigation steps above threw.
            Assert.Empty(HeadlessHost.Unhandled);
        }

        [Fact]
        public async Task AllPrizesAreSearchedFilteredSortedAndNarrowedByCategory()
        {
            await LogIn("10000002", "Clave456");
            await TapOption("Buscar");
            Assert.Equal(9, Names.Length);
            Assert.Equal("Panetón navideño", Names[0]);

            await Type(Find<CustomEntry>(), "set");
            Assert.Equal(new[] { "Set de toallas" }, Names);
            await Type(Find<CustomEntry>(), "zzz");
            Assert.Empty(Names);
            Assert.True(Text("No se encontraron incentivos").IsVisible);
            await Type(Find<CustomEntry>(), "");
            Assert.Equal(9, Names.Length);
            await CloseSearchBar();

            await TapOption("Filtros");
            // Choosing the "Ofertas" filter with a high-to-low sort leaves two prizes, the dearer
            // first. "Parlante portátil" is the 2,400 offer, so "Licuadora" costs more.
            await Check("Ofertas");
            await Check("Mayor a Menor");
            await TapButton("APLICAR");
            Assert.Equal(new[] { "Licuadora", "Parlante portátil" }, Names);
            await TapOption("Filtros");
            await TapButton("LIMPIAR");
            Assert.Equal(9, Names.Length);

            await PickCategory("Hogar");
            // The names are sorted before comparing, so only membership is checked, not the order
            // the category shows.
            Assert.Equal(new[] { "Canasta navideña", "Licuadora", "Panetón navideño", "Set de toallas" }, Names.OrderBy(n => n));
            Assert.Empty(HeadlessHost.Unhandled);
        }

        [Fact]
        public async Task HowToRedeemOpensAndCloses()
        {
            await LogIn("10000002", "Clave456");
            await TapOption("¿Cómo redimir?");
            Assert.IsType<InfoReedemPage>(Page);
            // The back control is the only image on this page with a gesture recognizer.
            await Tap(Find<Image>(i => i.GestureRecognizers.Count > 0));
            Assert.IsType<PrizesCatalogPage>(Page);
        }

        [Fact]
        public async Task PrizeDetailShowsTheTappedPrizeAndTheServerCountsTheView()
        {
            await LogIn("10000002", "Clave456");
            await Tap(Find<FFImageLoading.Forms.CachedImage>(root: Tile(103)));
            var detail = (PrizeDetailViewModel)Assert.IsType<PrizeDetailPage>(Page).BindingContext;
            Assert.Equal("Smartwatch", detail.Prize.Name);
            // Prize 103 costs 9,000 against 800 points, so 8,200 are missing and the add button is
            // disabled.
            Assert.True(Text("Te faltan 8,200 puntos").IsVisible && !Find<OkayButton>(b => b.Text == "AGREGAR CARRITO DE COMPRAS").IsEnabled);
            // A relative image path is made absolute by prefixing the server's Url.
            Assert.Equal(Server.Url + "/prizes/103.png", Assert.Single(detail.Prize.OtherImages).PathImageAbsolute);
            Assert.Equal("<< Regresar a Mis Incentivos", Find<Button>().Text);

            // One row filtered by code, read straight from the server, shows that opening the
            // detail counted exactly one view.
            var seen = await new GetPrizesRQ { Session = Utility.LocalSave.Get("Session"), PrizeCode = "P-103", Pagination = new WSClient.Model.Pagination { InitLimit = 0, RowCount = 1 } }.Send();
            Assert.Equal(1, seen.PrizeList.Single().CountSee);
        }

        [Fact]
        public async Task WishListTakesTheCatalogueHeartDropsTheTrashedAndOpensTheDetail()
        {
            await LogIn("10000001", "Clave123");
            await CloseReminder();
            // Tapping the heart on tile 101 adds it both on the server and in the app's local
            // list, next to the two wishes already saved.
            await Tap(Find<Image>(i => i.GestureRecognizers.Count > 0, Tile(101)));
            Assert.Equal("Incentivo agregado a tu lista de deseos", Acr.UserDialogs.UserDialogs.Instance.LastToast);
            Assert.Equal(new long[] { 101, 103, 110 }, await ServerWishes());
            Assert.Equal(new long[] { 101, 103, 110 }, LocalWishes());

            await HeadlessHost.Run(() => Shell.GoToAsync("//MyWishListPage"));
            var wishList = (MyWishListViewModel)Page.BindingContext;
            // The page shows the new wish after the existing ones (103, 110, then 101), unlike the
            // sorted id lists.
            Assert.Equal(new long[] { 103, 110, 101 }, wishList.PrizeList.Select(p => p.Id));
            var list = Find<CollectionView>();
            // Row 1 is prize 110. Removing it drops it on the server, locally and from the page,
            // leaving 103 then 101.
            await Tap(Find<Label>(l => l.Text == "Eliminar de mi lista de deseos", Realise(list, wishList.PrizeList[1])));
            Assert.Equal(new long[] { 101, 103 }, await ServerWishes());
            Assert.Equal(new long[] { 101, 103 }, LocalWishes());
            Assert.Equal(new long[] { 103, 101 }, wishList.PrizeList.Select(p => p.Id));

            // Row 0 is now 103, and its button opens that prize's detail.
            await Tap(Find<OkayButton>(root: Realise(list, wishList.PrizeList[0])));
            Assert.Equal("Smartwatch", ((PrizeDetailViewModel)Assert.IsType<PrizeDetailPage>(Page).BindingContext).Prize.Name);
        }

        [Fact]
        public async Task AfterLogoutAndLoginTheListsAreTheNewCustomers()
        {
            await LogIn("10000002", "Clave456");
            await HeadlessHost.Run(() => Shell.GoToAsync("//MyWishListPage"));
            Assert.Empty(((MyWishListViewModel)Page.BindingContext).PrizeList);
            await HeadlessHost.Run(() => Shell.GoToAsync("//PrizesCatalogPage"));
            await TapVerTodos();
            // A category is chosen before logout so the next login can show that the narrowing did
            // not carry over: all nine prizes come back.
            await PickCategory("Hogar");
            await Flyout("Cerrar sesión");

            await LogIn("10000001", "Clave123");
            await CloseReminder();
            await HeadlessHost.Run(() => Shell.GoToAsync("//MyWishListPage"));
            Assert.Equal(new long[] { 103, 110 }, ((MyWishListViewModel)Page.BindingContext).PrizeList.Select(p => p.Id));
            await HeadlessHost.Run(() => Shell.GoToAsync("//PrizesCatalogPage"));
            await TapVerTodos();
            Assert.Equal(9, Names.Length);
            // The IsWishList flags follow the second customer's wishes, not the first customer's
            // empty list.
            Assert.Equal(new long[] { 103, 110 }, AllPrizes.PrizeList.Where(p => p.IsWishList).Select(p => p.Id).OrderBy(i => i));
        }

        [Fact]
        public async Task ReminderOffersAffordableWishesAndItsAddFillsTheCart()
        {
            // The wish list is written straight to the server under a separate session before the
            // app logs in, so the reminder reads it at login.
            string session = (await new SynchroRQ().Send()).Session;
            await new LoginRQ { Session = session, Username = "mrojas", Password = "12/04/1985" }.Send();
            var wishes = new[] { 103, 104, 110 }.Select(id => new WSClient.Model.Prize { Id = id, Code = "P-" + id, CatalogId = 10, Status = 1 });
            Assert.True((await new WishlistRQ { Session = session, prizes = wishes.ToList() }.Send()).Success);

            await LogIn("10000001", "Clave123");
            var reminder = (WishListModalViewModel)Assert.IsType<WishListModalPage>(Page).BindingContext;
            // Of the three wishes saved, the reminder lists only 103 and 110.
            Assert.Equal(new long[] { 103, 110 }, reminder.WishList.Select(p => p.Id));

            // Tapping row 1 (110) adds one cart line. Closing the reminder afterwards leads to the
            // cart page.
            await Tap(Find<OkayButton>(root: Realise(Find<CollectionView>(), reminder.WishList[1])));
            Assert.Equal(110, Cart.Current.Items.Single().Prize.Id);
            await CloseReminder();
            Assert.Equal("//PrizeCartPage", Location);
            Assert.IsType<PrizeCartPage>(Page);
        }

        /// <summary>
        /// A prize service that answers the categories but no page of prizes, as when the connection
        /// drops after the first answer. It refuses a sixth page so a load that never ends fails.
        /// </summary>
        sealed class NoPrizePages : Services.IPrizesService
        {
            /// <summary>
            /// This counts calls to GetPrizesByCustomer. The count is raised before the check, so
            /// the sixth call throws.
            /// </summary>
            public int Pages;

            public Task<WSClient.CustomerArea.Response.GetPrizesCategoriesRP> GetPrizesCategories() =>
                Task.FromResult(new WSClient.CustomerArea.Response.GetPrizesCategoriesRP { CategoryList = new List<WSClient.Model.PrizeCategory>() });

            /// <summary>
            /// Each allowed call answers a page with Success false and no prizes.
            /// </summary>
            public Task<WSClient.CustomerArea.Response.GetPrizesByCustomerRP> GetPrizesByCustomer(int initLimit, int shift) =>
                ++Pages > 5 ? throw new InvalidOperationException("Page " + Pages + " requested")
                    : Task.FromResult(new WSClient.CustomerArea.Response.GetPrizesByCustomerRP { Success = false });

            /// <summary>
            /// Members the load does not call throw if reached.
            /// </summary>
            public Task<WSClient.CustomerArea.Response.PrizeSeenRP> PrizeSeen(long prizeId, string prizeCode, long catalogId) => throw new NotSupportedException();

            public Task<WSClient.CustomerArea.Response.WishlistRP> UpdateWishlist(string customerId, List<WSClient.Model.Prize> prizes) => throw new NotSupportedException();

            public Task<WSClient.ExternalTransfers.Response.GetCatalogsRP> GetGiftCard() => throw new NotSupportedException();

            public Task<WSClient.CustomerArea.Response.ExchangeExternalTransferRP> Disperse(int catalogId, double points) => throw new NotSupportedException();
        }

        [Fact]
        public async Task PrizeLoadEndsWhenNoPageOfPrizesArrives()
        {
            // The private field is read and replaced on the shared holder; the finally block puts
            // the saved service back even when an assertion fails.
            var field = typeof(PrizesHolder).GetField("prizesService", BindingFlags.NonPublic | BindingFlags.Instance);
            var service = field.GetValue(PrizesHolder.Shared);
            var failing = new NoPrizePages();
            try
            {
                field.SetValue(PrizesHolder.Shared, failing);
                // The holder is emptied first so SearchPrizes starts loading from nothing.
                HeadlessHost.Invoke(() => PrizesHolder.Shared.Clear());
                await HeadlessHost.Run(() => PrizesHolder.Shared.SearchPrizes());
                // A single request shows that the first failed page ends the load instead of
                // asking again.
                Assert.Equal(1, failing.Pages);
                Assert.Empty(PrizesHolder.Shared.Prizes);
            }
            finally
            {
                field.SetValue(PrizesHolder.Shared, service);
            }
        }

        /// <summary>
        /// The app starts again in the same process, whose prize lists are still filled, and the new
        /// catalogue takes the user's taps.
        /// </summary>
        [Fact]
        public async Task CatalogueMadeAfterThePrizesWereLoadedTakesTaps()
        {
            await LogIn("10000002", "Clave456");
            // The host restarts without emptying the prize lists, so the second login builds a new
            // catalogue over data that is already loaded.
            HeadlessHost.Start();
            await LogIn("10000002", "Clave456");
            await TapOption("Buscar");
            Assert.True(Assert.IsType<PrizesPage>(Page).BindingContext == AllPrizes && AllPrizes.VisibleSearchBar);
            await GoBack();
            await TapVerTodos();
            Assert.Equal("//PrizesCatalogPage/PrizesPage", Location);
        }

        [Fact]
        public void SortPlacesEqualValuesTogether()
        {
            var values = new System.Collections.ObjectModel.ObservableCollection<int> { 3, 1, 2, 1 };
            // With 3, 1, 2, 1 the two 1s must end up next to each other at the front.
            Extension.CollectionExtensions.Sort(values, (a, b) => a.CompareTo(b));
            Assert.Equal(new[] { 1, 1, 2, 3 }, values);
        }

        [Fact]
        public async Task PrizeDetailShowsTheCategoryIconsSecondBand()
        {
            await LogIn("10000002", "Clave456");
            await Tap(Find<FFImageLoading.Forms.CachedImage>(root: Tile(103)));
            var icon = Find<AtlasImage>(root: Assert.IsType<PrizeDetailPage>(Page));
            // The icon is 30 high and its image 60 (two bands). Moving the image up 30 brings band
            // 1, the second band, into view.
            var image = HeadlessHost.Invoke(() => (Image)icon.Content);
            // Two 30-high bands: band 1 is in the frame when the image is moved up by one band.
            Assert.Equal((30, 60, -30), (icon.HeightRequest, image.HeightRequest, image.TranslationY));
        }
    }
}
