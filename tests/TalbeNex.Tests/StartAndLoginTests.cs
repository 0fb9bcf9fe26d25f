/*
 * Checks start-up, login and logout in the headless app, with the server's data deciding what each
 * customer sees. Tests type into the login entries, tap buttons, and read Page and Location. Bad
 * credentials or a stopped server must end on ErrorPage and lead back to a usable login page.
 * Remembered numbers are checked across HeadlessHost.Start restarts, session expiry by shortening
 * SessionManager's length, and the shared CustomerProfile, NotificationsHolder and WishHolder by
 * logging out and in as another customer. UpdatePromptTests starts the server with newer store
 * versions, so the update prompt shows before login.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Headless;
using CheckBox = Plugin.InputKit.Shared.Controls.CheckBox;
using TalbeNex.Configuration;
using TalbeNex.CustomControl;
using TalbeNex.Models;
using TalbeNex.Models.Session;
using TalbeNex.Utility;
using TalbeNex.ViewModels;
using TalbeNex.Views;
using WSClient.CustomerArea.Request;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TalbeNex.Tests
{
    public class StartAndLoginTests : AppDriver
    {
        /// <summary>
        /// The stand-in's store versions equal the app's: no update prompt over the login page.
        /// </summary>
        [Fact]
        public void StartShowsLoginPage()
        {
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public async Task LogInOpensTheCatalogueWithTheCustomersName()
        {
            // A wrong password and an unknown number must each end on ErrorPage, which is closed
            // with Cerrar before the next try.
            foreach (var (number, password) in new[] { ("10000001", "Clave999"), ("19999999", "Clave123") })
            {
                await LogIn(number, password);
                Assert.IsType<ErrorPage>(Page);
                await TapButton("Cerrar");
            }
            await LogIn("10000001", "Clave123");
            Assert.StartsWith("//PrizesCatalogPage", Location);
            // After login, the flyout header shows the customer's first name.
            Assert.Equal("María", Text("María", (Element)Shell.FlyoutHeader).Text);
        }

        [Fact]
        public async Task ABlankFieldKeepsIngresarDisabled()
        {
            // Only the number is typed; with the password still blank, the tap does nothing and
            // Ingresar stays disabled.
            await Type(All<CustomEntry>()[0], "10000001");
            await TapButton("Ingresar");
            Assert.False(Find<OkayButton>(b => b.Text == "Ingresar").IsEnabled);
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public async Task RememberedNumberIsMaskedKeptAndForgotten()
        {
            await Type(All<CustomEntry>()[0], "10000002");
            // Ticking remember masks every digit but the last two, and the masked number survives
            // a restart of the app.
            await Tap(Find<CheckBox>());
            Assert.Equal("******02", All<CustomEntry>()[0].Text);
            HeadlessHost.Start();
            Assert.Equal("******02", All<CustomEntry>()[0].Text);
            // No number is passed here, yet the login reaches the second customer, whose number
            // was remembered.
            await LogIn(null, "Clave456");
            Assert.Equal("Juan", CustomerProfile.Instance.Name);
            await HeadlessHost.Run(async () => Shell.LogOutCommand.Execute(null));
            // Unticking after logout shows the full number again and forgets it, so the next start
            // shows an empty entry.
            await Tap(Find<CheckBox>());
            Assert.Equal("10000002", All<CustomEntry>()[0].Text);
            HeadlessHost.Start();
            Assert.True(string.IsNullOrEmpty(All<CustomEntry>()[0].Text));
        }

        [Fact]
        public async Task RememberingAnUnknownNumberUnticksTheBox()
        {
            await Type(All<CustomEntry>()[0], "19999999");
            await Tap(Find<CheckBox>());
            // A number the server does not know cannot be remembered: the box unticks and the
            // number stays as typed.
            Assert.False(Find<CheckBox>().IsChecked);
            Assert.Equal("19999999", All<CustomEntry>()[0].Text);
        }

        [Fact]
        public async Task JoinOpensTheJoinPage()
        {
            await TapText("Infórmate aquí");
            // The join link opens the configured URL in the browser, exactly once.
            Assert.Equal(new[] { Config.Shared.URL_JOIN }, Browser.Opened);
        }

        [Fact]
        public async Task LogInSendsThePushPlayerIdAndTheServerKeepsIt()
        {
            await LogIn("10000002", "Clave456");
            // Login must leave exactly one movement of kind 37.
            var pushMovements = new GetMovementsRQ { Session = LocalSave.Get("Session"), Kinds = { 37 } };
            Assert.Single((await pushMovements.Send()).Movements);
            // The same id again is no new subscription: the server holds the id the app was given.
            await new SendPlayerIdRQ { Session = LocalSave.Get("Session"), PlayerId = LocalSave.Get("PlayerID"), Status = 1 }.Send();
            Assert.Single((await pushMovements.Send()).Movements);
        }

        [Fact]
        public async Task LogOutFromTheFlyoutThenTheNextUserSeesOnlyTheirOwnData()
        {
            await LogIn("10000001", "Clave123");
            // María's affordable wished prizes come up first; she closes them to reach the flyout.
            var wishes = Assert.IsType<WishListModalPage>(Page);
            // The modal's own close button.
            await Tap(Find<ImageButton>(root: wishes));
            await Flyout("Cerrar sesión");
            Assert.IsType<LoginPage>(Page);
            // Logout empties the profile and the notifications, and the next customer sees only
            // their own balance, their own two notifications and an empty wish list.
            Assert.Null(CustomerProfile.Instance.Name);
            Assert.Empty(NotificationsHolder.Shared.Notifications);
            await LogIn("10000002", "Clave456");
            Assert.Equal(("Juan", 800), (CustomerProfile.Instance.Name, CustomerProfile.Instance.Points));
            Assert.Equal(new long[] { 8101, 8102 }, NotificationsHolder.Shared.Notifications.Select(n => (long)n.Id).OrderBy(i => i));
            Assert.Empty(WishHolder.Shared.GetWishList());
        }

        [Fact]
        public async Task ExpiredSessionPageLogsOut()
        {
            // SessionLength is shared state; it is cut to 2 seconds and restored in finally, so
            // later tests keep the normal length.
            var length = SessionManager.Instance.SessionLength;
            SessionManager.Instance.SessionLength = TimeSpan.FromSeconds(2);
            try
            {
                await LogIn("10000003", "Clave789");
                Assert.IsNotType<ExpiredSessionPage>(Page);
                // A 3-second wait outlasts the 2-second session, and WhenIdle lets the expiry
                // navigation finish before the page is checked.
                await Task.Delay(3000);
                await HeadlessHost.WhenIdle();
                Assert.IsType<ExpiredSessionPage>(Page);
                await TapButton("Cerrar");
                Assert.IsType<LoginPage>(Page);
            }
            finally
            {
                SessionManager.Instance.SessionLength = length;
            }
        }

        [Fact]
        public async Task WithTheServerDownLogInShowsAnErrorAndTheLoginPageStaysUsable()
        {
            // With the server stopped before login, the failed request must be caught, shown as
            // ErrorPage, and leave Ingresar enabled.
            Server.Dispose();
            await LogIn("10000001", "Clave123");
            Assert.Empty(HeadlessHost.Unhandled);
            Assert.IsType<ErrorPage>(Page);
            await TapButton("Cerrar");
            Assert.IsType<LoginPage>(Page);
            Assert.True(Find<OkayButton>(b => b.Text == "Ingresar").IsEnabled);
        }

        [Fact]
        public async Task TermsOnThePrivacyNoticeOpenTheTermsOrNothingWhenThePolicyFailed()
        {
            await LogIn("10000003", "Clave789");
            await Flyout("Mi cuenta");
            var account = (MyAccountViewModel)Page.BindingContext;
            // The privacy page is opened through the account view model, and its terms button
            // opens the server's terms URL.
            await HeadlessHost.Run(async () => account.PrivacyCommand.Execute(null));
            Assert.IsType<PrivacyPage>(Page);
            await TapButton("Términos y Condiciones");
            Assert.Equal(new[] { Server.Url + "/alliances/terms" }, Browser.Opened);
            // Closes the privacy page before the server is stopped.
            await Tap(Find<ImageButton>());
            Server.Dispose();
            // With the server down, the privacy page still opens, but its terms button opens
            // nothing: Browser.Opened keeps only its one earlier entry.
            await HeadlessHost.Run(async () => account.PrivacyCommand.Execute(null));
            await TapButton("Términos y Condiciones");
            Assert.Empty(HeadlessHost.Unhandled);
            Assert.Single(Browser.Opened);
        }
    }

    public class UpdatePromptTests : AppDriver
    {
        /// <summary>
        /// The two fragments differ only in the version pair, 1.0.0 against 2.0.0; the test then
        /// expects the store version to be newer than the app's.
        /// </summary>
        public UpdatePromptTests() : base(LoyaltyServerProcess.DataWith("\"surname\": \"1.0.0;1.0.0\"", "\"surname\": \"2.0.0;2.0.0\""))
        {
        }

        [Fact]
        public async Task ANewerStoreVersionAsksToUpdateAndConfirmOpensTheStore()
        {
            // The prompt shows before login; confirming it opens the store link and leaves the
            // login page in place.
            Assert.IsType<ConfirmModalPage>(Page);
            Assert.NotNull(Text("Actualiza tu aplicación"));
            await TapButton("Actualizar");
            Assert.Equal(new[] { Config.Shared.PlayStoreURL }, Browser.Opened);
            Assert.IsType<LoginPage>(Page);
        }
    }
}
