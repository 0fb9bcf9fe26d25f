using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using static WSClient.Settings;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    //Clase que se utiliza para comunicar venta off-line
    public class OfflineSaleByCardRQ : CustomerAreaRQ<OfflineSaleByCardRP>
    {
        //Número de tarjeta
        public string Card { get; set; }
        //Teléfono del cliente
        public string Mobile { get; set; }
        //Indica el email del cliente
        public string Email { get; set; }
        //Indica el documento de identidad
        public string IdentityCard { get; set; }
        //Indica las monedas a descontar
        public double? DischargedCredits { get; set; }
        //Indica el descuento en puntos de la venta
        public int? DischargedPoints { get; set; }
        //Indica el importe total de venta
        public double? TotalMoney { get; set; }
        //Indica el identificador del ticket en el PDV (debe ser único)
        public long? TicketID { get; set; }
        //Indica el identificador del vale en el PDV
        public long? VoucherID { get; set; }
        //Indica el identificador del PDV
        public long? NodeId { get; set; }
        /// <summary>
        /// Sent as foreignID on every request, as an empty element when null.
        /// </summary>
        public long? ForeignId { get; set; }
        //Indica las notas sobre la venta
        public string Notes { get; set; }
        //Indica el identificador del vendedor
        public int? OperatorForeignId { get; set; }
        //Indica la fecha-hora del PDV
        public DateTime? LocalTime { get; set; }
        //Indica la lista de productos del ticket
        public List<SaleProduct> ProductList { get; set; }

        public OfflineSaleByCardRQ():base()
        {

        }

        

        /// <summary>
        /// Escapes XML special characters in free-text fields such as card, notes and product code.
        /// </summary>
        private static string XmlText(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// TicketID, VoucherID, OperatorForeignId and paymentMethod sit inside XML comments, so
        /// their values appear in the text but the service never reads them as elements.
        /// </summary>
        protected override string Body()
        {
            // totalMoney and price use "#0.000", so 12.5 becomes "12.500" and 0 becomes "0.000".
            // The decimal separator is always a point (invariant culture). A null TotalMoney gives an empty
            // element, and nodeId is likewise always written.
            var body = $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Shared.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:OfflineSaleByCardRequest>
                                 <fid:sessionID>{Session}</fid:sessionID>
                             <fid:card>{XmlText(Card)}</fid:card>
                             {(Mobile != null ? $"<fid:mobile>{XmlText(Mobile)}</fid:mobile>" : "")}
                             {(Email != null ? $"<fid:email>{XmlText(Email)}</fid:email>" : "")}
                             {(IdentityCard != null ? $"<fid:identityCard>{XmlText(IdentityCard)}</fid:identityCard>" : "")}
                             <fid:nodeId>{NodeId}</fid:nodeId>
                             {(DischargedCredits != null ? $"<fid:dischargedCredits>{DischargedCredits.Value.ToString(CultureInfo.InvariantCulture)}</fid:dischargedCredits>" : "")}
                             {(DischargedPoints != null ? $"<fid:dischargedPoints>{DischargedPoints.Value}</fid:dischargedPoints>" : "")}
                             <fid:totalMoney>{TotalMoney?.ToString("#0.000", CultureInfo.InvariantCulture)}</fid:totalMoney>
                             <!--<fid:ticketID>{TicketID}</fid:ticketID>-->
                             <!--<fid:voucherID>{VoucherID}</fid:voucherID>-->
                             <!--<fid:operatorForeignId>{OperatorForeignId}</fid:operatorForeignId>-->
                                 
                                 <!--<fid:paymentMethod>
                                    <fid:id>?</fid:id>
                                    <fid:foreignId>?</fid:foreignId>
                                    <fid:code>?</fid:code>
                                    <fid:money>?</fid:money>
                                 </fid:paymentMethod>-->

                                 <fid:foreignID>{ForeignId}</fid:foreignID>";

            // A null or empty ProductList sends no productList elements, and each
            // product becomes one productList entry in list order.
            foreach(SaleProduct sp in ProductList ?? new List<SaleProduct>())
            {
                body += $@"<fid:productList>
                                                    <fid:code>{XmlText(sp.Code)}</fid:code>
                                                    <fid:price>{sp.Price.ToString("#0.000", CultureInfo.InvariantCulture)}</fid:price>
                                                    <fid:amount>{sp.Amount.ToString(CultureInfo.InvariantCulture)}</fid:amount>
                                                    <fid:saleTicketId>{(sp.SaleTicketId != null ? $"{sp.SaleTicketId.Value}" : "")}</fid:saleTicketId>
                                                 </fid:productList>";
            }

            // LocalTime is sent without an offset or milliseconds, in the form
            // yyyy-MM-ddTHH:mm:ss. Null gives an empty element.
            body += $@"<fid:localTime>{(LocalTime != null ? LocalTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) : "")}</fid:localTime>
                                 <fid:notes>{XmlText(Notes)}</fid:notes>
                                 </fid:OfflineSaleByCardRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";

            return body;

        }

        /// <summary>
        /// Requires a customer element with pointsCharged inside it. Without them the chained
        /// Element(...).Value throws NullReferenceException, unlike the ?. lookups used elsewhere.
        /// </summary>
        protected override OfflineSaleByCardRP HandleResonde(string responseString)
        {
            var xDoc = XDocument.Parse(responseString);

            var ns = "{" + Shared.CUSTOMER_AREA_NS + "}";
            return xDoc.Descendants()
                    .Where(x => x.Name.LocalName == "OfflineSaleByCardResponse")
                    .Select(x => new OfflineSaleByCardRP
                    {
                        AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                        Customer_PointsCharged = Utilities.ConvertDouble(x.Element(ns + "customer").Element(ns + "pointsCharged").Value)
                    }).First();
                    
        }

    }
}
