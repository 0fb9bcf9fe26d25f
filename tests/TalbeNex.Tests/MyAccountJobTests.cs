/*
 * Drives the app headlessly through the flyout's account pages (points, redemptions, referrals and
 * account data) against the server that AppDriver provides. Each test logs in, opens a page by its
 * flyout text with Open, and then checks the page's view model and controls. Scroll and
 * PullToRefresh act on the page's CollectionView and RefreshView as a gesture would, so paging and
 * reloading run through the view models' own commands. Other tests switch customers, redeem a
 * prize or stop the server, to check that lists restart at their first page and that failures end
 * on an error page with no unhandled exception. ReferralStatusTests starts the server with altered
 * referral data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Headless;
using TalbeNex.CustomControl;
using TalbeNex.Utility;
using TalbeNex.ViewModels;
using TalbeNex.Views;
using WSClient.CustomerArea.Request;
using Xamarin.Forms;
using Xunit;

namespace TalbeNex.Tests
{
    /// <summary>
    /// My points, my prizes, my referrals and my account, opened from the flyout.
    /// </summary>
    public class MyAccountJobTests : AppDriver
    {
        /// <summary>
        /// Taps the flyout item with this text and returns the view model of the page it shows.
        /// </summary>
        static async Task<T> Open<T>(string text)
        {
            // Flyout navigates first, so Page is the newly shown page and its BindingContext is
            // cast to T; a wrong T throws InvalidCastException.
            await Flyout(text);
            return (T)Page.BindingContext;
        }

        /// <summary>
        /// Scrolls to the list's end: its remaining-items command runs while the threshold is on.
        /// </summary>
        static Task Scroll() => HeadlessHost.Run(async () =>
        {
            // A negative RemainingItemsThreshold means incremental loading is off, and then the
            // command is not run, just as a real list would not run it.
            var list = Find<CollectionView>();
            if (list.RemainingItemsThreshold >= 0)
                list.RemainingItemsThresholdReachedCommand.Execute(null);
        });

        /// <summary>
        /// Setting IsRefreshing to true is what a pull gesture does; the RefreshView then runs its
        /// Command.
        /// </summary>
        static Task PullToRefresh() => HeadlessHost.Run(async () => Find<RefreshView>().IsRefreshing = true);

        [Fact]
        public async Task MyPointsShowsTheHeaderAndTheMovementsPageByPageWithoutKinds7And37()
        {
            await LogIn("10000001", "Clave123");
            var vm = await Open<MyPointsViewModel>("Mis puntos");
            // The balance sits in the CollectionView's Header, so the labels are searched with
            // that header as the root.
            Assert.Contains("12,500", All<Label>(root: (Element)Find<CollectionView>().Header).Select(l => l.Text));
            // 20 newest movements, 5 of kind 7 or 37 among them (the login's push subscription too).
            Assert.Equal(15, vm.AcquiredPoints.Count);
            Assert.Equal("Puntos acumulados: 800", vm.AcquiredPoints[0].Movement);
            // The second page brings the list to 19 rows once movements of kinds 7 and 37 are
            // filtered out; index 18 is the last of them.
            await Scroll();
            Assert.Equal(19, vm.AcquiredPoints.Count);
            Assert.Equal("Nueva Tarjeta", vm.AcquiredPoints[18].Description);
            Assert.DoesNotContain(vm.AcquiredPoints, t => t.Description == "Canje de Premios" || t.Note == "Suscripción push");
            // A further scroll adds nothing, because every movement is already loaded.
            await Scroll();
            Assert.Equal(19, vm.AcquiredPoints.Count);
            // A refresh reloads from the first page instead of appending, so the count drops back
            // to 15.
            await PullToRefresh();
            Assert.Equal(15, vm.AcquiredPoints.Count);
        }

        [Fact]
        public async Task MyPrizesShowsTheRedemptionsPageByPageWithCodeAndTrackingInAnExpandableRow()
        {
            await LogIn("10000001", "Clave123");
            var vm = await Open<MyPrizesViewModel>("Mis redenciones");
            // The first page holds 20 redemptions, with the newest code first.
            Assert.Equal(20, vm.Prizes.Count);
            Assert.Equal(new[] { "EX-7003", "EX-7002" }, vm.Prizes.Take(2).Select(p => p.Code));
            Assert.Equal("Sin Especificar", vm.Prizes[0].TrackingSend.SendingCompany);
            Assert.Equal("SP-88311", vm.Prizes[1].TrackingSend.TrackingNumber);
            // The second page adds exactly one more redemption.
            await Scroll();
            Assert.Equal("EX-7218", Assert.Single(vm.Prizes.Skip(20)).Code);

            // The row is built from the list's ItemTemplate on the UI thread and bound to the
            // second redemption, the way a renderer would realise it.
            var row = HeadlessHost.Invoke(() =>
            {
                var view = (View)Find<CollectionView>().ItemTemplate.CreateContent();
                view.BindingContext = vm.Prizes[1];
                return view;
            });
            // The ContentPresenter holds the row's expandable details: they are already bound to
            // the code but stay hidden until a tap sets IsExpanded.
            var details = Find<ContentPresenter>(root: row);
            Assert.NotNull(Text("EX-7002", details));
            Assert.False(details.IsVisible);
            // The row's only ContentView with a gesture recognizer is the tappable part that
            // toggles the details.
            await Tap(All<ContentView>(v => v.GestureRecognizers.Count > 0, row).Single());
            Assert.True(vm.Prizes[1].IsExpanded);
            Assert.True(details.IsVisible);
        }

        [Fact]
        public async Task MyReferralsShowsStatusCampaignAndDatePageByPage()
        {
            await LogIn("10000001", "Clave123");
            var vm = await Open<MyReferralsViewModel>("Mis referidos");
            Assert.Equal(20, vm.ReferralList.Count);
            var first = vm.ReferralList[0];
            // The first referral maps name, status text, campaign code and date from the server's
            // record.
            Assert.Equal(("Ana Torres", "Efectivo", "C3", new DateTime(2025, 1, 5)), (first.Name, first.Status, first.Code, first.Date));
            await Scroll();
            // The second page brings the total to 23.
            Assert.Equal(23, vm.ReferralList.Count);
            Assert.Equal(("Isabel Aguilar", "Pendiente"), (vm.ReferralList[22].Name, vm.ReferralList[22].Status));
        }

        [Fact]
        public async Task MyAccountShowsTheCustomersDataReadOnly()
        {
            await LogIn("10000001", "Clave123");
            await Open<MyAccountViewModel>("Mi cuenta");
            Assert.IsType<MyAccountPeru>(Page);
            var entries = All<CustomEntry>();
            // The mobile entry stays empty: FormatMobile takes 10 or more digits, María's has 9.
            Assert.Equal(new[] { "María", "Rojas", "12 / 04 / 1985", "maria.rojas@example.com" },
                entries.Select(e => e.Text).Where(t => t != ""));
            // Every entry is disabled, so the data can be shown but not edited on this page.
            Assert.DoesNotContain(entries, e => e.IsEnabled);
        }

        [Fact]
        public async Task EmptyListsShowTheirNoneText()
        {
            // The third customer has no redemptions and no referrals, so each page shows its
            // empty-list text.
            await LogIn("10000003", "Clave789");
            Assert.Empty((await Open<MyPrizesViewModel>("Mis redenciones")).Prizes);
            Assert.True(Text("Aún no has adquirido incentivos").IsVisible);
            Assert.Empty((await Open<MyReferralsViewModel>("Mis referidos")).ReferralList);
            Assert.True(Text("Aún no tienes puntos por referidos").IsVisible);
        }

        [Fact]
        public async Task AfterLogOutTheNextCustomersListsStartAtTheirFirstPage()
        {
            await LogIn("10000001", "Clave123");
            // Each list is left on its second page, so paging state that survived the logout would
            // make the next customer's lists start at a wrong offset.
            foreach (var item in new[] { "Mis puntos", "Mis redenciones", "Mis referidos" })
            {
                await Open<object>(item);
                await Scroll();
            }
            await Open<object>("Cerrar sesión");
            await LogIn("10000002", "Clave456");
            // The second customer has 2 movements, 1 redemption and 1 referral; seeing exactly
            // these shows that each list started at offset 0.
            Assert.Equal(2, (await Open<MyPointsViewModel>("Mis puntos")).AcquiredPoints.Count);
            Assert.Equal("EX-7004", (await Open<MyPrizesViewModel>("Mis redenciones")).Prizes.Single().Code);
            Assert.Equal("Carla Ríos", (await Open<MyReferralsViewModel>("Mis referidos")).ReferralList.Single().Name);
        }

        [Fact]
        public async Task AfterARedemptionMyPrizesStartsAtItsFirstPage()
        {
            await LogIn("10000001", "Clave123");
            // After login the wish-list modal comes first; its view model puts the first
            // redeemable wish in the cart and then closes.
            var wishes = (WishListModalViewModel)Page.BindingContext;
            await HeadlessHost.Run(async () => wishes.AddToCartCommand.Execute(wishes.WishList.First(p => p.CanReedem)));
            await HeadlessHost.Run(async () => wishes.CloseCommand.Execute(null));
            await Open<object>("Mis redenciones");
            // My prizes is left on its second page before the redemption is made.
            await Scroll();
            // The cart's tab, as tapping it does.
            await HeadlessHost.Run(() => Shell.GoToAsync("//PrizeCartPage"));
            // Steps through the cart (next, redeem, then the link back to the redemptions list).
            await TapButton("Siguiente");
            await TapButton("REDIMIR");
            await TapButton("VER MIS REDENCIONES");
            // The list reloaded from page one: it holds 20 rows, and the new redemption now comes
            // first, which shifts EX-7003 to index 1.
            var vm = Assert.IsType<MyPrizesViewModel>(Page.BindingContext);
            Assert.Equal(20, vm.Prizes.Count);
            Assert.Equal("EX-7003", vm.Prizes[1].Code);
        }

        [Fact]
        public async Task AnEmailWithALongerTopLevelDomainIsSaved()
        {
            await LogIn("10000001", "Clave123");
            var vm = await Open<MyAccountViewModel>("Mi cuenta");
            await HeadlessHost.Run(async () =>
            {
                // An address with a four-letter top-level domain must pass the email check; the
                // update ends on SuccessfulPage and the server then holds the new address.
                vm.Email = "maria.rojas@example.info";
                vm.UpdateCommand.Execute(null);
            });
            Assert.IsType<SuccessfulPage>(Page);
            // The stored session is reused to read the customer straight from the server.
            var customer = await new GetCustomerRQ { Session = LocalSave.Get("Session") }.Send();
            Assert.Equal("maria.rojas@example.info", customer.Customer.MailContactData);
        }

        [Fact]
        public async Task SavingTheEmailWithTheServerDownShowsAnError()
        {
            await LogIn("10000001", "Clave123");
            var vm = await Open<MyAccountViewModel>("Mi cuenta");
            // Stopping the server after the page loaded makes the save fail; the command must
            // catch the failure, show ErrorPage and clear IsBusy.
            Server.Dispose();
            await HeadlessHost.Run(async () => vm.UpdateCommand.Execute(null));
            Assert.Empty(HeadlessHost.Unhandled);
            Assert.IsType<ErrorPage>(Page);
            Assert.False(vm.IsBusy);
        }

        [Fact]
        public async Task ReopenedPointsPrizesAndReferralsLoadTheirRemainingPagesOnScroll()
        {
            await LogIn("10000001", "Clave123");
            var first = await Open<MyPointsViewModel>("Mis puntos");
            var firstPrizes = await Open<MyPrizesViewModel>("Mis redenciones");
            await Open<MyReferralsViewModel>("Mis referidos");
            // Opening the same flyout item again gives a new view model, and that new one must
            // still load its later pages on scroll.
            var points = await Open<MyPointsViewModel>("Mis puntos");
            Assert.NotSame(first, points);
            Assert.Equal(15, points.AcquiredPoints.Count);
            await Scroll();
            Assert.Equal(19, points.AcquiredPoints.Count);
            var prizes = await Open<MyPrizesViewModel>("Mis redenciones");
            Assert.NotSame(firstPrizes, prizes);
            Assert.Equal(20, prizes.Prizes.Count);
            await Scroll();
            Assert.Equal("EX-7218", Assert.Single(prizes.Prizes.Skip(20)).Code);
            var referrals = await Open<MyReferralsViewModel>("Mis referidos");
            Assert.Equal(20, referrals.ReferralList.Count);
            await Scroll();
            Assert.Equal(23, referrals.ReferralList.Count);
        }

        [Fact]
        public async Task APageLeftReleasesItsLoadingIndicator()
        {
            await LogIn("10000001", "Clave123");
            await Open<MyPointsViewModel>("Mis puntos");
            // A weak reference lets the test tell whether the indicator can be collected once its
            // page is left.
            var indicator = HeadlessHost.Invoke(() => new WeakReference(Find<CustomActivityIndicator>()));
            await Open<MyReferralsViewModel>("Mis referidos");
            // The delay lets the navigation settle; the collect, wait for finalizers and collect
            // sequence also frees objects that finalisation kept alive.
            await Task.Delay(100);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.False(indicator.IsAlive);
        }
    }

    /// <summary>
    /// My referrals when the server sends a status that the app does not map.
    /// </summary>
    public class ReferralStatusTests : AppDriver
    {
        /// <summary>
        /// The two JSON fragments passed to DataWith differ only in the status number, which gives
        /// the referral a status the app does not map.
        /// </summary>
        public ReferralStatusTests() : base(LoyaltyServerProcess.DataWith("\"name\": \"Carla\", \"surname\": \"Ríos\", \"status\": 891", "\"name\": \"Carla\", \"surname\": \"Ríos\", \"status\": 892"))
        {
        }

        [Fact]
        public async Task AReferralWithAnUnknownStatusIsListedWithoutOne()
        {
            await LogIn("10000002", "Clave456");
            await Flyout("Mis referidos");
            var vm = (MyReferralsViewModel)Page.BindingContext;
            var carla = Assert.Single(vm.ReferralList);
            // The unmapped status leaves Status null while name and code still show; the
            // empty-list text and the busy flag both stay off.
            Assert.Equal(("Carla Ríos", null, "C3"), (carla.Name, carla.Status, carla.Code));
            Assert.False(vm.ShowNoInfo || vm.IsBusy);
            Assert.Empty(HeadlessHost.Unhandled);
        }
    }
}
