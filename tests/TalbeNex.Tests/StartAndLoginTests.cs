using System.Linq;
using System.Threading.Tasks;
using Headless;
using TalbeNex.Views;
using Xunit;

namespace TalbeNex.Tests
{
    public class StartAndLoginTests : AppDriver
    {
        [Fact]
        public void StartShowsLoginPage()
        {
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public async Task LogInOpensTheCatalogueWithTheCustomersName()
        {
            await LogIn("10000001", "Clave123");
            var shell = Assert.IsType<AppShell>(HeadlessHost.App.MainPage);
            Assert.StartsWith("//PrizesCatalogPage", HeadlessHost.Invoke(() => shell.CurrentState.Location.ToString()));
            Assert.Contains("María", Models.Session.CustomerProfile.Instance.Name);
        }
    }
}
