/*
 * Builds a SOAP request that searches customers by any mix of personal data, and maps the XML
 * reply into a typed result holding a customer list. Body writes the envelope with the session ID
 * inherited from the base request and includes only the filters that are set. HandleResonde parses
 * the reply text and walks down from the response element to each customer's balance, personal
 * info, privacy settings and interest areas. Each value read through Element(...).Value must be
 * present and well formed; otherwise parsing throws instead of returning a partial result.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.Model;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request {
    /// <summary>
    /// The generic argument fixes the typed response that HandleResonde must return; SessionID is
    /// not declared here and comes from TerminalRQ.
    /// </summary>
    public class SearchCustomerByPersonalDataRQ : TerminalRQ<SearchCustomerByPersonalDataRP>{

        /// <summary>
        /// All filters and Pagination start null, so a fresh request carries only the session ID
        /// until properties are set.
        /// </summary>
        public SearchCustomerByPersonalDataRQ() {

        }

        /// <summary>
        /// Each filter below is optional: a null string or a nullable without a value leaves its
        /// element out of the request, while an empty string still produces an empty element.
        /// </summary>
        public String Name { get; set;}
        public String Surname { get; set; }
        /// <summary>
        /// The full birth date and the separate day, month and year parts are independent of each
        /// other; setting both kinds sends both elements.
        /// </summary>
        public DateTime? BirthDate { get; set; }
        public Int16? BirthDateDay { get; set; }
        public Int16? BirthDateMonth { get; set;}
        public Int16? BirthDateYear { get; set; }
        /// <summary>
        /// Email, Cellphone, FacebookId and Card are escaped in the same way as Name before they
        /// are written.
        /// </summary>
        public String Email { get; set; }
        public String Cellphone { get; set;}
        public String FacebookId { get;set; }
        public String Card { get; set; }
        /// <summary>
        /// When set, its toXMLString output is pasted unchanged into the body after the card
        /// filter.
        /// </summary>
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Builds the request envelope as one string. The fid prefix is bound to TERMINAL_AREA_NS,
        /// which every element written literally here uses, and fid1 is bound to TERMINAL_AREA_NS2.
        /// Text filters pass through SecurityElement.Escape so reserved XML characters become
        /// entities; for example, a Name of "Ana &amp; &lt;Co&gt;" is sent as &lt;fid:name&gt;Ana
        /// &amp;amp; &amp;lt;Co&amp;gt;&lt;/fid:name&gt;.
        /// </summary>
        protected override String Body () {
            // The verbatim strings keep their line breaks and indentation, so an omitted filter
            // leaves only whitespace between elements. The numeric date parts are written with
            // String.Format; for example, BirthDateMonth 3 becomes
            // <fid:birthdateMonth>3</fid:birthdateMonth>. BirthDate is formatted by
            // Utilities.DateFormat.
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.TERMINAL_AREA_NS + "' xmlns:fid1='" + Settings.Shared.TERMINAL_AREA_NS2 + "'>\n" +
                @"                   <soapenv:Header/>
                   <soapenv:Body>
                      <fid:SearchCustomerByPersonalDataRequest>
                         <fid:sessionID>" + this.SessionID + @"</fid:sessionID>
                         " + (this.Name != null ? "<fid:name>" + SecurityElement.Escape(this.Name) + "</fid:name>" : "") + @"
                         " + (this.Surname != null ? "<fid:surname>" + SecurityElement.Escape(this.Surname) + "</fid:surname>" : "") + @"
                         " + (this.BirthDate.HasValue ? "<fid:birthdate>" + WSClient.Common.Utilities.DateFormat(this.BirthDate.Value) + "</fid:birthdate>" : "") + @"
                         " + (this.BirthDateDay.HasValue ? String.Format("<fid:birthdateDay>{0}</fid:birthdateDay>", this.BirthDateDay.Value) : "") + @"
                         " + (this.BirthDateMonth.HasValue ? String.Format("<fid:birthdateMonth>{0}</fid:birthdateMonth>", this.BirthDateMonth.Value) : "") + @"
                         " + (this.BirthDateYear.HasValue ? String.Format("<fid:birthdateYear>{0}</fid:birthdateYear>", this.BirthDateYear.Value) : "") + @"
                         " + (this.Email != null ? "<fid:email>" + SecurityElement.Escape(this.Email) + "</fid:email>" : "") + @"
                         " + (this.Cellphone != null ? "<fid:cellphone>" + SecurityElement.Escape(this.Cellphone) + "</fid:cellphone>" : "") + @"              
                         " + (this.FacebookId != null ? "<fid:facebookId>" + SecurityElement.Escape(this.FacebookId) + "</fid:facebookId>" : "") + @"              
                         " + (this.Card != null ? "<fid:card>" + SecurityElement.Escape(this.Card) + "</fid:card>" : "") + @"                                       
                         " + (this.Pagination != null ? this.Pagination.toXMLString() : "") + @"
                      </fid:SearchCustomerByPersonalDataRequest>
                   </soapenv:Body>
                </soapenv:Envelope>";
        }

        /// <summary>
        /// Turns the raw reply text into a SearchCustomerByPersonalDataRP. Every element read
        /// through Element(...).Value must exist for every customer, because a missing one gives
        /// null and reading its Value throws a null reference exception.
        /// </summary>
        protected override SearchCustomerByPersonalDataRP HandleResonde (String responseString) {
            // XDocument.Parse throws on malformed text, so a reply that is not XML fails here
            // before any mapping.
            XDocument response = XDocument.Parse(responseString);
            // The braces form the expanded {namespace}local syntax, so adding a local name
            // converts implicitly to an XName in that namespace. The answer code is read from the
            // first namespace and all customer data from the second.
            String TERMINAL_NS1 = "{" + Settings.Shared.TERMINAL_AREA_NS + "}";
            String TERMINAL_NS2 = "{" + Settings.Shared.TERMINAL_AREA_NS2 + "}";
            // The response element is matched by local name in any namespace at any depth, and
            // only the first match is used; First throws when the reply has none. Nothing is
            // evaluated until First runs, and the nested ToList and First calls then build each
            // customer's parts as its object is initialised.
            return (from x in response.Descendants()
                                               where x.Name.LocalName == "SearchCustomerByPersonalDataResponse"
                                               select new SearchCustomerByPersonalDataRP() {
                                                   // int.Parse rejects empty or non-numeric text, so a
                                                   // reply without an integral answerCode throws rather
                                                   // than defaulting to zero.
                                                   AnswerCode = int.Parse(x.Element(TERMINAL_NS1 + "answerCode").Value),

                                                  CustomerList = ( from x1 in x.Descendants()
                                                                   where x1.Name.LocalName == "customerList"
                                                                   select new CustomerTerminal() {
                                                                       // Each element named customerList anywhere below the
                                                                       // response becomes one CustomerTerminal, and zero
                                                                       // matches give an empty list rather than an error.
                                                                       // Identifiers are parsed as long and status as
                                                                       // short, so an out-of-range value such as status
                                                                       // 40000 throws an OverflowException. issuedDate is
                                                                       // kept as raw text.
                                                                       Id = long.Parse(x1.Element(TERMINAL_NS2 + "id").Value),
                                                                       CampaignId = long.Parse(x1.Element(TERMINAL_NS2 + "campaignId").Value),

                                                                       Card = x1.Element(TERMINAL_NS2 + "card").Value,
                                                                       Status = short.Parse(x1.Element(TERMINAL_NS2 + "status").Value),
                                                                       FidelyCode = x1.Element(TERMINAL_NS2 + "fidelyCode").Value,
                                                                       ParentCustomerId = long.Parse(x1.Element(TERMINAL_NS2 + "parentCustomerId").Value),
                                                                       MlmCustomerId = long.Parse(x1.Element(TERMINAL_NS2 + "mlmCustomerId").Value),
                                                                       ZoneId = long.Parse(x1.Element(TERMINAL_NS2 + "zoneId").Value),
                                                                       ZoneForeignId = long.Parse( x1.Element(TERMINAL_NS2 + "zoneForeignId").Value),
                                                                       CustomerAreaStatus = int.Parse(x1.Element(TERMINAL_NS2 + "customer_area_status").Value),
                                                                       TotalExchangedPrizes = int.Parse(x1.Element(TERMINAL_NS2+ "totalExchangedPrizes").Value),
                                                                       IssuedDate = x1.Element(TERMINAL_NS2 + "issuedDate").Value,

                                                                       BalanceData = (from x2 in x1.Descendants()
                                                                                      where x2.Name.LocalName == "balanceData"
                                                                                      select new CustomerBalanceTerminal() {
                                                                                          // Only the first balanceData below the customer is
                                                                                          // read, and First throws if there is none. Amounts
                                                                                          // go through Utilities.ConvertDouble, while
                                                                                          // category, status, card type and the use counts go
                                                                                          // through int.Parse or short.Parse and must be whole
                                                                                          // numbers; for example, a pointsChargedCount of
                                                                                          // "3.0" throws a FormatException.
                                                                                          Category = int.Parse(x2.Element(TERMINAL_NS2 + "category").Value),
                                                                                          Status = short.Parse(x2.Element(TERMINAL_NS2 + "status").Value),
                                                                                          CardType = short.Parse(x2.Element(TERMINAL_NS2 + "cardType").Value),
                                                                                          PointsCharged = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "pointsCharged").Value),
                                                                                          PointsUsed = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "pointsUsed").Value),
                                                                                          CreditsCharged = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "creditsCharged").Value),
                                                                                          CreditsUsed = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "creditsUsed").Value),
                                                                                          CreditsGiftCharged = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "creditsGiftCharged").Value),
                                                                                          CreditsGiftUsed = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "creditsGiftUsed").Value),
                                                                                          RechargesCard =Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "rechargesCard").Value),
                                                                                          UsesCard = short.Parse(x2.Element(TERMINAL_NS2 + "usesCard").Value),
                                                                                          Balance_points = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "balance_points").Value),
                                                                                          Balance_credits = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "balance_credits").Value),
                                                                                          Balance_gift_credits = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "balance_gift_credits").Value),
                                                                                          Total_money_in_sale = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "total_money_in_sale").Value),
                                                                                          Paid_money_in_sale = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "paid_money_in_sale").Value),
                                                                                          PointsChargedCount = int.Parse(x2.Element(TERMINAL_NS2 + "pointsChargedCount").Value),
                                                                                          PointsUsedCount = int.Parse(x2.Element(TERMINAL_NS2 + "pointsUsedCount").Value),
                                                                                          creditsUsedCount = int.Parse(x2.Element(TERMINAL_NS2 + "creditsUsedCount").Value),
                                                                                          creditsGiftUsedCount = int.Parse(x2.Element(TERMINAL_NS2 + "creditsGiftUsedCount").Value),
                                                                                          PointsToExpire = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "pointsToExpire").Value),
                                                                                          ExpiredPoints = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "expiredPoints").Value),
                                                                                          PointsToMoney = Utilities.ConvertDouble(x2.Element(TERMINAL_NS2 + "pointsToMoney").Value)
                                                                                      }).First(),

                                                                        PersonalInfo = (from x2 in x1.Descendants()
                                                                                        where x2.Name.LocalName == "personalInfo"
                                                                                        select new CustomerPersonalInfo() {
                                                                                            // Reads the first personalInfo under the customer,
                                                                                            // and First throws if it is absent. Text fields are
                                                                                            // copied as they are, birthdate goes through
                                                                                            // Utilities.ParseDate, and the country and the five
                                                                                            // geo levels must be whole numbers within long
                                                                                            // range.
                                                                                            IdentityCard = x2.Element(TERMINAL_NS2 + "identityCard").Value,
                                                                                            Name = x2.Element(TERMINAL_NS2 + "name").Value,
                                                                                            Surname = x2.Element(TERMINAL_NS2 + "surname").Value,
                                                                                            Gender = x2.Element(TERMINAL_NS2 + "gender").Value,
                                                                                            Birthdate = Utilities.ParseDate(x2.Element(TERMINAL_NS2 + "birthdate").Value),
                                                                                            Notes = x2.Element(TERMINAL_NS2 + "notes").Value,
                                                                                            UserName = x2.Element(TERMINAL_NS2 + "userName").Value,
                                                                                            Privacy = (from x3 in x2.Descendants()
                                                                                                       where x3.Name.LocalName == "privacy"
                                                                                                       select new PersonalInfoPrivacy() {
                                                                                                           // Only the first privacy element is used. Flags is
                                                                                                           // parsed as a short, and each boolean is true only
                                                                                                           // when its text is exactly "true", so "True", "1" or
                                                                                                           // an empty element all read as false.
                                                                                                           Flags = short.Parse(x3.Element(TERMINAL_NS2 + "flags").Value),
                                                                                                           UsedForPromotions = (x3.Element(TERMINAL_NS2 + "usedForPromotions").Value == "true"),
                                                                                                           UsedForStatistics = (x3.Element(TERMINAL_NS2 + "usedForStatistics").Value == "true"),
                                                                                                           UsedByOthers = (x3.Element(TERMINAL_NS2 + "usedByOthers").Value == "true"),
                                                                                                           CanGetCurrentLocation = (x3.Element(TERMINAL_NS2 + "canGetCurrentLocation").Value == "true"),
                                                                                                           CanComunicaVerification = (x3.Element(TERMINAL_NS2 + "canComunicaVerification").Value == "true"),

                                                                                                       }).First(),

                                                                                            MailContactData = x2.Element(TERMINAL_NS2 + "mailContactData").Value,
                                                                                            MobileContactData = x2.Element(TERMINAL_NS2 + "mobileContactData").Value,
                                                                                            TelephoneContactData = x2.Element(TERMINAL_NS2 + "telephoneContactData").Value,
                                                                                            FaxContactData = x2.Element(TERMINAL_NS2 + "faxContactData").Value,
                                                                                            Address = x2.Element(TERMINAL_NS2 + "address").Value,
                                                                                            AddressNumber = x2.Element(TERMINAL_NS2 + "addressNumber").Value,
                                                                                            AddressPrefix = x2.Element(TERMINAL_NS2 + "addressPrefix").Value,
                                                                                            Zip = x2.Element(TERMINAL_NS2 + "zip").Value,
                                                                                            Country = long.Parse(x2.Element(TERMINAL_NS2 + "country").Value),
                                                                                            GeoLevel1 = long.Parse(x2.Element(TERMINAL_NS2 + "geoLevel1").Value),
                                                                                            GeoLevel2 = long.Parse(x2.Element(TERMINAL_NS2 + "geoLevel2").Value),
                                                                                            GeoLevel3 = long.Parse(x2.Element(TERMINAL_NS2 + "geoLevel3").Value),
                                                                                            GeoLevel4 = long.Parse(x2.Element(TERMINAL_NS2 + "geoLevel4").Value),
                                                                                            GeoLevel5 = long.Parse(x2.Element(TERMINAL_NS2 + "geoLevel5").Value),

                                                                                            FacebookId = x2.Element(TERMINAL_NS2 + "facebookId").Value,
                                                                                            TwitterId = x2.Element(TERMINAL_NS2 + "twitterId").Value,
                                                                                            InstagramId = x2.Element(TERMINAL_NS2 + "instagramId").Value,
                                                                                            YoutubeId = x2.Element(TERMINAL_NS2 + "youtubeId").Value,

                                                                                            InterestArea = (from x3 in x2.Descendants(TERMINAL_NS2 + "interestAreas")
                                                                                                            select new PersonalInfoInterestArea() {
                                                                                                                // Unlike the other lookups, interestAreas is matched
                                                                                                                // by full name in the second namespace, so elements
                                                                                                                // with that local name in another namespace are
                                                                                                                // skipped, and finding none gives an empty list.
                                                                                                                // Active follows the same exact "true" rule as the
                                                                                                                // privacy flags.
                                                                                                                Id = long.Parse(x3.Element(TERMINAL_NS2 + "id").Value),
                                                                                                                Active = x3.Element(TERMINAL_NS2 + "active").Value == "true" ? true : false
                                                                                                            }).ToList(),
                                                                                        }).First()

                                                                   }).ToList()

                                               }).First();
        }

    }
}
