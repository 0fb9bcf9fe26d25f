/*
 * Builds a SOAP request that looks up customers by identity card and maps the service's answer
 * into a SearchCustomerByIdentityCardRP. Body writes SessionID, IdentityCard and the optional
 * Pagination into a fixed envelope at call time, so those properties must be set first.
 * HandleResonde parses the answer and finds the response element. It then fills answerCode and
 * every customerList entry, each with its balance, personal, privacy, interest-area and
 * dynamic-field data. The parsed result carries only the answer code and the customer list, and no
 * paging data is read back from the answer.
 */
using WSClient.Common;
using WSClient.Model;
using WSClient.Terminal.Response;

using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using System.Xml.Serialization;
using static WSClient.Settings;

namespace WSClient.Terminal.Request
{
    /// <summary>
    /// A TerminalRQ specialised to its response type. The two overrides supply the request text and
    /// the parsing of the reply, and the session identifier comes from the inherited SessionID.
    /// </summary>
    public class SearchCustomerByIdentityCardRQ : TerminalRQ<SearchCustomerByIdentityCardRP>
    {
        /// <summary>
        /// Identity card value to search for. It is passed through SecurityElement.Escape before
        /// being embedded, so markup characters such as &lt; and &amp; become entities. Escape
        /// returns null for null, which interpolates as empty text, so an unset value sends an
        /// empty identityCard element.
        /// </summary>
        public String IdentityCard { get; set; }
        /// <summary>
        /// Optional request paging. A null value omits the element entirely. Otherwise the output
        /// of toXMLString is spliced into the request element unchanged, with no escaping at this
        /// point.
        /// </summary>
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Leaves IdentityCard and Pagination null, so a caller that forgets to set them sends an
        /// empty identity card and no paging.
        /// </summary>
        public SearchCustomerByIdentityCardRQ() : base() { }

        /// <summary>
        /// Returns the complete envelope as one interpolated string, evaluated on each call with
        /// the current property values. The literal's own line breaks and indentation become
        /// whitespace between elements.
        /// </summary>
        protected override string Body()
        {
            // The fid and fid1 prefixes point at the same two namespaces that HandleResonde uses,
            // the first for answerCode and the second for customer data. The pagination slot holds
            // either the paging XML or an empty string.
            return
                $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Shared.TERMINAL_AREA_NS}' xmlns:fid1='{Shared.TERMINAL_AREA_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:SearchCustomerByIdentityCardRequest>
                                 <fid:sessionID>{SessionID}</fid:sessionID>
                                 <fid:identityCard>{SecurityElement.Escape(IdentityCard)}</fid:identityCard>
                                 { ( Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:SearchCustomerByIdentityCardRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Any missing required element or unparsable number throws, so there is never a
        /// half-filled result. Decimals are parsed by Utilities.ConvertDouble, so the decimal point
        /// does not depend on the device locale. Boolean flags are true only for the exact text "true"; any
        /// other text, including "True" or "1", becomes false.
        /// </summary>
        protected override SearchCustomerByIdentityCardRP HandleResonde(string responseString)
        {

            // A malformed reply throws XmlException here, before any mapping starts. The integer
            // fields below go through the culture-sensitive Parse overloads, which allow
            // surrounding whitespace and a leading sign. Out-of-range values throw
            // OverflowException: a usesCard of 40000 cannot become an Int16.
            XDocument xdoc = XDocument.Parse(responseString);
            // The tripled braces produce one literal brace on each side of the namespace, giving
            // "{N}" for a namespace N. Concatenating "answerCode" yields "{N}answerCode", which
            // the implicit conversion to XName splits into namespace and local name.
            string nsBody = $@"{{{Shared.TERMINAL_AREA_NS}}}";
            // The second namespace in the same braced form, used for every nested field. An
            // Element() lookup with the right local name but a different namespace finds nothing.
            // String fields take the element text directly, so an empty element becomes "" and
            // IssuedDate stays unconverted text.
            string ns = $@"{{{Shared.TERMINAL_AREA_NS2}}}";

            // Matches the response element on local name alone. First() throws if the answer
            // contains no such element.
            // An answer with no customerList entries returns an empty list rather than null.
            return xdoc.Descendants()
                                        .Where(x => x.Name.LocalName == "SearchCustomerByIdentityCardResponse")
                                        .Select(x =>
                                         {
                                             // The outer Select runs lazily and First() takes only
                                             // the first match, so at most one result object is
                                             // built. The inner ToList() calls run while this
                                             // initializer executes, so every parse failure is
                                             // raised inside HandleResonde. Descendants() looks at
                                             // all depths, so balanceData, personalInfo and
                                             // privacy each resolve to the first match in document
                                             // order. interestAreas and customerDynamicFields are
                                             // matched by full name, so entries in another
                                             // namespace give empty lists rather than errors. Each
                                             // dynamic field's value is kept as raw text.
                                             return new SearchCustomerByIdentityCardRP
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
                                                                                    }).ToList(),
                                                                       DynamicFieldList =
                                                                           x2.Descendants(ns + "customerDynamicFields")
                                                                           .Select(x3 =>
                                                                                new PersonalInfoDynamicField
                                                                                {
                                                                                    Id = Int64.Parse(x3.Element(ns + "id").Value),
                                                                                    Value = x3.Element(ns + "value").Value
                                                                                }).ToList()
                                                                   }
                                                                   ).First()
                                                        }
                                                ).ToList()
                                             };
                                         })
                                         .First();
        }
    }
}
