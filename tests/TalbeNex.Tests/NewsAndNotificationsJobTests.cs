/*
 * Covers news, the notification bell, push delivery, and the terms and contact pages in the
 * headless app. Badge reads the bell's count from the label inside its tappable Frame, and TapRow
 * realises a list row from its template before sending its tap, so both work on what a user would
 * see. Push hands a payload to OneSignal.Current.DeliverNotification on the UI loop. An empty
 * payload makes the badge refresh, while a messageId opens that notification or falls back to the
 * notification list. NotificationsHolder.Shared keeps the loaded notifications across pages and is
 * checked after items are marked read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.OneSignal;
using Headless;
using TalbeNex.Models;
using TalbeNex.ViewModels;
using TalbeNex.Views;
using Xamarin.Forms;
using Xunit;

namespace TalbeNex.Tests
{
    public class NewsAndNotificationsJobTests : AppDriver
    {
        /// <summary>
        /// The number on the header bell of the shown page.
        /// </summary>
        static string Badge => HeadlessHost.Invoke(() => Find<Label>(l => l.Parent is Frame f && f.GestureRecognizers.Count > 0).Text);

        /// <summary>
        /// A tap on a row of the page's CollectionView: the row is realised from its template under the
        /// list, as a renderer does, and its tap gesture is sent.
        /// </summary>
        static Task TapRow(object item) => Tap(Find<View>(v => v.GestureRecognizers.Count > 0, Realise(Find<CollectionView>(), item)));

        /// <summary>
        /// The payload is delivered on the host's UI loop, so the app's push handling runs as it
        /// would for a real push.
        /// </summary>
        static Task Push(Dictionary<string, object> data) => HeadlessHost.Run(async () => OneSignal.Current.DeliverNotification(data));

        [Fact]
        public async Task NewsListsFiltersRefreshesAndOpensAnItemMarkedRead()
        {
            await LogIn("10000002", "Clave456");
            // Selects the news tab through the shell item controller, as a tab tap would.
            await HeadlessHost.Run(async () =>
                ((IShellItemController)Shell.tabBar).ProposeSection(Shell.tabBar.Items.First(s => s.CurrentItem.Route == "NewsPage")));
            var vm = (NewsViewModel)Assert.IsType<NewsPage>(Page).BindingContext;
            // The categories begin with the all-news entry, and all 4 news items are listed.
            Assert.Equal(new[] { "Todas", "Promociones", "Novedades" }, vm.Categories.Select(c => c.Name));
            Assert.Equal(4, vm.NewsList.Count);

            // Picking the second category narrows the list to its two items.
            await HeadlessHost.Run(async () => Find<Picker>().SelectedIndex = 1);
            Assert.Equal(new[] { "Promociones", "Promociones" }, vm.NewsList.Select(n => n.Category.Name));

            // The refresh lists all 4 items again and clears IsRefreshing when loading ends.
            await HeadlessHost.Run(async () => Find<RefreshView>().IsRefreshing = true);
            Assert.Equal(4, vm.NewsList.Count);
            Assert.False(vm.IsRefreshing);

            // An unread item opens on the detail route under news; after going back and reloading,
            // the server reports it as seen.
            var unread = vm.NewsList.First(n => !n.Seen);
            await TapRow(unread);
            Assert.Equal("//NewsPage/NewsDetailPage", Location);
            Assert.NotNull(Text(unread.LongDescription));
            await TapButton("<< Regresar a Noticias");
            Assert.IsType<NewsPage>(Page);
            await HeadlessHost.Run(async () => vm.RefreshList());
            Assert.True(vm.NewsList.Single(n => n.Id == unread.Id).Seen);
        }

        [Fact]
        public async Task BellListsThePushesAndOpeningTheUnreadOneMarksItReadAndDropsTheBadge()
        {
            await LogIn("10000002", "Clave456");
            // The second customer starts with one unread push, shown as 1 on the bell.
            Assert.Equal("1", Badge);
            // The bell is the ImageButton bound to the shown page's NotificationsCommand.
            await Tap(Find<ImageButton>(b => b.Command == ((BaseViewModel)Page.BindingContext).NotificationsCommand));
            var vm = (NotificationViewModel)Assert.IsType<NotificationPage>(Page).BindingContext;
            // Notifications are listed with the newest id first.
            Assert.Equal(new long[] { 8102, 8101 }, vm.NotificationList.Select(n => n.Id));

            await TapRow(vm.NotificationList[0]);
            Assert.Equal("//HomePage/NotificationPage/NotificacionDetailPage", Location);
            Assert.NotNull(Text("Mira los premios de temporada."));
            // Opening the unread push marks it read on the server, so the badge drops to 0 and a
            // fresh search finds every notification read.
            Assert.Equal("0", Badge);
            await HeadlessHost.Run(() => NotificationsHolder.Shared.SearchNotifications());
            Assert.All(NotificationsHolder.Shared.Notifications, n => Assert.True(n.Read));
        }

        [Fact]
        public async Task PushReceivedRefreshesTheBadge()
        {
            await LogIn("10000002", "Clave456");
            Assert.Equal("1", Badge);
            // The push is marked read directly on the server, and the empty push that follows
            // makes the app reload the badge.
            await new WSClient.CustomerArea.Request.ReadPushRQ { Session = Utility.LocalSave.Get("Session"), IdMessage = 8102 }.Send();
            await Push(new Dictionary<string, object>());
            Assert.Equal("0", Badge);
        }

        [Fact]
        public async Task PushOpenedWithItsMessageIdOpensThatNotification()
        {
            await LogIn("10000001", "Clave123");
            // An opened push that carries messageId 8003 goes straight to that notification's
            // detail page.
            await Push(new Dictionary<string, object> { ["messageId"] = 8003 });
            Assert.Equal("//HomePage/NotificationPage/NotificacionDetailPage", Location);
            Assert.NotNull(Text("20% menos puntos en parlantes."));
        }

        [Fact]
        public async Task PushOfAMessageOutsideTheListFallsBackToTheNotifications()
        {
            await LogIn("10000001", "Clave123");
            // Id 8004 is not among the customer's notifications, so the app opens the list
            // instead, still holds 3 items, and raises no unhandled exception.
            await Push(new Dictionary<string, object> { ["messageId"] = 8004 });
            Assert.Equal("//HomePage/NotificationPage", Location);
            Assert.Equal(3, NotificationsHolder.Shared.Notifications.Count);
            Assert.Empty(HeadlessHost.Unhandled);
        }

        [Fact]
        public async Task TermsShowTheCmsContent()
        {
            await LogIn("10000003", "Clave789");
            await Flyout("Términos y Condiciones");
            Assert.IsType<TermsPage>(Page);
            // The terms page shows CMS HTML, which is read back from the WebView's
            // HtmlWebViewSource.
            Assert.Contains("Los puntos se acumulan", HeadlessHost.Invoke(() => ((HtmlWebViewSource)Find<WebView>().Source).Html));
        }

        [Fact]
        public async Task ContactShowsThePeruTemplate()
        {
            await LogIn("10000003", "Clave789");
            await Flyout("Contáctanos");
            Assert.IsType<ContactPage>(Page);
            Assert.Single(All<Templates.Contact.Peru>());
        }

        [Fact]
        public async Task NewsOpenedWhileTheServerIsDownShowsNoneFound()
        {
            await LogIn("10000002", "Clave456");
            // The server stops after login, so loading news fails; the page must show its
            // none-found state with IsBusy cleared.
            Server.Dispose();
            await HeadlessHost.Run(async () =>
                ((IShellItemController)Shell.tabBar).ProposeSection(Shell.tabBar.Items.First(s => s.CurrentItem.Route == "NewsPage")));
            var vm = (NewsViewModel)Assert.IsType<NewsPage>(Page).BindingContext;
            Assert.Empty(HeadlessHost.Unhandled);
            Assert.True(vm.NoNewsFound);
            Assert.False(vm.IsBusy);
        }

        [Fact]
        public async Task BannersOpenEmptyWhenNoneAreStored()
        {
            await LogIn("10000002", "Clave456");
            // Navigates to BannersPage by its route; with no banners stored, the list exists but
            // is empty.
            await HeadlessHost.Run(() => Shell.GoToAsync(nameof(BannersPage)));
            Assert.Empty(((BannersViewModel)Assert.IsType<BannersPage>(Page).BindingContext).BannerList);
        }
    }
}
