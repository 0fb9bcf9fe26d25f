/*
 * Requests a customer's redeemable prizes from the customer-area SOAP service and maps the reply
 * into a GetPrizesByCustomerRP. Body writes the session ID, only those optional filters that are
 * set, and an optional pagination fragment. HandleResonde loads the reply with character checking
 * off and locates GetPrizesByCustomerResponse by local name. It then builds one PrizeCustomer per
 * prizeList child, each with its category, flags, extra images and first promotion. Most prize
 * fields are read without a null guard, so a reply lacking one throws rather than yielding a
 * partial object.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Common;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetPrizesByCustomerRQ : CustomerAreaRQ<GetPrizesByCustomerRP>
    {
        /// <summary>
        /// A null filter drops its element from the request entirely; a set value sends it.
        /// </summary>
        public long? CatalogId { get; set; }
        public long? PrizeID { get; set; }
        public long? CategoryId { get; set; }
        /// <summary>
        /// Booleans must reach the service as lowercase true or false, because bool.ToString()
        /// produces "True"/"False", which xsd:boolean does not accept.
        /// </summary>
        public bool? PrizeEnabled { get; set; }
        public string PrizeCode { get; set; }
        public bool? UseBalanceCustomer { get; set; }
        public Pagination Pagination { get; set; }


        public GetPrizesByCustomerRQ() : base() { }

        protected override string Body()
        {
            // Each conditional yields either a whole element or an empty string. For example,
            // CatalogId = 5 gives <fid:catalogId>5</fid:catalogId>, while a null CatalogId leaves
            // that line blank.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetPrizesByCustomerRequest>
                                 <fid:sessionID>{Session}</fid:sessionID>
                                 {(CatalogId.HasValue ? $"<fid:catalogId>{CatalogId.Value}</fid:catalogId>" : "")}
                                 {(PrizeID.HasValue ? $"<fid:prizeID>{PrizeID.Value}</fid:prizeID>" : "")}
                                 {(CategoryId.HasValue ? $"<fid:categoryId>{CategoryId.Value}</fid:categoryId>" : "")}
                                 {(PrizeEnabled.HasValue ? "<fid:prizeEnabled>" + (PrizeEnabled.Value ? "true" : "false") + "</fid:prizeEnabled>" : "")}
                                 {(PrizeCode != null ? "<fid:prizeCode>" + PrizeCode + "</fid:prizeCode>" : "")}
                                 {(UseBalanceCustomer.HasValue ? $"<fid:useBalanceCustomer>{UseBalanceCustomer.Value.ToLowerString()}</fid:useBalanceCustomer>" : "")}
                                 {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetPrizesByCustomerRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override GetPrizesByCustomerRP HandleResonde(string responseString)
        {
            XDocument doc;
            // CheckCharacters = false stops the reader from rejecting characters outside the XML
            // character range, so such characters in prize text do not abort loading.
            XmlReaderSettings reader_settings = new XmlReaderSettings
            {
                CheckCharacters = false
            };

            // XDocument.Load reads the whole input before the using blocks dispose the XmlReader
            // and then the StringReader.
            using (var sr = new StringReader(responseString))
                using (var reader = XmlReader.Create(sr, reader_settings))
                    doc = XDocument.Load(reader);

            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // A missing GetPrizesByCustomerResponse makes the final First() throw
            // InvalidOperationException.
            return doc.Descendants()
                        .Where(x => x.Name.LocalName == "GetPrizesByCustomerResponse")
                        .Select(x => new GetPrizesByCustomerRP
                        {
                            AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                            PrizeList = x.Elements()
                                .Where(x1 => x1.Name.LocalName == "prizeList").Select(x1 => new PrizeCustomer
                                {
                                    Id = long.Parse(x1.Element(ns + "id").Value),
                                    Name = x1.Element(ns + "name").Value,
                                    Description = x1.Element(ns + "description")?.Value,
                                    Points = Utilities.ConvertDouble(x1.Element(ns + "points").Value),
                                    MoneyValue = Utilities.ConvertDouble(x1.Element(ns + "moneyValue").Value),
                                    Stock = long.Parse(x1.Element(ns + "stock").Value),
                                    MaxToExchange = int.Parse(x1.Element(ns + "maxToExchange").Value),
                                    Category = x1.Elements().Where(x2 => x2.Name.LocalName == "category").Select(x2 => new PrizeCategory
                                    {
                                        Id = long.Parse(x2.Element(ns + "id").Value),
                                        Description = x2.Element(ns + "description").Value,
                                        IdFather = long.Parse(x2.Element(ns + "idFather").Value),
                                        Order = int.Parse(x2.Element(ns + "order").Value),
                                        ImageFile = x2.Element(ns + "imageFile").Value,
                                        Flags = x2.Descendants().Where(x3 => x3.Name.LocalName == "flags")
                                        .Select(x3 => new PrizeCategoryFlag
                                        {
                                            Enabled = x3.Element(ns + "enabled").Value == "true",
                                            OutstandingPrizeCategory = x3.Element(ns + "outstandingPrizeCategory")?.Value == "true"
                                        }).First()
                                    }).FirstOrDefault(),
                                    PrizeCode = x1.Element(ns + "prizeCode").Value,
                                    Flags = x1.Elements().Where(x2 => x2.Name.LocalName == "flags")
                                        .Select(x2 => new CustomerPrizeFlag
                                        {
                                            Enabled = x2.Element(ns + "enabled").Value == "true",
                                            MixedPayment = x2.Element(ns + "mixedPayment").Value == "true",
                                            OnlyMoneyToPay = x2.Element(ns + "onlyMoneyToPay").Value == "true",
                                            OutstandingPrize = x2.Element(ns + "outstandingPrize").Value == "true",
                                            Seasonal = x2.Element(ns + "seasonal").Value == "true"
                                        }).FirstOrDefault(),
                                    PathImage = x1.Element(ns + "pathImage")?.Value,
                                    PathImageAbsolute = x1.Element(ns + "pathImageAbsolute")?.Value,
                                    PathVideoAbsolute = x1.Element(ns + "pathVideoAbsolute")?.Value,
                                    IssueDate = Utilities.ParseDate(x1.Element(ns + "issueDate").Value),
                                    ForeignId = Utilities.ConvertDouble(x1.Element(ns + "foreignId").Value),
                                    IdCatalog = long.Parse(x1.Element(ns + "idCatalog").Value),
                                    MinimunPointsEP = Utilities.ConvertDouble(x1.Element(ns + "minimunPointsEP").Value),
                                    ShippingCostLocal = Utilities.ConvertDouble(x1.Element(ns + "shippingCostLocal").Value),
                                    ShippingCostForeign = Utilities.ConvertDouble(x1.Element(ns + "shippingCostForeign").Value),
                                    Mark = x1.Element(ns + "mark")?.Value,
                                    SuggestedRetailPrice = Utilities.ConvertDouble(x1.Element(ns + "suggestedRetailPrice").Value),
                                    CurrencyId = long.Parse(x1.Element(ns + "currencyId").Value),
                                    CurrencySymbol = x1.Element(ns + "currencySymbol").Value,
                                    OtherImages = x1.Elements().Where(x2 => x2.Name.LocalName == "otherImages")
                                    .Select(x2 => new OtherImage
                                    {
                                        PathImage = x2.Element(ns + "pathImage").Value,
                                        PathImageAbsolute = x2.Element(ns + "pathImageAbsolute").Value,
                                        OrderImage = int.Parse(x2.Element(ns + "orderImage").Value)
                                    }).ToList(),
                                    CountSee = int.Parse(x1.Element(ns + "countSee").Value),
                                    CountRedention = int.Parse(x1.Element(ns + "countRedention").Value),
                                    Promotion = x1.Elements(ns + "promotions").Any()? 
                                        x1.Elements().Where(x2 => x2.Name.LocalName == "promotions")
                                        .Select(x2 => new PrizePromotion
                                        {
                                            Id = long.Parse(x2.Element(ns + "promotionID").Value),
                                            PromotionValue = Utilities.ConvertDouble(x2.Element(ns + "promotionPrizes").Element(ns + "valuePrize").Value),
                                        }).First() : null
                                }).ToList(),
                            Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
                            {
                                InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                                RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                                RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                                ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                                TotalPages = int.Parse(x1.Element(ns + "totalPages").Value)
                            }).First()
                        }).First();
        }
    }
}
