using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using WSClient;
using WSClient.Common;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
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

        #region CustomerArea requests: numbers, booleans and the elements replies are read from

        static Settings Shared()
        {
            if (Settings.Shared == null)
                Settings.Init(false);
            return Settings.Shared;
        }

        static object Call(object request, string method, params object[] args)
        {
            Shared();
            return request.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(request, args);
        }

        static string Body(object request) => (string)Call(request, "Body");

        static T Read<T>(object request, string operation, string inner) => (T)Call(request, "HandleResonde",
            $"<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body><{operation}Response xmlns='{Shared().CUSTOMER_AREA_NS}'><answerCode>0</answerCode>{inner}</{operation}Response></s:Body></s:Envelope>");

        static string Leaves(string names, string value) => string.Concat(names.Split(' ').Select(n => $"<{n}>{value}</{n}>"));

        static readonly string Page = "<pagination>" + Leaves("InitLimit rowCount recordsTotal actualPage totalPages", "1") + "</pagination>";

        [Theory]
        [InlineData("es-ES")]
        [InlineData("da-DK")]
        public void SentNumbersUseAPointAndNoGroupSeparatorsUnderACommaCulture(string name)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                Assert.Contains("<fid:points>1.5</fid:points>", Body(new ExchangeExternalTransferRQ { Points = 1.5 }));
                string modify = Body(new ModifyCustomerRQ { Customer = new Customer { Privacy = new CustomerLoginPrivacy(), GeoLat = 40.5, GeoLong = -3.25 } });
                Assert.Contains("<fid:geo_lat>40.5</fid:geo_lat>", modify);
                Assert.Contains("<fid:geo_long>-3.25</fid:geo_long>", modify);
                var products = new List<SaleProduct> { new SaleProduct { Code = "A", Price = 1500.25, Amount = 1000.5 } };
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
            string body = Body(new NewCardByCardRQ { Customer_PersonalInfo = info });
            Assert.Contains("<fid:active>true</fid:active>", body);
            Assert.Contains("<fid:active>false</fid:active>", body);
        }

        [Fact]
        public void SaleWithNoProductListIsStillBuilt()
        {
            Assert.Contains("<fid:notes>", Body(new SaleByCardRQ { Card = "7100" }));
            Assert.Contains("<fid:notes>", Body(new OfflineSaleByCardRQ { Card = "7100" }));
        }

        [Fact]
        public void RepliesFillEachFieldFromItsOwnElement()
        {
            string customer = "<customer>" + Leaves("status totalExchangedPrizes cardType rechargesCard usesCard customer_area_status totalMlmChildren registration_shop_id registration_net_id registration_shop_foreign_id registration_net_foreign_id", "1")
                + "<flags/><privacy/><customerInformationToExpired><pointToExpire>0</pointToExpire><periodoForeignid>p</periodoForeignid></customerInformationToExpired>"
                + "<balance_gift_credits>3</balance_gift_credits><balance_status_points>7</balance_status_points></customer>";
            string campaign = "<campaign>" + Leaves("amountLastMovements amountPrizes amountDayNewsPrizes", "1") + "<rights/><operativeFlagsDTO/></campaign>";
            Assert.Equal(7, Read<GetCustomerRP>(new GetCustomerRQ(), "GetCustomer", customer).Customer.Balance_status_points);
            Assert.Equal(7, Read<LoginRP>(new LoginRQ(), "Login", customer + campaign).Customer.Balance_status_points);
            Assert.Equal(7, Read<ModifyCustomerRP>(new ModifyCustomerRQ(), "ModifyCustomer", customer).Customer.Balance_status_points);

            string category = "<category>" + Leaves("id idFather order", "1") + Leaves("description imageFile", "c")
                + "<flags><enabled>true</enabled><outstandingPrizeCategory>false</outstandingPrizeCategory></flags></category>";
            string prize = Leaves("id points moneyValue stock maxToExchange foreignId idCatalog minimunPointsEP shippingCostLocal shippingCostForeign suggestedRetailPrice currencyId countSee countRedention", "1")
                + Leaves("name prizeCode currencySymbol", "p") + "<issueDate>2026-01-02</issueDate>" + category;
            var byCustomer = Read<GetPrizesByCustomerRP>(new GetPrizesByCustomerRQ(), "GetPrizesByCustomer", "<prizeList>" + prize + "</prizeList>" + Page);
            Assert.True(byCustomer.PrizeList[0].Category.Flags.Enabled);
            Assert.False(byCustomer.PrizeList[0].Category.Flags.OutstandingPrizeCategory);
            Assert.False(Read<GetPrizesRP>(new GetPrizesRQ(), "GetPrizes", "<prizes>" + prize + "</prizes>" + Page).PrizeList[0].Category.Flags.OutstandingPrizeCategory);
            Assert.False(Read<GetPrizesCategoriesRP>(new GetPrizesCategoriesRQ(), "GetPrizesCategories", category.Replace("category>", "categoryList>")).CategoryList[0].Flags.OutstandingPrizeCategory);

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
            var referrals = Read<GetMLMInfoRP>(new GetMLMInfoRQ(), "GetMLMInfo", "<inferiorLevelCustomers><id>5</id><name>Ana</name></inferiorLevelCustomers>" + Page);
            Assert.Equal(5, referrals.InferiorLevelCustomers.Single().Id);
            Assert.Equal("Ana", referrals.InferiorLevelCustomers[0].Name);
        }

        #endregion
    }
}
