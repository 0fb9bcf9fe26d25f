/*
 * Builds a SOAP SaleByCardRequest describing a sale identified by card, mobile, email or identity
 * card. The request carries optional credit and point discharges, a total, several ids and a
 * product list. Body formats the fixed header fields, appends one productList element per product,
 * and then closes with notes. HandleResonde parses the answer code from SaleByCardResponse
 * independently of Body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class SaleByCardRQ : CustomerAreaRQ<SaleByCardRP>
    {
        /// <summary>
        /// Card, Mobile, Email and Notes are always written as elements, empty when null. XmlText
        /// returns null for them, and string.Format and concatenation write null as nothing.
        /// </summary>
        public string Card { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string IdentityCard { get; set; }
        /// <summary>
        /// Nullable numerics here are sent as empty elements when they have no value, rather than
        /// being left out. DischargedCredits uses its shortest invariant text, so 3.25 stays 3.25,
        /// with no fixed decimal count.
        /// </summary>
        public double? DischargedCredits { get; set; }
        public int? DischargedPoints { get; set; }
        public double? TotalMoney { get; set; }
        public long? TicketID { get; set; }
        public long? VoucherID { get; set; }
        public long? NodeId { get; set; }
        public long? ForeignId { get; set; }
        public string Notes { get; set; }
        public int? OperatorForeignId { get; set; }
        /// <summary>
        /// May be null; Body then sends no products.
        /// </summary>
        public List<SaleProduct> ProductList { get; set; }


        public SaleByCardRQ()
        {
        }

        /// <summary>
        /// Escapes a value's ToString text for XML content; null passes through as null.
        /// </summary>
        private static string XmlText(object value)
        {
            return SecurityElement.Escape(value?.ToString());
        }

        protected override string Body()
        {
            // Decimal values use the invariant culture, so a comma-decimal locale cannot turn 2.5
            // into 2,5. TotalMoney is fixed to three decimals, so 12.5 becomes 12.500, and a null
            // total formats to an empty element. NodeId is inserted raw, so a null NodeId also
            // writes an empty nodeId element.
            string body = string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:SaleByCardRequest>
                             <fid:sessionID>{1}</fid:sessionID>
                             <fid:card>{2}</fid:card>
                             <fid:mobile>{3}</fid:mobile>
                             <fid:email>{4}</fid:email>
                             <fid:identityCard>{5}</fid:identityCard>
                             <fid:nodeId>{6}</fid:nodeId>
                             <fid:dischargedCredits>{7}</fid:dischargedCredits>
                             <fid:dischargedPoints>{8}</fid:dischargedPoints>
                             <fid:totalMoney>{9}</fid:totalMoney>
                             <fid:ticketID>{10}</fid:ticketID>
                             <fid:voucherID>{11}</fid:voucherID>
                             <fid:operatorForeignId>{12}</fid:operatorForeignId>
                             
                             <!--<fid:paymentMethod>
                                <fid:id>?</fid:id>
                                <fid:foreignId>?</fid:foreignId>
                                <fid:code>?</fid:code>
                                <fid:money>?</fid:money>
                             </fid:paymentMethod>-->

                             <fid:foreignID>{13}</fid:foreignID>",
                                                    Settings.Shared.CUSTOMER_AREA_NS,
                                                    Session,
                                                    XmlText(Card),
                                                    XmlText(Mobile),
                                                    XmlText(Email),
                                                    IdentityCard != null ? XmlText(IdentityCard) : "",
                                                    NodeId,
                                                    DischargedCredits.HasValue ? DischargedCredits.Value.ToString(CultureInfo.InvariantCulture) : "",
                                                    DischargedPoints.HasValue ? DischargedPoints.Value.ToString() : "",
                                                    String.Format(CultureInfo.InvariantCulture, "{0:0.000}", TotalMoney),
                                                    TicketID.HasValue ? TicketID.Value.ToString() : "",
                                                    VoucherID.HasValue ? VoucherID.Value.ToString() : "",
                                                    OperatorForeignId.HasValue ? OperatorForeignId.Value.ToString() : "",
                                                    ForeignId.HasValue ? ForeignId.Value.ToString() : ""
                                                    );

            // A null or empty ProductList sends no productList elements.
            foreach (SaleProduct product in this.ProductList ?? new List<SaleProduct>())
            {
                // Each product repeats as its own productList element, with price and amount kept
                // to three decimal places, with a point and no group separators.
                body += @"<fid:productList>
                                <fid:code>" + XmlText(product.Code) + @"</fid:code>
                                <fid:price>" + String.Format(CultureInfo.InvariantCulture, "{0:0.000}", product.Price) + @"</fid:price>
                                <fid:amount>" + String.Format(CultureInfo.InvariantCulture, "{0:0.000}", product.Amount) + @"</fid:amount>
                                <fid:saleTicketId>" + (product.SaleTicketId.HasValue ? String.Format("{0}", product.SaleTicketId.Value) : "") + @"</fid:saleTicketId>
                             </fid:productList>";
            }

            // Notes is written after all productList elements, so products sit between foreignID
            // and notes.
            body += @"<fid:notes>" + XmlText(this.Notes) + @"</fid:notes>
                          </fid:SaleByCardRequest>
                       </soapenv:Body>
                   </soapenv:Envelope>";

            return body;

        }

        protected override SaleByCardRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // Reads answerCode under CUSTOMER_AREA_NS from the first SaleByCardResponse element.
            // First throws if that element is absent, and int.Parse throws on a null answerCode.
            return doc.Descendants().Where(x => x.Name.LocalName == "SaleByCardResponse").Select(x => new SaleByCardRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value)


            }).First();

        }
    }



}
