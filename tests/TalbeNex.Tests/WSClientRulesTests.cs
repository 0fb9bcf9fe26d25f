using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using WSClient;
using WSClient.Common;
using WSClient.Model;
using WSClient.Terminal.Request;
using WSClient.Terminal.Response;
using Xunit;

namespace TalbeNex.Tests
{
    public class WSClientRulesTests
    {
        [Fact]
        public void AnswerCodeIsReadFromAnyNamespaceAndCarriesItsMessage()
        {
            var response = new Response(true);
            response.ParseAnswerCode("<e xmlns:ns='urn:x'><ns:GetInfoResponse><ns:answerCode>67</ns:answerCode></ns:GetInfoResponse></e>");
            Assert.False(response.Success);
            Assert.Equal(67, response.AnswerCode);
            Assert.Equal(MessageDictionary.Map[67], response.Message);
        }

        [Theory]
        [InlineData("not xml")]
        [InlineData("<e><other>1</other></e>")]
        [InlineData("<e><answerCode>abc</answerCode></e>")]
        public void UnreadableReplyGives5555(string reply)
        {
            var response = new Response(true);
            response.ParseAnswerCode(reply);
            Assert.Equal(5555, response.AnswerCode);
            Assert.Equal("Sin respuesta", response.Message);
        }

        [Fact]
        public void CodeWithNoMessageThrows()
        {
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => new Response(true) { AnswerCode = 123456 });
        }

        [Fact]
        public void DatesAndNumbersParse()
        {
            Assert.Equal(new DateTime(2026, 3, 4), Utilities.ParseDate("2026-03-04T23:10:00-05:00"));
            Assert.Equal(DateTime.MinValue, Utilities.ParseDate(""));
            Assert.Equal("2026-03-04", Utilities.DateFormat(new DateTime(2026, 3, 4, 15, 0, 0)));
            Assert.Equal(long.MinValue, Utilities.Savelong("12a"));
            Assert.Equal(1234.5, Utilities.ConvertDouble("1234.5"));
        }

        [Fact]
        public void PaginationWritesOnlyItsSetFieldsInOrder()
        {
            var pagination = new Pagination { InitLimit = 10, RowCount = 5 };
            pagination.Orders.Add(new Order { ColumnName = "points", Criterial = true });
            string xml = System.Text.RegularExpressions.Regex.Replace(pagination.toXMLString(), @"\s+", "");
            Assert.Equal("<fid:pagination><fid:InitLimit>10</fid:InitLimit><fid:rowCount>5</fid:rowCount><fid:orders><fid:columnName>points</fid:columnName><fid:criterial>true</fid:criterial></fid:orders></fid:pagination>", xml);
        }

        #region Terminal and back-office requests: escaping, booleans, culture and element reads

        static void InitSettings()
        {
            if (Settings.Shared == null)
                Settings.Init(false);
        }

        /// <summary>Body() or HandleResonde(reply) of a request, both protected.</summary>
        static object Call(object request, string method, params object[] args) =>
            request.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(request, args);

        /// <summary>An element with one child per word of <paramref name="fields"/> ("name" holds 1, "name=text" holds text).</summary>
        static XElement Fields(XName name, XNamespace ns, string fields, params object[] more) =>
            new XElement(name, fields.Split(' ').Select(f => new XElement(ns + f.Split('=')[0], f.Contains('=') ? f.Split('=')[1] : "1")), more);

        static XElement TerminalCustomer(string name)
        {
            XNamespace ns = Settings.Shared.TERMINAL_AREA_NS2;
            return Fields(ns + name, ns, "id campaignId card status garrotorCode fidelyCode parentCustomerId mlmCustomerId zoneId zoneForeignId customer_area_status totalExchangedPrizes totalManualDischargedPoints totalDischargedPointsInSale totalDischargedPointsInExchanged totalDischargedPointsInTransfer issuedDate totalMoneyInSale paidMoneyInSale registration_shop_id registration_net_id registration_shop_foreign_id registration_net_foreign_id",
                Fields(ns + "balanceData", ns, "category status cardType pointsCharged pointsUsed creditsCharged creditsUsed creditsGiftCharged creditsGiftUsed rechargesCard usesCard balance_points=1234.5 balance_credits balance_gift_credits total_money_in_sale paid_money_in_sale pointsChargedCount pointsUsedCount creditsUsedCount creditsGiftUsedCount pointsToExpire=300 expiredPoints=20 pointsToMoney"),
                Fields(ns + "personalInfo", ns, "identityCard name surname gender birthdate= notes userName mailContactData mobileContactData telephoneContactData faxContactData address addressNumber addressPrefix zip country geoLevel1 geoLevel2 geoLevel3 geoLevel4 geoLevel5 facebookId twitterId instagramId youtubeId",
                    Fields(ns + "privacy", ns, "flags usedForPromotions usedForStatistics usedByOthers canGetCurrentLocation canComunicaVerification")),
                Fields(ns + "customerAreaFlags", ns, "flags useWeb useiOS useAndroid useJME useBB"));
        }

        static string TerminalReply(string response, params object[] content)
        {
            XNamespace ns = Settings.Shared.TERMINAL_AREA_NS;
            return new XElement(ns + response, new XElement(ns + "answerCode", 0), content).ToString();
        }

        /// <summary>Runs <paramref name="check"/> with back-office namespaces set (they are empty until configured).</summary>
        static void WithBackOffice(Action<XNamespace, XNamespace> check)
        {
            InitSettings();
            string ns = Settings.Shared.BACK_OFFICE_NS, ns2 = Settings.Shared.BACK_OFFICE_NS2;
            Settings.Shared.BACK_OFFICE_NS = "urn:bo";
            Settings.Shared.BACK_OFFICE_NS2 = "urn:bo2";
            try { check("urn:bo", "urn:bo2"); }
            finally { Settings.Shared.BACK_OFFICE_NS = ns; Settings.Shared.BACK_OFFICE_NS2 = ns2; }
        }

