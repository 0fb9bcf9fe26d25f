/*
 * Fetches one customer's full profile over SOAP for the current session. Body builds the
 * GetCustomerRequest envelope, and HandleResonde turns the reply text into a GetCustomerRP that
 * holds the answer code and a single Customer. Both methods override CustomerAreaRQ, and Session
 * also comes from that base class. The namespace setting Settings.Shared.CUSTOMER_AREA_NS is bound
 * to the fid prefix when the request is built and is also used to look up child elements in the
 * reply, so the two uses must agree.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{

    /// <summary>
    /// Request type for the customer profile; its generic argument fixes HandleResonde to return a
    /// GetCustomerRP.
    /// </summary>
    public class GetCustomerRQ : CustomerAreaRQ<GetCustomerRP>
    {

        /// <summary>
        /// Adds no state of its own, so everything the request needs comes from the base class,
        /// chiefly Session.
        /// </summary>
        public GetCustomerRQ() : base() {}

        /// <summary>
        /// Returns the whole envelope as one string. The only values spliced in are the namespace
        /// setting and Session, which fills fid:session as the sole request parameter.
        /// </summary>
        protected override String Body()
        {
            // The fid prefix is declared with CUSTOMER_AREA_NS, so GetCustomerRequest and session
            // are sent in that namespace.
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS + @"'>
                    <soapenv:Header/>
                        <soapenv:Body>  
                            <fid:GetCustomerRequest>
                                <fid:session>" + Session + @"</fid:session>
                            </fid:GetCustomerRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        /// <summary>
        /// Parses the reply text into a GetCustomerRP. GetCustomerResponse and customer are matched
        /// by local name alone, and customer only as a direct child, while each field is read with
        /// ns + name, so a field in another namespace counts as missing. Privacy takes the first
        /// privacy element at any depth under the customer, and customerInformationToExpired takes
        /// the first match in the namespace. First throws if either is absent, and a
        /// customerInformationToExpired without pointToExpire or periodoForeignid also throws,
        /// since those two are read without ?.
        /// </summary>
        protected override GetCustomerRP HandleResonde(string responseString)
        {
            // XDocument.Parse throws on text that is not well-formed XML. Further on, a missing
            // answerCode, status, totalExchangedPrizes or cardType passes null to int.Parse or
            // short.Parse, which throw, and a status outside the short range, such as 40000,
            // overflows. The privacy flags instead fall back to false when absent.
            XDocument doc = XDocument.Parse(responseString);

            // Builds the expanded-name prefix used by LINQ to XML: for a namespace U, ns + "card"
            // is "{U}card", which matches only a card element in that namespace.
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
            // Only the first GetCustomerResponse is read, and only the first customer under it.
            // Any further ones are ignored.
            // Balance_status_points is filled from the "balance_status_points" element, not from
            // "balance_gift_credits".
            return doc.Descendants().Where(x => x.Name.LocalName == "GetCustomerResponse")
              .Select(x => new GetCustomerRP
              {

                  AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                  Customer = x.Elements().Where(x1 => x1.Name.LocalName == "customer")
                   .Select(x1 => new Customer
                   {
                       Id = Utilities.Savelong(x1.Element(ns + "id")?.Value),
                       Card = x1.Element(ns + "card")?.Value,
                       Status = short.Parse(x1.Element(ns + "status")?.Value),
                       GarrotorCode = x1.Element(ns + "garrotorCode")?.Value,
                       TotalExchangedPrizes = int.Parse(x1.Element(ns + "totalExchangedPrizes")?.Value),
                       IdentityCard = x1.Element(ns + "identityCard")?.Value,
                       Name = x1.Element(ns + "name")?.Value,
                       Surname = x1.Element(ns + "surname")?.Value,
                       Gender = x1.Element(ns + "gender")?.Value,
                       Birthdate = Utilities.ParseDate(x1.Element(ns + "birthdate")?.Value),
                       Notes = x1.Element(ns + "notes")?.Value,
                       UserName = x1.Element(ns + "userName")?.Value,
                       Expiration = Utilities.ParseDate(x1.Element(ns + "expiration")?.Value),
                       Privacy = x1.Descendants().Where(x2 => x2.Name.LocalName == "privacy")
                            .Select(x2 => new CustomerLoginPrivacy
                            {
                                UsedByGral = (x2.Element(ns + "usedByGral")?.Value == "true") ? true : false,
                                UsedByOthers = (x2.Element(ns + "usedByOthers")?.Value == "true") ? true : false,
                                UsedForPromotions = (x2.Element(ns + "usedForPromotions")?.Value == "true") ? true : false,
                                UsedForStatistics = (x2.Element(ns + "usedForStatistics")?.Value == "true") ? true : false,
                            }).First(),
                       PointsCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsCharged")?.Value),
                       PointsUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsUsed")?.Value),
                       CardType = int.Parse(x1.Element(ns + "cardType")?.Value),
                       LanguageId = Utilities.Savelong(x1.Element(ns + "languageId")?.Value),
                       PointsChargedCount = Utilities.ConvertDouble(x1.Element(ns + "pointsChargedCount")?.Value),
                       PointsUsedCount = Utilities.ConvertDouble(x1.Element(ns + "pointsUsedCount")?.Value),
                       PointsStatusCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsStatusCharged")?.Value),
                       PointsMLMCharged = Utilities.ConvertDouble(x1.Element(ns + "pointsMLMCharged")?.Value),
                       PointsStatusUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsStatusUsed")?.Value),
                       PointsMLMUsed = Utilities.ConvertDouble(x1.Element(ns + "pointsMLMUsed")?.Value),
                       CreditsCharged = Utilities.ConvertDouble(x1.Element(ns + "creditsCharged")?.Value),
                       CreditsUsed = Utilities.ConvertDouble(x1.Element(ns + "creditsUsed")?.Value),
                       CreditsGiftCharged = Utilities.ConvertDouble(x1.Element(ns + "creditsGiftCharged")?.Value),
                       MailContactData = x1.Element(ns + "mailContactData")?.Value,
                       MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                       TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                       FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                       Address = x1.Element(ns + "address")?.Value,
                       AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                       AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                       Zip = x1.Element(ns + "zip")?.Value,
                       CustomerInformationToExpired = x1.Descendants(ns + "customerInformationToExpired")
                                .Select(x2 => new CustomerInformationToExpired
                                {
                                    PointToExpire = Utilities.ConvertDouble(x2.Element(ns + "pointToExpire").Value),
                                    PeriodoForeignId = x2.Element(ns + "periodoForeignid").Value
                                }).First(),
                       GeoLat = Utilities.ConvertDouble(x1.Element(ns + "geo_lat")?.Value),
                       GeoLong = Utilities.ConvertDouble(x1.Element(ns + "geo_long")?.Value),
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
                       TotalManualDischargedPoints = Utilities.ConvertDouble(x1.Element(ns + "totalManualDischargedPoints")?.Value),
                       TotalDischargedPointsInSale = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInSale")?.Value),
                       TotalDischargedPointsInExchanged = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInExchanged")?.Value),
                       TotalDischargedPointsInTransfer = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInTransfer")?.Value),
                   }).First()
              }).First();
        }
    }
}
