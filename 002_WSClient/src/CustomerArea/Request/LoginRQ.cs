/*
 * Builds a SOAP login request from a username, password, device type, optional VersionFW string
 * and remember-me value, and turns the SOAP reply into a LoginRP holding an answer code, one
 * customer record and one campaign. Body() fills a fixed envelope template and escapes the text
 * fields. HandleResonde() parses the reply with LINQ to XML and maps each expected child element
 * by name, converting numbers, dates and "true" flags. Both methods read Shared.CUSTOMER_AREA_NS,
 * so the namespace written into the request is the same one looked up in the reply.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using WSClient.Model.Enum;
using static WSClient.Settings;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Request fields are plain settable properties with no validation. Body() reads them as they
    /// stand when it is called, so they must be set before the body is built.
    /// </summary>
    public class LoginRQ : CustomerAreaRQ<LoginRP>
    {
        /// <summary>
        /// Passed through SecurityElement.Escape, so characters such as &lt; and &amp; reach the
        /// server as entities. For example, "a&amp;b" is sent as "a&amp;amp;b".
        /// </summary>
        public String Username { get; set; }
        /// <summary>
        /// Escaped the same way as Username before it is placed in the password element.
        /// </summary>
        public String Password { get; set; }
        /// <summary>
        /// Written as the enum's integer value, not its name. A member with value 2 is sent as
        /// &lt;fid:deviceType&gt;2&lt;/fid:deviceType&gt;.
        /// </summary>
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// Optional: when null, Body() leaves the versionFW element out entirely. Any other value,
        /// including an empty string, produces an escaped versionFW element.
        /// </summary>
        public String VersionFW { get; set; }
        /// <summary>
        /// A string rather than a bool, so whatever text is set is escaped and sent unchanged, with
        /// no conversion to true or false.
        /// </summary>
        public string RememberMe { get; set; }

        /// <summary>
        /// Adds nothing beyond the base constructor. Until they are set, the string fields are null
        /// and DeviceType holds its zero value.
        /// </summary>
        public LoginRQ() : base()
        {
        }

        /// <summary>
        /// Returns the full SOAP envelope text for LoginRequest. The template fixes the element
        /// order: session, username, password, deviceType, the optional versionFW, then rememberMe.
        /// </summary>
        protected override String Body()
        {
            // The String.Format slots are: {0} the namespace bound to the fid prefix, {1} Session
            // as is, {2} and {3} the escaped credentials, {4} the device type's number, {5} either
            // a whole versionFW element or an empty string, and {6} the escaped RememberMe.
            // String.Format treats braces as placeholders, so any literal brace added to this
            // template must be doubled.
            return String.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                        <fid:LoginRequest>
                            <fid:session>{1}</fid:session>
                            <fid:username>{2}</fid:username>
                            <fid:password>{3}</fid:password>
                            <fid:deviceType>{4}</fid:deviceType>
                            {5}
                            <fid:rememberMe>{6}</fid:rememberMe>
                        </fid:LoginRequest>
                     </soapenv:Body>
                   </soapenv:Envelope>", Shared.CUSTOMER_AREA_NS, Session, SecurityElement.Escape(Username), SecurityElement.Escape(Password), (int)DeviceType, VersionFW != null ? "<fid:versionFW>" + SecurityElement.Escape(VersionFW) + "</fid:versionFW>" : "", SecurityElement.Escape(RememberMe));
        }

        /// <summary>
        /// Maps the reply onto a LoginRP, and the parsing is strict. XDocument.Parse throws on
        /// malformed XML. Each First() throws InvalidOperationException when the element it selects
        /// is absent. int.Parse and short.Parse throw when a required numeric element is missing or
        /// not a number. As a result, one absent field fails the whole result instead of leaving a
        /// default.
        /// </summary>
        protected override LoginRP HandleResonde(String responseString)
        {
            // The envelope and header are not inspected. The parsed document is only searched
            // below for the response element.
            XDocument doc = XDocument.Parse(responseString);
            // LINQ to XML accepts "{namespace}local" strings as expanded names, so ns +
            // "answerCode" names answerCode in the customer-area namespace. A child with the same
            // local name in another namespace, or in none, is not matched, so Element returns null
            // and ?.Value gives null.
            string ns = "{" + Shared.CUSTOMER_AREA_NS + "}";
            // The response, customer, campaign, flags and privacy elements are found by local name
            // only, while their fields are looked up with the namespace. A flag is true only for
            // the exact text "true"; "True", "1" or a missing element all give false.
            // Descendants() lists elements in document order, so when a flags element holds a
            // nested flags child, First() takes the outer one. Birthdate is tested for null first
            // and becomes a null DateTime? without calling ParseDate. customerInformationToExpired
            // reads .Value without ?., so it throws if pointToExpire or periodoForeignid is
            // missing.
            return doc.Descendants()
                       .Where(x => x.Name.LocalName == "LoginResponse")
                           .Select(x => new LoginRP
                           {
                               AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),

                               Customer = x.Elements().Where(x1 => x1.Name.LocalName == "customer").Select(x1 => new CustomerLogin
                               {
                                   Id = x1.Element(ns + "id")?.Value,
                                   Card = x1.Element(ns + "card")?.Value,
                                   Status = short.Parse(x1.Element(ns + "status")?.Value),
                                   GarrotorCode = x1.Element(ns + "garrotorCode")?.Value,
                                   ParentCustomerId = Utilities.Savelong(x1.Element(ns + "parentCustomerId")?.Value),
                                   TotalExchangedPrizes = int.Parse(x1.Element(ns + "totalExchangedPrizes")?.Value),
                                   IdentityCard = x1.Element(ns + "identityCard")?.Value,
                                   Category = x1.Element(ns + "category")?.Value,
                                   Name = x1.Element(ns + "name")?.Value,
                                   Surname = x1.Element(ns + "surname")?.Value,
                                   Birthdate = x1.Element(ns + "birthdate")?.Value == null ? (DateTime?)null : Utilities.ParseDate(x1.Element(ns + "birthdate")?.Value),
                                   Gender = x1.Element(ns + "gender")?.Value,
                                   UserName = x1.Element(ns + "userName")?.Value,
                                   Pincode = x1.Element(ns + "pincode")?.Value,
                                   Expiration = Utilities.ParseDate(x1.Element(ns + "expiration")?.Value),
                                   Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new CustomerLoginFlags
                                   {
                                       Flags = x2.Element(ns + "flags")?.Value,
                                       ActivatedFromPointsCharge = x2.Element(ns + "activatedFromPointsCharge")?.Value == "true",
                                       NameChanged = x2.Element(ns + "nameChanged")?.Value == "true",
                                       FailCardActivation = x2.Element(ns + "failCardActivation")?.Value == "true",
                                       MigratedFromFNet1 = x2.Element(ns + "migratedFromFNet1")?.Value == "true",
                                       MigratedFromFNet2 = x2.Element(ns + "migratedFromFNet2")?.Value == "true",
                                       FatherExtension = x2.Element(ns + "fatherExtension")?.Value == "true",
                                       ActivatedOfflineWithoutPoints = x2.Element(ns + "activatedOfflineWithoutPoints")?.Value == "true",
                                       Merged = x2.Element(ns + "merged")?.Value == "true",
                                       Imported = x2.Element(ns + "imported")?.Value == "true",
                                       WonPointsByCompleteAllData = x2.Element(ns + "wonPointsByCompleteAllData")?.Value == "true",
                                       DecrementCardStockByImport = x2.Element(ns + "decrementCardStockByImport")?.Value == "true",
                                       NotGivePointsOnActivationFromExternalComponent = x2.Element(ns + "notGivePointsOnActivationFromExternalComponent")?.Value == "true"
                                   }).First(),
                                   Privacy = x1.Descendants().Where(x2 => x2.Name.LocalName == "privacy").Select(x2 => new CustomerLoginPrivacy
                                   {
                                       UsedByGral = x2.Element(ns + "usedByGral")?.Value == "true",
                                       UsedByOthers = x2.Element(ns + "usedByOthers")?.Value == "true",
                                       UsedForPromotions = x2.Element(ns + "usedForPromotions")?.Value == "true",
                                       UsedForStatistics = x2.Element(ns + "usedForStatistics")?.Value == "true"
                                   }).First(),
                                   CardType = int.Parse(x1.Element(ns + "cardType")?.Value),
                                   LanguageId = Utilities.Savelong(x1.Element(ns + "languageId")?.Value),
                                   PointsCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsCharged")?.Value),
                                   PointsChargedCount = Utilities.ConvertDouble(x1.Element(ns + "pointsChargedCount")?.Value),
                                   PointsUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsUsed")?.Value),
                                   PointsUsedCount = Utilities.ConvertDouble(x1.Element(ns + "pointsUsedCount")?.Value),
                                   PointsStatusCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsStatusCharged")?.Value),
                                   PointsMLMCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsMLMCharged")?.Value),
                                   PointsStatusUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsStatusUsed")?.Value),
                                   PointsMLMUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsMLMUsed")?.Value),
                                   CreditsCharged = Utilities.ConvertDouble(x1.Element(ns + "creditsCharged")?.Value),
                                   CreditsUsed = Utilities.ConvertDouble(x1.Element(ns + "creditsUsed")?.Value),
                                   CreditsGiftCharged = Utilities.ConvertDouble(x1.Element(ns + "creditsGiftCharged")?.Value),
                                   RechargesCard = int.Parse(x1.Element(ns + "rechargesCard")?.Value),
                                   UsesCard = int.Parse(x1.Element(ns + "usesCard")?.Value),
                                   LastMovement = Utilities.ParseDate(x1.Element(ns + "lastMovement")?.Value),
                                   MailContactData = x1.Element(ns + "mailContactData")?.Value,
                                   MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                                   TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                                   FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                                   Address = x1.Element(ns + "address")?.Value,
                                   AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                                   AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                                   Zip = x1.Element(ns + "zip")?.Value,
                                   PercentajePointsParentCustomer = Utilities.ConvertDouble(x1.Element(ns + "percentajePointsParentCustomer")?.Value),
                                   PercentajeCreditsParentCustomer = Utilities.ConvertDouble(x1.Element(ns + "percentajeCreditsParentCustomer")?.Value),
                                   Geo_lat = Utilities.ConvertDouble(x1.Element(ns + "geo_lat")?.Value),
                                   Geo_long = Utilities.ConvertDouble(x1.Element(ns + "geo_long")?.Value),
                                   Country = Utilities.Savelong(x1.Element(ns + "country")?.Value),
                                   GeoLevel1 = Utilities.Savelong(x1.Element(ns + "geoLevel1")?.Value),
                                   GeoLevel2 = Utilities.Savelong(x1.Element(ns + "geoLevel2")?.Value),
                                   GeoLevel3 = Utilities.Savelong(x1.Element(ns + "geoLevel3")?.Value),
                                   GeoLevel4 = Utilities.Savelong(x1.Element(ns + "geoLevel4")?.Value),
                                   GeoLevel5 = Utilities.Savelong(x1.Element(ns + "geoLevel5")?.Value),
                                   BalancePoints = Utilities.ConvertDouble(x1.Element(ns + "balance_points")?.Value),
                                   Balance_credits = Utilities.ConvertDouble(x1.Element(ns + "balance_credits")?.Value),
                                   Balance_status_points = Utilities.ConvertDouble(x1.Element(ns + "balance_status_points")?.Value),
                                   PointsToExpire = Utilities.ConvertDouble(x1.Element(ns + "pointsToExpire")?.Value),
                                   ExpiredPoints = Utilities.ConvertDouble(x1.Element(ns + "expiredPoints")?.Value),
                                   Customer_area_status = short.Parse(x1.Element(ns + "customer_area_status")?.Value),
                                   TotalMoneyInSale =Utilities.ConvertDouble(x1.Element(ns + "totalMoneyInSale")?.Value),
                                   PaidMoneyInSale = Utilities.ConvertDouble(x1.Element(ns + "paidMoneyInSale")?.Value),
                                   TotalMlmChildren = int.Parse(x1.Element(ns + "totalMlmChildren")?.Value),
                                   TotalManualDischargedPoints = Utilities.ConvertDouble(x1.Element(ns + "totalManualDischargedPoints")?.Value),
                                   TotalDischargedPointsInSale = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInSale")?.Value),
                                   TotalDischargedPointsInExchanged = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInExchanged")?.Value),
                                   TotalDischargedPointsInTransfer = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInTransfer")?.Value),
                                   CustomerDynamicFields = x1.Descendants(ns + "customerDynamicFields").Select(x2 => new CustomerLoginDynamicFields
                                   {
                                       Id = x2.Element(ns + "id")?.Value,
                                       Value = x2.Element(ns + "value")?.Value,
                                   }).ToList(),
                                   CustomerInformationToExpired = x1.Descendants(ns + "customerInformationToExpired").Select(x2 => new CustomerInformationToExpired
                                   {
                                       PointToExpire = Utilities.ConvertDouble(x2.Element(ns + "pointToExpire").Value),
                                       PeriodoForeignId = x2.Element(ns + "periodoForeignid").Value
                                   }).First(),
                                   Registration_shop_id = int.Parse(x1.Element(ns + "registration_shop_id")?.Value),
                                   Registration_net_id = int.Parse(x1.Element(ns + "registration_net_id")?.Value),
                                   Registration_shop_foreign_id = int.Parse(x1.Element(ns + "registration_shop_foreign_id")?.Value),
                                   Registration_net_foreign_id = int.Parse(x1.Element(ns + "registration_net_foreign_id")?.Value),
                               }).First(),
                               Campaign = x.Elements().Where(x1 => x1.Name.LocalName == "campaign").Select(x1 => new CustomerCampaign
                               {
                                   Id = Utilities.Savelong(x1.Element(ns + "id")?.Value),
                                   Code = x1.Element(ns + "code")?.Value,
                                   Name = x1.Element(ns + "name")?.Value,
                                   AmountLastMovements = int.Parse(x1.Element(ns + "amountLastMovements")?.Value),
                                   PointsTag = x1.Element(ns + "pointsTag")?.Value,
                                   CreditsTag = x1.Element(ns + "creditsTag")?.Value,
                                   AmountPrizes = int.Parse(x1.Element(ns + "amountPrizes")?.Value),
                                   AmountDayNewsPrizes = int.Parse(x1.Element(ns + "amountDayNewsPrizes")?.Value),
                                   Rights = x1.Descendants().Where(x2 => x2.Name.LocalName == "rights").Select(x2 => new CampaignRights
                                   {
                                   }).First(),
                                   OperativeFlagsDTO = x1.Descendants().Where(x2 => x2.Name.LocalName == "operativeFlagsDTO").Select(x2 => new OperativeFlagsDTO
                                   {
                                   }).First()
                               }).First()
                           }).First();
        }
    }
}
