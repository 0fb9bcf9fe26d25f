/*
 * Builds a SOAP request that asks the customer-area service for a session's exchange codes, and
 * turns the XML reply into a GetExchangeCodesRP. The request carries the inherited Session and can
 * carry a Pagination. Body produces the outgoing envelope and HandleResonde maps the response,
 * with each nested exchange code, prize, flag set, category, shipping cost and tracking record,
 * onto model objects. Both are overrides, so the base CustomerAreaRQ class decides when they are
 * called.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request {
    /// <summary>
    /// The generic argument ties this request to its response type, which HandleResonde returns.
    /// </summary>
    public class GetExchangeCodesRQ : CustomerAreaRQ<GetExchangeCodesRP> {
        /// <summary>
        /// Optional paging for the query. When it is null, Body sends no paging element at all.
        /// </summary>
        public Pagination Pagination { get; set; }
        /// <summary>
        /// Only runs the base constructor, so Pagination starts out null until a caller sets it.
        /// </summary>
        public GetExchangeCodesRQ () : base () {
        }
        /// <summary>
        /// The envelope is built by plain string concatenation. The fid prefix is bound to
        /// Settings.Shared.CUSTOMER_AREA_NS, the same namespace HandleResonde uses to read the
        /// reply.
        /// </summary>
        protected override String Body() {
            // Session and the text from Pagination.toXMLString are placed verbatim inside the
            // request element. A null Pagination puts an empty string there.
            return "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS + "'>\n                       <soapenv:Header/>\n                       <soapenv:Body>\n                          <fid:GetExchangeCodesRequest>\n                             <fid:session>" + Session +"</fid:session>\n                             "+ (Pagination != null ? Pagination.toXMLString() : "") + "\n                          </fid:GetExchangeCodesRequest>\n                       </soapenv:Body>\n                    </soapenv:Envelope>";
        }
        /// <summary>
        /// Builds the result in a single query with the following parsing rules. Elements read with
        /// ?.Value (deliverDate, description, pathImage, shippingDocumentNbr) may be missing. Any
        /// other missing element throws NullReferenceException, and bad numeric text makes
        /// Int32.Parse or Int64.Parse throw. A boolean is true only for the exact text "true", so
        /// "True" or "1" gives false. A nested object chosen with FirstOrDefault is null when its
        /// element is absent.
        /// </summary>
        protected override GetExchangeCodesRP HandleResonde(String responseString) {
            // XDocument.Parse throws if the response string is not well-formed XML.
            var xdoc = XDocument.Parse (responseString);
            // Uses the "{namespace}" form, so adding a local name to it yields a
            // namespace-qualified XName, as in ns + "answerCode".
            var ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
            // The response element, the exchange-level flags and pagination are matched by local
            // name in any namespace, while every other element must be in ns. A missing response
            // or pagination element makes First throw. exchangeCode is searched at any depth, but
            // prize is searched only among direct children. For example, two exchangeCode elements
            // with three prize children each produce an ExchangeCodeList of 2 and a PrizeList of 3
            // per code.
            return xdoc.Descendants().Where(d => d.Name.LocalName == "GetExchangeCodesResponse").Select(x => new GetExchangeCodesRP {
                AnswerCode = Int32.Parse (x.Element (ns + "answerCode").Value),
                ExchangeCodeList = x.Descendants (ns + "exchangeCode").Select (x1 => new ExchangeCode {
                   Id = Int64.Parse (x1.Element (ns + "id").Value),
                   Code = x1.Element(ns + "code").Value,
                   Flag = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new ExchangeFlag {
                       Flags = Int32.Parse(x2.Element (ns + "flags").Value),
                       Enabled = x2.Element (ns + "enabled").Value == "true",
                       RetiredAllPrizes = x2.Element (ns + "retiredAllPrizes").Value == "true"
                   }).FirstOrDefault(),
                   PrizeList = x1.Elements (ns + "prize").Select (x2 => new PrizeExchangeCode {
                       Id = Int64.Parse (x2.Element (ns + "id").Value),
                       ExchangeDate = Utilities.ParseDate(x2.Element (ns + "exchangeDate").Value),
                       DeliverDate = Utilities.ParseDate(x2.Element (ns + "deliverDate")?.Value),
                       Flags = x2.Elements(ns + "flags").Select(x3 => new PrizeExchangeFlag {
                           Flags = Int32.Parse (x3.Element (ns + "flags").Value),
                           AvailableForRetirement = x3.Element(ns + "availableForRetirement").Value == "true",
                           Ordered = x3.Element(ns + "ordered").Value == "true",
                           Retired = x3.Element(ns + "retired").Value == "true",
                           SentToShop = x3.Element(ns + "sentToShop").Value == "true",
                           InStock = x3.Element(ns + "inStock").Value == "true",
                           Confirmed = x3.Element(ns + "confirmed").Value == "true",
                           ReturnedForDamage = x3.Element(ns + "returnedForDamage").Value == "true",
                           NotDeliveredCustomerMissing = x3.Element(ns + "notDeliveredCustomerMissing").Value == "true",
                           InTransit = x3.Element(ns + "inTransit").Value == "true"
                       }).FirstOrDefault(),
                       Points = Utilities.ConvertDouble(x2.Element (ns + "points").Value),
                       MoneyUsed = Utilities.ConvertDouble(x2.Element (ns + "moneyUsed").Value),
                       Quantity = Int32.Parse (x2.Element (ns + "quantity").Value),
                       Prize = x2.Elements(ns + "prize").Select(x3 => new ExchangePrize2 {
                           Id = Int64.Parse (x3.Element (ns + "id").Value),
                           Name = x3.Element(ns + "name").Value,
                           Description = x3.Element(ns + "description")?.Value,
                           Points = Utilities.ConvertDouble(x3.Element (ns + "points").Value),
                           MoneyValue = Utilities.ConvertDouble(x3.Element (ns + "moneyValue").Value),
                           Stock = Int32.Parse(x3.Element (ns + "stock").Value),
                           MaxToExchange = Int32.Parse(x3.Element (ns + "maxToExchange").Value),
                           PrizeCode = x3.Element (ns + "prizeCode").Value,
                           Category = x3.Elements(ns + "category").Select(x4 => new PrizeExchangeCategory {
                               Id = Int32.Parse (x4.Element (ns + "id").Value),
                               Description = x4.Element (ns + "description").Value,
                               IdFather = Int32.Parse (x4.Element (ns + "idFather").Value),
                               Order = Int32.Parse (x4.Element (ns + "order").Value),
                               ImageFile = x4.Element (ns + "imageFile").Value
                           }).FirstOrDefault(),
                           Flags = x3.Elements(ns + "flags").Select(x4 => new PrizeExchangeFlag1 {
                               Enabled = x4.Element (ns + "enabled").Value == "true",
                               MixedPayment = x4.Element (ns + "mixedPayment").Value == "true",
                               OnlyMoneyToPay = x4.Element (ns + "onlyMoneyToPay").Value == "true",
                               OutstandingPrize = x4.Element (ns + "outstandingPrize").Value == "true"
                           }).FirstOrDefault(),
                           PathImage = x3.Element(ns + "pathImage")?.Value,
                           IssueDate = Utilities.ParseDate(x3.Element (ns + "issueDate").Value),
                           ForeignId = Utilities.ConvertDouble(x3.Element (ns + "foreignId").Value),
                           IdCatalog = Int32.Parse(x3.Element (ns + "idCatalog").Value),
                           MinimunPointsEP = Utilities.ConvertDouble(x3.Element (ns + "minimunPointsEP").Value),
                           ShippingCostLocal = Utilities.ConvertDouble(x3.Element (ns + "shippingCostLocal").Value),
                           ShippingCostForeign = Utilities.ConvertDouble(x3.Element (ns + "shippingCostForeign").Value),
                           SuggestedRetailPrice = Utilities.ConvertDouble(x3.Element (ns + "suggestedRetailPrice").Value),
                           CurrencyId = Int32.Parse(x3.Element (ns + "currencyId").Value),
                           CurrencySymbol = x3.Element (ns + "currencySymbol").Value
                       }).FirstOrDefault(),
                       Name = x2.Element (ns + "name").Value,
                       ShippingCost = x2.Descendants(ns + "shippingCost").Select(x3 => new ShippingCost {
                           ShippingCostValue = Utilities.ConvertDouble(x3.Element (ns + "shippingCost").Value),
                           ShippingTaxes = Utilities.ConvertDouble(x3.Element (ns + "shippingTaxes").Value)
                       }).FirstOrDefault(),
                       TrackingSend = x2.Descendants(ns + "trackingSend").Select(x3 => new TrackingSend {
                          ShippingDate = Utilities.ParseDate(x3.Element (ns + "shippingDate").Value),
                          ShippingDocumentNbr = x3.Element (ns + "shippingDocumentNbr")?.Value,
                          SendingCompany = x3.Element (ns + "sendingCompany").Value,
                          TrackingNumber = x3.Element (ns + "trackingNumber").Value
                       }).FirstOrDefault()
                   }).ToList()
                }).ToList(),
                Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination {
                    InitLimit = int.Parse (x1.Element (ns + "InitLimit").Value),
                    RowCount = int.Parse (x1.Element (ns + "rowCount").Value),
                    RecordsTotal = int.Parse (x1.Element (ns + "recordsTotal").Value),
                    ActualPage= int.Parse (x1.Element (ns + "actualPage").Value),
                    TotalPages= int.Parse (x1.Element (ns + "totalPages").Value)
                }).First()
            }).First();
        }
    }
}
