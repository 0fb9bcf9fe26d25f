/*
 * Exercises the local loyalty server's rules directly through WSClient's request classes, with no
 * app UI in between. Each test instance starts its own LoyaltyServerProcess in a field initializer
 * and stops it in Dispose, so every test begins from fresh data. The constructor initialises
 * WSClient's Settings before any request is built. The helpers follow the customer-area order:
 * SynchroRQ yields a session, LoginRQ binds a customer to it, and later requests such as
 * GetCustomerRQ reuse that session string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model;
using Xunit;

namespace TalbeNex.Tests
{
    /// <summary>
    /// The server stand-in's rules, through WSClient's own requests.
    /// </summary>
    public class LoyaltyServerTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so each test gets its own server;
        /// balances changed by one test never reach another.
        /// </summary>
        readonly LoyaltyServerProcess server = new LoyaltyServerProcess();

        /// <summary>
        /// Settings.Init must run first, because requests read their namespaces from
        /// Settings.Shared.
        /// </summary>
        public LoyaltyServerTests() => Settings.Init(false);

        public void Dispose() => server.Dispose();

        /// <summary>
        /// Returns the synchronised session once login succeeded, or null when it is refused, so a
        /// wrong password is asserted by checking for null; the birthdate serves as the password.
        /// </summary>
        static async Task<string> LogIn(string userName, string birthdate)
        {
            string session = (await new SynchroRQ().Send()).Session;
            var login = await new LoginRQ { Session = session, Username = userName, Password = birthdate }.Send();
            return login.Success ? session : null;
        }

        /// <summary>
        /// Reads BalancePoints from GetCustomerRQ's reply for the customer bound to this session.
        /// </summary>
        static async Task<double> Points(string session) => (await new GetCustomerRQ { Session = session }.Send()).Customer.BalancePoints;

        /// <summary>
        /// The prize code is derived from the id: id 102 gives code P-102, with a quantity of 1
        /// unless one is given.
        /// </summary>
        static ExchangeablePrize Line(long id, int quantity = 1) => new ExchangeablePrize { PrizeId = id, PrizeCode = "P-" + id, Quantity = quantity };

        [Fact]
        public async Task SessionIsBoundByLoginAndUnknownSessionGets998()
        {
            // This session is synchronised but has no login, so a customer read on it must be
            // refused with 998.
            string unbound = (await new SynchroRQ().Send()).Session;
            Assert.Equal(998, (await new GetCustomerRQ { Session = unbound }.Send()).AnswerCode);
            // A wrong birthdate gives a null session; the correct one yields the seeded balance of
            // 12500.
            Assert.Null(await LogIn("mrojas", "13/04/1985"));
            Assert.Equal(12500, await Points(await LogIn("mrojas", "12/04/1985")));
        }

        [Fact]
        public async Task UnknownCardIs50AndNotTakenForSuccess()
        {
            // Terminal requests use their own session from SynchroAndLoginRQ, separate from the
            // customer-area one.
            string terminal = (await new WSClient.Terminal.Request.SynchroAndLoginRQ().Send()).SessionID;
            Assert.True((await new WSClient.Terminal.Request.GetInfoRQ { SessionID = terminal, Card = "710000002" }.Send()).Success);
            var unknown = await new WSClient.Terminal.Request.GetInfoRQ { SessionID = terminal, Card = "799999999" }.Send();
            // The reply for an unknown card parses, but it must not count as success: Success is
            // false and AnswerCode is 50.
            Assert.False(unknown.Success);
            Assert.Equal(50, unknown.AnswerCode);
        }

        [Fact]
        public async Task ExchangeChargesItsOwnPriceAndRefusesNoPointsOrStock()
        {
            string maria = await LogIn("mrojas", "12/04/1985"), juan = await LogIn("jperez", "03/11/1990");
            // These two refusals, with codes 67 and 124, cover the no-points and no-stock cases
            // named by the test; the balance check after them shows that a refused exchange
            // charges nothing.
            Assert.Equal(67, (await new ExchangePrizesRQ { Session = juan, ExchangeablePrizes = { Line(107) } }.Send()).AnswerCode);
            Assert.Equal(124, (await new ExchangePrizesRQ { Session = maria, ExchangeablePrizes = { Line(106) } }.Send()).AnswerCode);
            Assert.Equal(800, await Points(juan));

            var line = Line(102);
            // PointUse is set to 1, but the charge comes from the prize's own price of 2400, so
            // the balance goes from 12500 to 10100.
            line.PointUse = 1;
            var exchange = await new ExchangePrizesRQ { Session = maria, ExchangeablePrizes = { line } }.Send();
            Assert.True(exchange.Success, exchange.Message);
            Assert.Equal(12500 - 2400, await Points(maria));
            // The code returned by the exchange must appear among the customer's exchange codes on
            // the first page of 20.
            var codes = await new GetExchangeCodesRQ { Session = maria, Pagination = new Pagination { InitLimit = 0, RowCount = 20 } }.Send();
            Assert.Contains(codes.ExchangeCodeList, c => c.Code == exchange.ExchangeCode.Code);
        }

        [Fact]
        public async Task WishListKeepsWhatIsSentLessStatusZero()
        {
            string maria = await LogIn("mrojas", "12/04/1985");
            // Prize 103 is sent with Status 0, so of the two prizes sent, the server keeps only
            // 101.
            var prizes = new List<Prize> { new Prize { Id = 101, Code = "P-101", CatalogId = 10, Status = 1 }, new Prize { Id = 103, Code = "P-103", CatalogId = 10, Status = 0 } };
            Assert.True((await new WishlistRQ { Session = maria, prizes = prizes }.Send()).Success);
            Assert.Equal(new long[] { 101 }, (await new GetWishlistRQ { Session = maria }.Send()).PrizeList.Select(p => p.Id));
        }

        [Fact]
        public async Task MovementsComeAPageAtATime()
        {
            string maria = await LogIn("mrojas", "12/04/1985");
            // Two adjacent pages: rows 0 to 19, then rows from 20 on.
            var first = await new GetMovementsRQ { Session = maria, Pagination = new Pagination { InitLimit = 0, RowCount = 20 } }.Send();
            var second = await new GetMovementsRQ { Session = maria, Pagination = new Pagination { InitLimit = 20, RowCount = 20 } }.Send();
            Assert.Equal(20, first.Movements.Count);
            // The second page must hold exactly the remainder, RecordsTotal minus 20, and no
            // movement id may appear on both pages.
            Assert.Equal(first.Pagination.RecordsTotal - 20, second.Movements.Count);
            Assert.Empty(first.Movements.Select(m => m.Id).Intersect(second.Movements.Select(m => m.Id)));
        }
    }
}
