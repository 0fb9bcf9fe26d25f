/*
 * Unit-tests WSClient's building of requests and parsing of replies, with no server involved.
 * Request bodies and reply parsers are protected, so Call reaches Body and HandleResonde through
 * reflection, after making sure Settings.Shared exists. Fields, TerminalCustomer, Leaves and Read
 * assemble replies that contain every element a parser may read. The tests cover answer-code
 * parsing and its messages, the date and number helpers, pagination XML, escaping, lower-case
 * booleans, decimals sent and read under comma cultures, and whether each reply field is filled
 * from its own element. Culture and back-office namespaces are global, so each change is undone in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using WSClient;
using WSClient.Common;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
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
            // The answer code is found by its local name, so a prefixed namespace still yields 67;
            // a non-zero code makes Success false and brings the message mapped for that code.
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
            // Text that is not XML, a reply with no answerCode, and a code that is not numeric all
            // end as 5555 with the Sin respuesta message.
            var response = new Response(true);
            response.ParseAnswerCode(reply);
            Assert.Equal(5555, response.AnswerCode);
            Assert.Equal("Sin respuesta", response.Message);
        }

        [Fact]
        public void CodeWithNoMessageThrows()
        {
            // Setting AnswerCode looks the code up in MessageDictionary.Map, so a code with no
            // entry throws KeyNotFoundException.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => new Response(true) { AnswerCode = 123456 });
        }

        [Fact]
        public void DatesAndNumbersParse()
        {
            // ParseDate keeps only the calendar day of a timestamp with an offset, and turns an
            // empty string into DateTime.MinValue; Savelong reports text it cannot parse as
            // long.MinValue.
            Assert.Equal(new DateTime(2026, 3, 4), Utilities.ParseDate("2026-03-04T23:10:00-05:00"));
            Assert.Equal(DateTime.MinValue, Utilities.ParseDate(""));
            Assert.Equal("2026-03-04", Utilities.DateFormat(new DateTime(2026, 3, 4, 15, 0, 0)));
            Assert.Equal(long.MinValue, Utilities.Savelong("12a"));
            Assert.Equal(1234.5, Utilities.ConvertDouble("1234.5"));
        }

        [Fact]
        public void PaginationWritesOnlyItsSetFieldsInOrder()
        {
            // Only set fields are written, in this order: start offset, row count, then each
            // order's column and direction. Whitespace is stripped before comparing.
            var pagination = new Pagination { InitLimit = 10, RowCount = 5 };
            pagination.Orders.Add(new Order { ColumnName = "points", Criterial = true });
            string xml = System.Text.RegularExpressions.Regex.Replace(pagination.toXMLString(), @"\s+", "");
            Assert.Equal("<fid:pagination><fid:InitLimit>10</fid:InitLimit><fid:rowCount>5</fid:rowCount><fid:orders><fid:columnName>points</fid:columnName><fid:criterial>true</fid:criterial></fid:orders></fid:pagination>", xml);
        }

        #region Terminal and back-office requests: escaping, booleans, culture and element reads

        /// <summary>
        /// Settings.Init runs only while Settings.Shared is null; later calls reuse the instance.
        /// </summary>
        static Settings InitSettings()
        {
            if (Settings.Shared == null)
                Settings.Init(false);
            return Settings.Shared;
        }

        /// <summary>Body() or HandleResonde(reply) of a request, both protected.</summary>
        static object Call(object request, string method, params object[] args)
        {
            InitSettings();
            // The protected instance method is found by name; Invoke wraps any exception the
            // method throws in a TargetInvocationException.
            return request.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(request, args);
        }

        /// <summary>An element with one child per word of <paramref name="fields"/> ("name" holds 1, "name=text" holds text).</summary>
        static XElement Fields(XName name, XNamespace ns, string fields, params object[] more) =>
            new XElement(name, fields.Split(' ').Select(f => new XElement(ns + f.Split('=')[0], f.Contains('=') ? f.Split('=')[1] : "1")), more);

        static XElement TerminalCustomer(string name)
        {
            // Customer fields use the second terminal namespace, while TerminalReply's wrapper
            // uses the first.
            XNamespace ns = Settings.Shared.TERMINAL_AREA_NS2;
            // Every field a terminal customer parser may read is present, most of them set to 1.
            // balance_points, pointsToExpire and expiredPoints carry distinct values, so a
            // property filled from the wrong element would show, and birthdate= yields an empty
            // element.
            return Fields(ns + name, ns, "id campaignId card status garrotorCode fidelyCode parentCustomerId mlmCustomerId zoneId zoneForeignId customer_area_status totalExchangedPrizes totalManualDischargedPoints totalDischargedPointsInSale totalDischargedPointsInExchanged totalDischargedPointsInTransfer issuedDate totalMoneyInSale paidMoneyInSale registration_shop_id registration_net_id registration_shop_foreign_id registration_net_foreign_id",
                Fields(ns + "balanceData", ns, "category status cardType pointsCharged pointsUsed creditsCharged creditsUsed creditsGiftCharged creditsGiftUsed rechargesCard usesCard balance_points=1234.5 balance_credits balance_gift_credits total_money_in_sale paid_money_in_sale pointsChargedCount pointsUsedCount creditsUsedCount creditsGiftUsedCount pointsToExpire=300 expiredPoints=20 pointsToMoney"),
                Fields(ns + "personalInfo", ns, "identityCard name surname gender birthdate= notes userName mailContactData mobileContactData telephoneContactData faxContactData address addressNumber addressPrefix zip country geoLevel1 geoLevel2 geoLevel3 geoLevel4 geoLevel5 facebookId twitterId instagramId youtubeId",
                    Fields(ns + "privacy", ns, "flags usedForPromotions usedForStatistics usedByOthers canGetCurrentLocation canComunicaVerification")),
                Fields(ns + "customerAreaFlags", ns, "flags useWeb useiOS useAndroid useJME useBB"));
        }

        static string TerminalReply(string response, params object[] content)
        {
            XNamespace ns = Settings.Shared.TERMINAL_AREA_NS;
            // Wraps the content in a response element with answerCode 0, all in the first terminal
            // namespace.
            return new XElement(ns + response, new XElement(ns + "answerCode", 0), content).ToString();
        }

        /// <summary>Runs <paramref name="check"/> with back-office namespaces set (they are empty until configured).</summary>
        static void WithBackOffice(Action<XNamespace, XNamespace> check)
        {
            // The back-office namespaces are shared settings; they are set for the check and
            // restored in finally, even when an assertion fails.
            InitSettings();
            string ns = Settings.Shared.BACK_OFFICE_NS, ns2 = Settings.Shared.BACK_OFFICE_NS2;
            Settings.Shared.BACK_OFFICE_NS = "urn:bo";
            Settings.Shared.BACK_OFFICE_NS2 = "urn:bo2";
            try { check("urn:bo", "urn:bo2"); }
            finally { Settings.Shared.BACK_OFFICE_NS = ns; Settings.Shared.BACK_OFFICE_NS2 = ns2; }
        }

        /// <summary>
        /// Address, coordinates and contact name get distinct values here, so swapped fields would
        /// be noticed.
        /// </summary>
        static string ShopsByDealerReply(XNamespace ns, XNamespace ns2) => new XElement(ns + "GetShopsByDealerResponse", new XElement(ns + "answerCode", 0),
            Fields(ns + "shops", ns2, "id foreignId name description companyName country geoLevel1 geoLevel2 geoLevel3 geoLevel4 geoLevel5 address=Sol geoLat=19.5 geoLong=-99.25 contactName=Ana localCurrency addressNumber zip taxNumber telephone contactTelephone shopType shopCategory1 shopCategory2"),
            Fields(ns2 + "pagination", ns2, "initLimit rowCount recordsTotal actualPage totalPages")).ToString();

        [Fact]
        public void GetInfoEscapesCardAndSession()
        {
            InitSettings();
            // Card and session both carry XML special characters; parsing the body back must
            // return them unchanged, which holds only if they were escaped.
            var body = XDocument.Parse((string)Call(new GetInfoRQ { SessionID = "s&1", Card = "71<0>&'\"" }, "Body"));
            Assert.Equal("71<0>&'\"", body.Descendants().Single(e => e.Name.LocalName == "card").Value);
            Assert.Equal("s&1", body.Descendants().Single(e => e.Name.LocalName == "sessionID").Value);
        }

        [Fact]
        public void BackOfficeBooleansAreSentLowerCase()
        {
            WithBackOffice((ns, ns2) =>
            {
                // Booleans must go out as lower-case true and false, not as the True and False
                // that bool.ToString gives.
                string shops = (string)Call(new WSClient.BackOffice.Request.GetShopsRQ { Enabled = true, Visible = false }, "Body");
                Assert.Contains("<fid:enabled>true</fid:enabled>", shops);
                Assert.Contains("<fid:visible>false</fid:visible>", shops);
                var info = new CustomerPersonalInfo { Privacy = new PersonalInfoPrivacy() };
                info.InterestArea.Add(new PersonalInfoInterestArea { Id = 7, Active = true });
                // Interest areas inside the personal info are written with the fid1 prefix.
                string modify = (string)Call(new WSClient.BackOffice.Request.ModifyCustomerRQ { Customer = new CustomerTerminal { PersonalInfo = info } }, "Body");
                Assert.Contains("<fid1:active>true</fid1:active>", modify);
            });
        }

        [Fact]
        public void RepliesReadDecimalsWithAPointUnderACommaCulture()
        {
            InitSettings();
            var culture = CultureInfo.CurrentCulture;
            // es-ES writes decimals with a comma, yet every parser must still read 1234.5 and the
            // coordinates, which are written with a point.
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            try
            {
                var info = (GetInfoRP)Call(new GetInfoRQ(), "HandleResonde", TerminalReply("GetInfoResponse", TerminalCustomer("customer")));
                Assert.Equal(1234.5, info.Customer.BalanceData.Balance_points);
                // Card search replies also carry pagination, built in the second terminal
                // namespace.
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
            // 300 and 20 come from pointsToExpire and expiredPoints, unlike the neighbouring
            // fields set to 1, so each property is shown to read its own element.
            Assert.Equal((300.0, 20.0), (balance.PointsToExpire, balance.ExpiredPoints));
            WithBackOffice((ns, ns2) =>
            {
                var shop = ((WSClient.BackOffice.Response.GetShopsByDealerRP)Call(new WSClient.BackOffice.Request.GetShopsByDealerRQ(), "HandleResonde", ShopsByDealerReply(ns, ns2))).Shops.Single();
                Assert.Equal(("Ana", "Sol"), (shop.ContactName, shop.Address));
                // A back-office login reply whose operator has a distinct username, name and
                // surname.
                string login = new XElement(ns + "LoginResponse", new XElement(ns + "answerCode", 0),
                    Fields(ns2 + "operator", ns2, "id username=aruiz name=Ana surname=Ruiz language")).ToString();
                var op = ((WSClient.BackOffice.Response.LoginRP)Call(new WSClient.BackOffice.Request.LoginRQ(), "HandleResonde", login)).Operator;
                Assert.Equal(("aruiz", "Ana", "Ruiz"), (op.Username, op.Name, op.Surname));
            });
        }

        #endregion

        #region CustomerArea requests: numbers, booleans and the elements replies are read from

        /// <summary>
        /// CustomerArea request bodies go through the same reflective Call.
        /// </summary>
        static string Body(object request) => (string)Call(request, "Body");

        /// <summary>
        /// Wraps the inner elements in a SOAP envelope whose operation response, in the
        /// customer-area namespace, carries answerCode 0; InitSettings runs here to supply that
        /// namespace.
        /// </summary>
        static T Read<T>(object request, string operation, string inner) => (T)Call(request, "HandleResonde",
            $"<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body><{operation}Response xmlns='{InitSettings().CUSTOMER_AREA_NS}'><answerCode>0</answerCode>{inner}</{operation}Response></s:Body></s:Envelope>");

        /// <summary>
        /// For example, Leaves("id order", "1") gives
        /// &lt;id&gt;1&lt;/id&gt;&lt;order&gt;1&lt;/order&gt;.
        /// </summary>
        static string Leaves(string names, string value) => string.Concat(names.Split(' ').Select(n => $"<{n}>{value}</{n}>"));

        /// <summary>
        /// Pagination with every field set to 1, appended to list replies that expect it.
        /// </summary>
        static readonly string Page = "<pagination>" + Leaves("InitLimit rowCount recordsTotal actualPage totalPages", "1") + "</pagination>";

        [Theory]
        [InlineData("es-ES")]
        [InlineData("da-DK")]
        public void SentNumbersUseAPointAndNoGroupSeparatorsUnderACommaCulture(string name)
        {
            var culture = CultureInfo.CurrentCulture;
            // es-ES and da-DK both use a comma as decimal separator and a period between groups,
            // so any formatting that depends on culture would show in the body.
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                // Points go out as 1.5, with a point.
                Assert.Contains("<fid:points>1.5</fid:points>", Body(new ExchangeExternalTransferRQ { Points = 1.5 }));
                string modify = Body(new ModifyCustomerRQ { Customer = new Customer { Privacy = new CustomerLoginPrivacy(), GeoLat = 40.5, GeoLong = -3.25 } });
                Assert.Contains("<fid:geo_lat>40.5</fid:geo_lat>", modify);
                Assert.Contains("<fid:geo_long>-3.25</fid:geo_long>", modify);
                var products = new List<SaleProduct> { new SaleProduct { Code = "A", Price = 1500.25, Amount = 1000.5 } };
                // Money totals and prices are written with three decimals, so 1234.5 becomes
                // 1234.500, while credits keep their short form. The offline amount stays 1000.5
                // but the online sale writes 1000.500, and local time goes out as an ISO timestamp
                // without an offset.
                string offline = Body(new OfflineSaleByCardRQ { TotalMoney = 1234.5, DischargedCredits = 2.5, ProductList = products, LocalTime = new DateTime(2026, 1, 2, 3, 4, 5) });
                Assert.Contains("<fid:totalMoney>1234.500</fid:totalMoney>", offline);
                Assert.Contains("<fid:dischargedCredits>2.5</fid:dischargedCredits>", offline);
                Assert.Contains("<fid:price>1500.250</fid:price>", offline);
                Assert.Contains("<fid:amount>1000.5</fid:amount>", offline);
                Assert.Contains("<fid:localTime>2026-01-02T03:04:05</fid:localTime>", offline);
                string sale = Body(new SaleByCardRQ { TotalMoney = 1234.5, DischargedCredits = 2.5, ProductList = products });
                Assert.Contains("<fid:totalMoney>1234.500</fid:totalMoney>", sale);
                Assert.Contains("<fid:dischargedCredits>2.5</fid:dischargedCredits>", sale);
                Assert.Contains("<fid:price>1500.250</fid:price>", sale);
                Assert.Contains("<fid:amount>1000.500</fid:amount>", sale);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SentBooleansAreLowerCase()
        {
            Assert.Contains("<fid:useBalanceCustomer>true</fid:useBalanceCustomer>", Body(new GetPrizesByCustomerRQ { UseBalanceCustomer = true }));
            var info = new CustomerPersonalInfo();
            info.InterestArea.Add(new PersonalInfoInterestArea { Id = 1, Active = true });
            info.InterestArea.Add(new PersonalInfoInterestArea { Id = 2, Active = false });
            // Each interest area writes its own active flag, true for the first and false for the
            // second.
            string body = Body(new NewCardByCardRQ { Customer_PersonalInfo = info });
            Assert.Contains("<fid:active>true</fid:active>", body);
            Assert.Contains("<fid:active>false</fid:active>", body);
        }

        [Fact]
        public void SaleWithNoProductListIsStillBuilt()
        {
            // With ProductList left unset, each body is still built out to its notes element.
            Assert.Contains("<fid:notes>", Body(new SaleByCardRQ { Card = "7100" }));
            Assert.Contains("<fid:notes>", Body(new OfflineSaleByCardRQ { Card = "7100" }));
        }

        [Fact]
        public void CustomerAreaRepliesFillEachFieldFromItsOwnElement()
        {
            // Numeric customer fields are set to 1, and balance_status_points to 7, so the
            // assertions show it is read from its own element.
            string customer = "<customer>" + Leaves("status totalExchangedPrizes cardType rechargesCard usesCard customer_area_status totalMlmChildren registration_shop_id registration_net_id registration_shop_foreign_id registration_net_foreign_id", "1")
                + "<flags/><privacy/><customerInformationToExpired><pointToExpire>0</pointToExpire><periodoForeignid>p</periodoForeignid></customerInformationToExpired>"
                + "<balance_gift_credits>3</balance_gift_credits><balance_status_points>7</balance_status_points></customer>";
            // Login replies carry a campaign, with its rights and flags, alongside the customer.
            string campaign = "<campaign>" + Leaves("amountLastMovements amountPrizes amountDayNewsPrizes", "1") + "<rights/><operativeFlagsDTO/></campaign>";
            Assert.Equal(7, Read<GetCustomerRP>(new GetCustomerRQ(), "GetCustomer", customer).Customer.Balance_status_points);
            Assert.Equal(7, Read<LoginRP>(new LoginRQ(), "Login", customer + campaign).Customer.Balance_status_points);
            Assert.Equal(7, Read<ModifyCustomerRP>(new ModifyCustomerRQ(), "ModifyCustomer", customer).Customer.Balance_status_points);

            // The category flags are set to opposite values, enabled true and outstanding false,
            // so reads that swapped them would fail.
            string category = "<category>" + Leaves("id idFather order", "1") + Leaves("description imageFile", "c")
                + "<flags><enabled>true</enabled><outstandingPrizeCategory>false</outstandingPrizeCategory></flags></category>";
            string prize = Leaves("id points moneyValue stock maxToExchange foreignId idCatalog minimunPointsEP shippingCostLocal shippingCostForeign suggestedRetailPrice currencyId countSee countRedention", "1")
                + Leaves("name prizeCode currencySymbol", "p") + "<issueDate>2026-01-02</issueDate>" + category;
            var byCustomer = Read<GetPrizesByCustomerRP>(new GetPrizesByCustomerRQ(), "GetPrizesByCustomer", "<prizeList>" + prize + "</prizeList>" + Page);
            Assert.True(byCustomer.PrizeList[0].Category.Flags.Enabled);
            Assert.False(byCustomer.PrizeList[0].Category.Flags.OutstandingPrizeCategory);
            Assert.False(Read<GetPrizesRP>(new GetPrizesRQ(), "GetPrizes", "<prizes>" + prize + "</prizes>" + Page).PrizeList[0].Category.Flags.OutstandingPrizeCategory);
            // The categories reply names its elements categoryList, so the category sample is
            // renamed before use.
            Assert.False(Read<GetPrizesCategoriesRP>(new GetPrizesCategoriesRQ(), "GetPrizesCategories", category.Replace("category>", "categoryList>")).CategoryList[0].Flags.OutstandingPrizeCategory);

            // Tracking data with a distinct shipping document number, read through both the
            // exchange-code reply and the exchanged-prizes reply.
            string item = "<prize>" + Leaves("id points moneyUsed quantity", "1") + "<exchangeDate>2026-01-02</exchangeDate><name>n</name>"
                + "<trackingSend><shippingDate>2026-01-03</shippingDate><shippingDocumentNbr>GD-77</shippingDocumentNbr><sendingCompany>c</sendingCompany><trackingNumber>t</trackingNumber></trackingSend></prize>";
            Assert.Equal("GD-77", Read<GetExchangeCodesRP>(new GetExchangeCodesRQ(), "GetExchangeCodes", "<exchangeCode><id>1</id><code>c</code>" + item + "</exchangeCode>" + Page)
                .ExchangeCodeList[0].PrizeList[0].TrackingSend.ShippingDocumentNbr);
            Assert.Equal("GD-77", Read<GetExchangePrizesRP>(new GetExchangePrizesRQ(), "GetExchangedPrizes", "<prizes><id>1</id><code>c</code>" + item + "</prizes>" + Page)
                .Prizes[0].PrizeList[0].TrackingSend.ShippingDocumentNbr);
        }

        [Fact]
        public void ReferralWithNoCampaignOrStatusIsStillRead()
        {
            // A referral with only an id and a name, and no campaign or status, must still be
            // read.
            var referrals = Read<GetMLMInfoRP>(new GetMLMInfoRQ(), "GetMLMInfo", "<inferiorLevelCustomers><id>5</id><name>Ana</name></inferiorLevelCustomers>" + Page);
            Assert.Equal(5, referrals.InferiorLevelCustomers.Single().Id);
            Assert.Equal("Ana", referrals.InferiorLevelCustomers[0].Name);
        }

        #endregion
    }
}
