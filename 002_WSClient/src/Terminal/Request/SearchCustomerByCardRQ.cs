/*
 * Builds a SOAP request that looks up customers by card number and turns the service's XML answer
 * into a SearchCustomerByCardRP. Body reads SessionID, Card and the optional Pagination when it is
 * called and writes them into a fixed envelope, so they must be set before it runs. HandleResonde
 * loads the answer into an XDocument and finds the response element. It then maps answerCode,
 * every customerList entry with its balance, personal, privacy and interest data, and the
 * pagination block into model objects. The answer code is read from the first namespace and all
 * customer and paging fields from the second, the same two the request binds to its fid and fid1
 * prefixes.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;

using WSClient.Common;
using WSClient.Model;
using WSClient.Terminal.Response;

using static WSClient.Settings;

namespace WSClient.Terminal.Request
{
    /// <summary>
    /// A TerminalRQ typed by the response it produces. Body supplies the outgoing envelope and
    /// HandleResonde turns the incoming text into the response object; SessionID is inherited, not
    /// declared here.
    /// </summary>
    public class SearchCustomerByCardRQ : TerminalRQ<SearchCustomerByCardRP>
    {
        /// <summary>
        /// Card number to search for. It passes through SecurityElement.Escape before entering the
        /// envelope, so characters such as &lt; or &amp; become entities. A null value makes Escape
        /// return null, which interpolates as nothing and sends an empty card element.
        /// </summary>
        public String Card { get; set; }
        /// <summary>
        /// Optional paging for the request. When null, no paging element is written at all. When
        /// set, the text its toXMLString returns is inserted as it is inside the request element,
        /// and it is not escaped here.
        /// </summary>
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Assigns nothing of its own, so Card and Pagination stay null until the caller sets them.
        /// </summary>
        public SearchCustomerByCardRQ() : base() { }

        /// <summary>
        /// Produces the whole envelope as one interpolated string. Values are read on each call, so
        /// changing Card between calls changes the next envelope. The line breaks and indentation
        /// in the literal go out as whitespace between elements, which XML accepts.
        /// </summary>
        protected override string Body()
        {
            // fid is bound to the namespace that HandleResonde reads answerCode from, and fid1 to
            // the one it reads customer fields from. The ternary emits either the pagination text
            // or an empty string, so a request without paging differs only by that missing
            // element.
            return
                $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Shared.TERMINAL_AREA_NS}' xmlns:fid1='{Shared.TERMINAL_AREA_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:SearchCustomerByCardRequest>
                                 <fid:sessionID>{SessionID}</fid:sessionID>
                                 <fid:card>{SecurityElement.Escape(Card)}</fid:card>
                                 { (Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:SearchCustomerByCardRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Parses the response by hand. Any required element that is absent makes .Value throw a
        /// NullReferenceException, and any numeric text that does not parse throws a
        /// FormatException, so a partial answer never yields a partial result. The decimals are
        /// parsed by Utilities.ConvertDouble, so a decimal written as "1.5" reads the same
        /// whatever the device locale.
        /// </summary>
        protected override SearchCustomerByCardRP HandleResonde(string responseString)
        {

            // Parses the full answer at once, so malformed XML throws XmlException before any
            // field is read. The integer fields below use the culture-sensitive Parse overloads
            // with integer style. Surrounding whitespace and a leading sign are accepted, but a
            // value outside the target type throws OverflowException: a status of 40000 fails
            // Int16.Parse although it would fit an Int32.
            XDocument xdoc = XDocument.Parse(responseString);
            // The doubled braces in the interpolated string produce literal braces, so for a
            // namespace value N this holds "{N}". Appending a local name gives "{N}answerCode",
            // the expanded form that the implicit string-to-XName conversion reads as namespace N
            // with local name answerCode.
            string nsBody = $@"{{{Shared.TERMINAL_AREA_NS}}}";
            // Built the same way for the second namespace and used for every customer, balance,
            // personal, privacy, interest and paging field. A field read through Element() whose
            // local name matches but whose namespace differs counts as absent. String fields take
            // the element's text unchanged, so an empty element gives "" rather than null, and
            // IssuedDate is kept as that raw text.
            string ns = $@"{{{Shared.TERMINAL_AREA_NS2}}}";

            // Matches the response element on local name only, so it is found whatever prefix or
            // namespace the envelope uses. First() throws InvalidOperationException if the element
            // is missing, for example on a SOAP fault.
            // The response also carries a pagination element. Its First() throws if the service
            // leaves it out, even when the request sent no paging. An empty customerList produces
            // an empty list rather than an error.
            return xdoc.Descendants()
                                        .Where(x => x.Name.LocalName == "SearchCustomerByCardResponse")
                                        .Select(x =>
                                         {
                                             // Select is lazy and the outer First() stops at the
                                             // first match, so only one response object is built
                                             // even if the answer holds several response elements.
                                             // The nested lists are forced with ToList() while
                                             // this initializer runs, so any parse error is thrown
                                             // from HandleResonde itself. Descendants() searches
                                             // at every depth, and balanceData, personalInfo and
                                             // privacy each take the first match in document
                                             // order. Flags are true only for the exact text
                                             // "true", so "True" or "1" gives false. interestAreas
                                             // is matched by full name, so one in another
                                             // namespace yields an empty list instead of an error.
                                             return new SearchCustomerByCardRP
                                             {
                                                 // Selected properties: Response parameters

                                                 AnswerCode = Int32.Parse(x.Element(nsBody + "answerCode").Value),

                                                 CustomerList =
                                                    x.Descendants()
                                                    .Where(x1 => x1.Name.LocalName == "customerList")
                                                    .Select(x1 => 
                                                        new CustomerTerminal
                                                        {
                                                            Id = Int64.Parse(x1.Element(ns + "id").Value),
                                                            CampaignId = Int64.Parse(x1.Element(ns + "campaignId").Value),
                                                            Card = x1.Element(ns + "card").Value,
                                                            Status = Int16.Parse(x1.Element(ns + "status").Value),
                                                            GarrotorCode = x1.Element(ns + "garrotorCode").Value,
                                                            ParentCustomerId = Int64.Parse(x1.Element(ns + "parentCustomerId").Value),
                                                            MlmCustomerId = Int64.Parse(x1.Element(ns + "mlmCustomerId").Value),
                                                            ZoneId = Int64.Parse(x1.Element(ns + "zoneId").Value),
                                                            ZoneForeignId = Int64.Parse(x1.Element(ns + "zoneForeignId").Value),
                                                            CustomerAreaStatus = Int32.Parse(x1.Element(ns + "customer_area_status").Value),
                                                            TotalExchangedPrizes = Int32.Parse(x1.Element(ns + "totalExchangedPrizes").Value),
                                                            IssuedDate = x1.Element(ns + "issuedDate").Value,
                                                            BalanceData =
                                                               x1.Descendants()
                                                               .Where(x2 => x2.Name.LocalName == "balanceData")
                                                               .Select(x2 =>
                                                                    new CustomerBalanceTerminal
                                                                    {
                                                                        Category = Int32.Parse(x2.Element(ns + "category").Value),
                                                                        Status = Int16.Parse(x2.Element(ns + "status").Value),
                                                                        CardType = Int16.Parse(x2.Element(ns + "cardType").Value),
                                                                        PointsCharged = Utilities.ConvertDouble(x2.Element(ns + "pointsCharged").Value),
                                                                        PointsUsed = Utilities.ConvertDouble(x2.Element(ns + "pointsUsed").Value),
                                                                        CreditsCharged = Utilities.ConvertDouble(x2.Element(ns + "creditsCharged").Value),
                                                                        CreditsUsed = Utilities.ConvertDouble(x2.Element(ns + "creditsUsed").Value),
                                                                        CreditsGiftCharged = Utilities.ConvertDouble(x2.Element(ns + "creditsGiftCharged").Value),
                                                                        CreditsGiftUsed = Utilities.ConvertDouble(x2.Element(ns + "creditsGiftUsed").Value),

                                                                        RechargesCard = Utilities.ConvertDouble(x2.Element(ns + "rechargesCard").Value),
                                                                        UsesCard = Int16.Parse(x2.Element(ns + "usesCard").Value),
                                                                        Balance_points = Utilities.ConvertDouble(x2.Element(ns + "balance_points").Value),
                                                                        Balance_credits = Utilities.ConvertDouble(x2.Element(ns + "balance_credits").Value),
                                                                        Balance_gift_credits = Utilities.ConvertDouble(x2.Element(ns + "balance_gift_credits").Value),
                                                                        Total_money_in_sale = Utilities.ConvertDouble(x2.Element(ns + "total_money_in_sale").Value),
                                                                        Paid_money_in_sale = Utilities.ConvertDouble(x2.Element(ns + "paid_money_in_sale").Value),
                                                                        PointsChargedCount = Int32.Parse(x2.Element(ns + "pointsChargedCount").Value),
                                                                        PointsUsedCount = Int32.Parse(x2.Element(ns + "pointsUsedCount").Value),
                                                                        creditsUsedCount = Int32.Parse(x2.Element(ns + "creditsUsedCount").Value),
                                                                        creditsGiftUsedCount = Int32.Parse(x2.Element(ns + "creditsGiftUsedCount").Value),
                                                                        PointsToExpire = Utilities.ConvertDouble(x2.Element(ns + "pointsToExpire").Value),
                                                                        ExpiredPoints = Utilities.ConvertDouble(x2.Element(ns + "expiredPoints").Value),
                                                                        PointsToMoney = Utilities.ConvertDouble(x2.Element(ns + "pointsToMoney").Value),
                                                                    }
                                                               ).First(),
                                                            PersonalInfo =
                                                               x1.Descendants()
                                                               .Where(x2 => x2.Name.LocalName == "personalInfo")
                                                               .Select(x2 =>
                                                                   new CustomerPersonalInfo
                                                                   {
                                                                       IdentityCard = x2.Element(ns + "identityCard").Value,
                                                                       Name = x2.Element(ns + "name").Value,
                                                                       Surname = x2.Element(ns + "surname").Value,
                                                                       Gender = x2.Element(ns + "gender").Value,
                                                                       Birthdate = Common.Utilities.ParseDate(x2.Element(ns + "birthdate").Value),
                                                                       Notes = x2.Element(ns + "notes").Value,
                                                                       UserName = x2.Element(ns + "userName").Value,
                                                                       Privacy =
                                                                              x2.Descendants()
                                                                              .Where(x3 => x3.Name.LocalName == "privacy")
                                                                              .Select(x3 =>
                                                                                     new PersonalInfoPrivacy
                                                                                     {
                                                                                         Flags = Int16.Parse(x3.Element(ns + "flags").Value),
                                                                                         UsedForPromotions = (x3.Element(ns + "usedForPromotions").Value == "true" ? true : false),
                                                                                         UsedForStatistics = (x3.Element(ns + "usedForStatistics").Value == "true" ? true : false),
                                                                                         UsedByOthers = (x3.Element(ns + "usedByOthers").Value == "true" ? true : false),
                                                                                         CanGetCurrentLocation = (x3.Element(ns + "canGetCurrentLocation").Value == "true" ? true : false),
                                                                                         CanComunicaVerification = (x3.Element(ns + "canComunicaVerification").Value == "true" ? true : false)
                                                                                     }
                                                                                ).First(),
                                                                       MailContactData = x2.Element(ns + "mailContactData").Value,
                                                                       MobileContactData = x2.Element(ns + "mobileContactData").Value,
                                                                       TelephoneContactData = x2.Element(ns + "telephoneContactData").Value,
                                                                       FaxContactData = x2.Element(ns + "faxContactData").Value,
                                                                       Address = x2.Element(ns + "address").Value,
                                                                       AddressNumber = x2.Element(ns + "addressNumber").Value,
                                                                       AddressPrefix = x2.Element(ns + "addressPrefix").Value,
                                                                       Zip = x2.Element(ns + "zip").Value,
                                                                       Country = Int64.Parse(x2.Element(ns + "country").Value),
                                                                       GeoLevel1 = Int64.Parse(x2.Element(ns + "geoLevel1").Value),
                                                                       GeoLevel2 = Int64.Parse(x2.Element(ns + "geoLevel2").Value),
                                                                       GeoLevel3 = Int64.Parse(x2.Element(ns + "geoLevel3").Value),
                                                                       GeoLevel4 = Int64.Parse(x2.Element(ns + "geoLevel4").Value),
                                                                       GeoLevel5 = Int64.Parse(x2.Element(ns + "geoLevel5").Value),
                                                                       FacebookId = x2.Element(ns + "facebookId").Value,
                                                                       TwitterId = x2.Element(ns + "twitterId").Value,
                                                                       InstagramId = x2.Element(ns + "instagramId").Value,
                                                                       YoutubeId = x2.Element(ns + "youtubeId").Value,
                                                                       InterestArea =
                                                                              x2.Descendants(ns + "interestAreas")
                                                                              .Select(x3 =>
                                                                                    new PersonalInfoInterestArea
                                                                                    {
                                                                                        Id = Int64.Parse(x3.Element(ns + "id").Value),
                                                                                        Active = (x3.Element(ns + "active").Value == "true" ? true : false)
                                                                                    }).ToList()
                                                                                                    }
                                                                   ).First()
                                                          }
                                                ).ToList(),


                                                Pagination =
                                                    x.Descendants()
                                                    .Where(x1 => x1.Name.LocalName == "pagination")
                                                    .Select(x1 =>
                                                        new Pagination
                                                        {
                                                            InitLimit = Int32.Parse(x1.Element(ns + "initLimit").Value),
                                                            RowCount = Int32.Parse(x1.Element(ns + "rowCount").Value),
                                                            RecordsTotal = Int32.Parse(x1.Element(ns + "recordsTotal").Value),
                                                            ActualPage = Int32.Parse(x1.Element(ns + "actualPage").Value),
                                                            TotalPages = Int32.Parse(x1.Element(ns + "totalPages").Value)
                                                        }
                                                    ).First()
                                             };
                                         })
                                         .First();
        }
    }
}