        static string ShopsByDealerReply(XNamespace ns, XNamespace ns2) => new XElement(ns + "GetShopsByDealerResponse", new XElement(ns + "answerCode", 0),
            Fields(ns + "shops", ns2, "id foreignId name description companyName country geoLevel1 geoLevel2 geoLevel3 geoLevel4 geoLevel5 address=Sol geoLat=19.5 geoLong=-99.25 contactName=Ana localCurrency addressNumber zip taxNumber telephone contactTelephone shopType shopCategory1 shopCategory2"),
            Fields(ns2 + "pagination", ns2, "initLimit rowCount recordsTotal actualPage totalPages")).ToString();

        [Fact]
        public void GetInfoEscapesCardAndSession()
        {
            InitSettings();
            var body = XDocument.Parse((string)Call(new GetInfoRQ { SessionID = "s&1", Card = "71<0>&'\"" }, "Body"));
            Assert.Equal("71<0>&'\"", body.Descendants().Single(e => e.Name.LocalName == "card").Value);
            Assert.Equal("s&1", body.Descendants().Single(e => e.Name.LocalName == "sessionID").Value);
        }

        [Fact]
        public void BackOfficeBooleansAreSentLowerCase()
        {
            WithBackOffice((ns, ns2) =>
            {
                string shops = (string)Call(new WSClient.BackOffice.Request.GetShopsRQ { Enabled = true, Visible = false }, "Body");
                Assert.Contains("<fid:enabled>true</fid:enabled>", shops);
                Assert.Contains("<fid:visible>false</fid:visible>", shops);
                var info = new CustomerPersonalInfo { Privacy = new PersonalInfoPrivacy() };
                info.InterestArea.Add(new PersonalInfoInterestArea { Id = 7, Active = true });
                string modify = (string)Call(new WSClient.BackOffice.Request.ModifyCustomerRQ { Customer = new CustomerTerminal { PersonalInfo = info } }, "Body");
                Assert.Contains("<fid1:active>true</fid1:active>", modify);
            });
        }

        [Fact]
        public void RepliesReadDecimalsWithAPointUnderACommaCulture()
        {
            InitSettings();
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            try
            {
                var info = (GetInfoRP)Call(new GetInfoRQ(), "HandleResonde", TerminalReply("GetInfoResponse", TerminalCustomer("customer")));
                Assert.Equal(1234.5, info.Customer.BalanceData.Balance_points);
                var byCard = (SearchCustomerByCardRP)Call(new SearchCustomerByCardRQ(), "HandleResonde", TerminalReply("SearchCustomerByCardResponse", TerminalCustomer("customerList"),
                    Fields(XName.Get("pagination", Settings.Shared.TERMINAL_AREA_NS2), Settings.Shared.TERMINAL_AREA_NS2, "initLimit rowCount recordsTotal actualPage totalPages")));
                Assert.Equal(1234.5, byCard.CustomerList.Single().BalanceData.Balance_points);
                var byIdentity = (SearchCustomerByIdentityCardRP)Call(new SearchCustomerByIdentityCardRQ(), "HandleResonde", TerminalReply("SearchCustomerByIdentityCardResponse", TerminalCustomer("customerList")));
                Assert.Equal(1234.5, byIdentity.CustomerList.Single().BalanceData.Balance_points);
                var byData = (SearchCustomerByPersonalDataRP)Call(new SearchCustomerByPersonalDataRQ(), "HandleResonde", TerminalReply("SearchCustomerByPersonalDataResponse", TerminalCustomer("customerList")));
                Assert.Equal(1234.5, byData.CustomerList.Single().BalanceData.Balance_points);
                WithBackOffice((ns, ns2) =>
                {
                    var shop = ((WSClient.BackOffice.Response.GetShopsByDealerRP)Call(new WSClient.BackOffice.Request.GetShopsByDealerRQ(), "HandleResonde", ShopsByDealerReply(ns, ns2))).Shops.Single();
                    Assert.Equal((19.5, -99.25), (shop.GeoLat, shop.GeoLong));
                });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RepliesFillEachFieldFromItsOwnElement()
        {
            InitSettings();
            var balance = ((GetInfoRP)Call(new GetInfoRQ(), "HandleResonde", TerminalReply("GetInfoResponse", TerminalCustomer("customer")))).Customer.BalanceData;
            Assert.Equal((300.0, 20.0), (balance.PointsToExpire, balance.ExpiredPoints));
            WithBackOffice((ns, ns2) =>
            {
                var shop = ((WSClient.BackOffice.Response.GetShopsByDealerRP)Call(new WSClient.BackOffice.Request.GetShopsByDealerRQ(), "HandleResonde", ShopsByDealerReply(ns, ns2))).Shops.Single();
                Assert.Equal(("Ana", "Sol"), (shop.ContactName, shop.Address));
                string login = new XElement(ns + "LoginResponse", new XElement(ns + "answerCode", 0),
                    Fields(ns2 + "operator", ns2, "id username=aruiz name=Ana surname=Ruiz language")).ToString();
                var op = ((WSClient.BackOffice.Response.LoginRP)Call(new WSClient.BackOffice.Request.LoginRQ(), "HandleResonde", login)).Operator;
                Assert.Equal(("aruiz", "Ana", "Ruiz"), (op.Username, op.Name, op.Surname));
            });
        }

        #endregion
    }
}
