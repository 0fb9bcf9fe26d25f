/*
 * Sends an ExchangeExternalTransfer request that carries the session, notes, a catalog id and a
 * point amount. The reply becomes an ExchangeExternalTransferRP with the answer code and the
 * customer's data. Body builds the envelope from the properties, and HandleResonde reads the first
 * ExchangeExternalTransferResponse and maps its customer child into a CustomerLogin.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Request para el método Exchange External Transfer del apartado de WSClient.CustomerArea.
    /// </summary>
    public class ExchangeExternalTransferRQ : CustomerAreaRQ<ExchangeExternalTransferRP>
    {
        public String Notes { get; set; }
        public int CatalogId { get; set; }
        public double Points { get; set; }
        /// <summary>
        /// Definición del Http Body.
        /// </summary>
        /// <returns>SOAP Envelope con información según los parámetros para el WS ExchangeExternalTransfer</returns>
        protected override string Body()
        {
            // Points is written with the invariant culture, so the decimal separator is always
            // a point. Session and Notes are
            // escaped; the numbers are not.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>
                            <fid:ExchangeExternalTransferRequest>
                                <fid:session>{SecurityElement.Escape(Session)}</fid:session>
                                <fid:notes>{SecurityElement.Escape(Notes)}</fid:notes>
                                <fid:exchangeableTransferExterna>
                                    <fid:catalogId>{CatalogId}</fid:catalogId>
                                    <fid:points>{Points.ToString(CultureInfo.InvariantCulture)}</fid:points>
                                 </fid:exchangeableTransferExterna>
                            </fid:ExchangeExternalTransferRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override ExchangeExternalTransferRP HandleResonde(string responseString)
        {
            // Malformed XML in the reply makes XDocument.Parse throw before any mapping happens.
            XDocument xmldoc = XDocument.Parse(responseString);
            // Child fields are matched by this namespace-qualified name, while the response and
            // customer elements are matched by local name only, whatever their namespace.
            string xmlns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
            // The customer is searched for only among the direct children of the response element.
            // Its First throws when no customer child is present, so a reply carrying just an
            // answer code cannot be parsed.
            return
                (from aux in xmldoc.Descendants() where aux.Name.LocalName == "ExchangeExternalTransferResponse"
                 select new ExchangeExternalTransferRP()
                 { AnswerCode = Int32.Parse(aux.Element(xmlns + "answerCode").Value),
                   Customer = (from x in aux.Elements() where x.Name.LocalName == "customer"
                               select new CustomerLogin() {
                                   // Each customer field uses ?. so a missing element becomes null
                                   // instead of throwing. Birthdate is null when absent and is
                                   // otherwise parsed by Utilities.ParseDate. BalancePoints and
                                   // GeoLevel1 pass the raw text, possibly null, to
                                   // Utilities.ConvertDouble and Utilities.Savelong.
                                   Id = x.Element(xmlns + "id")?.Value,
                                   Card = x.Element(xmlns + "card")?.Value,
                                   IdentityCard = x.Element(xmlns + "identityCard")?.Value,
                                   Category = x.Element(xmlns + "category")?.Value,
                                   Name = x.Element(xmlns + "name")?.Value,
                                   Surname = x.Element(xmlns + "surname")?.Value,
                                   Birthdate = (x.Element(xmlns + "birthdate")?.Value ==  null) ? (DateTime?) null : Utilities.ParseDate(x.Element(xmlns + "birthdate")?.Value),
                                   UserName = x.Element(xmlns + "userName")?.Value,
                                   MailContactData = x.Element(xmlns + "mailContactData")?.Value,
                                   MobileContactData = x.Element(xmlns + "mobileContactData")?.Value,
                                   TelephoneContactData = x.Element(xmlns + "telephoneContactData")?.Value,
                                   BalancePoints = Utilities.ConvertDouble(x.Element(xmlns + "balance_points")?.Value),
                                   GeoLevel1 = Utilities.Savelong(x.Element(xmlns + "geoLevel1")?.Value)
                               }).First()
                }).First();
        }
    }
}
