/*
 * Fetches the shops of a dealer, one page at a time when paging is given. Body puts the session in
 * the request namespace and the dealer's fields in a second one (fid1, BACK_OFFICE_NS2). It leaves
 * out foreignId and dealerId when they are null and appends the paging block from
 * Pagination.toXMLString. HandleResonde maps every shops element of the reply to a Shop and reads
 * the reply's paging state back into a Pagination, both with their fields in BACK_OFFICE_NS2.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using WSClient.BackOffice.Response;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    public class GetShopsByDealerRQ: BackOfficeRQ<GetShopsByDealerRP>
    {
        public long CustomerId { get; set; }
        /// <summary>
        /// Optional; null leaves foreignId out of the dealer block, just as a null DealerId leaves
        /// out dealerId.
        /// </summary>
        public long? ForeignId { get; set; }
        public long? DealerId { get; set; }
        public long CampaignId { get; set; }
        public string Card { get; set; }
        /// <summary>
        /// Optional; null sends no paging element.
        /// </summary>
        public Pagination Pagination { get; set; }

        public GetShopsByDealerRQ() : base() { }

        protected override string Body()
        {
            // {0} and {1} are the two namespaces, {2} the session, {3} to {7} the dealer fields
            // and {8} the paging XML. CustomerId and CampaignId are always written, even when 0,
            // and Card is escaped.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}' xmlns:fid1='{1}'>
                    <soapenv:Header/>
                    <soapenv:Body>
                        <fid:GetShopsByDealerRequest>
                            <fid:sessionID>{2}</fid:sessionID>
                            <fid:dealer>
                            <fid1:customerId>{3}</fid1:customerId>
                            {4}
                            {5}
                            <fid1:campaignId>{6}</fid1:campaignId>
                            <fid1:card>{7}</fid1:card>
                            </fid:dealer>
                            {8}
                        </fid:GetShopsByDealerRequest>
                    </soapenv:Body>
                </soapenv:Envelope>"
                , Settings.Shared.BACK_OFFICE_NS
                , Settings.Shared.BACK_OFFICE_NS2
                , SessionID
                , CustomerId
                , ForeignId.HasValue ? string.Format("<fid1:foreignId>{0}</fid1:foreignId>", ForeignId.Value) : ""
                , DealerId.HasValue ? string.Format("<fid1:dealerId>{0}</fid1:dealerId>", DealerId.Value) : ""
                , CampaignId
                , SecurityElement.Escape(Card)
                , Pagination != null ? Pagination.toXMLString() : "");
        }

        protected override GetShopsByDealerRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";
            // Wrapper elements (answerCode, shops) live in BACK_OFFICE_NS, while every shop and
            // paging field lives in BACK_OFFICE_NS2.
            string ns2 = "{" + Settings.Shared.BACK_OFFICE_NS2 + "}";
            return (from c in doc.Descendants()
                    where c.Name.LocalName == "GetShopsByDealerResponse"
                    select new GetShopsByDealerRP()
                    {
                        AnswerCode = int.Parse(c.Element(ns + "answerCode").Value),
                        Shops = (from resp in c.Descendants(ns + "shops")
                                 select new Shop()
                                 {
                                     Id = long.Parse(resp.Element(ns2 + "id").Value),
                                     ForeignId = long.Parse(resp.Element(ns2 + "foreignId").Value),
                                     Name = resp.Element(ns2 + "name").Value,
                                     Description = resp.Element(ns2 + "description").Value,
                                     CompanyName = resp.Element(ns2 + "companyName").Value,
                                     Country = long.Parse(resp.Element(ns2 + "country").Value),
                                     GeoLevel1 = long.Parse(resp.Element(ns2 + "geoLevel1").Value),
                                     GeoLevel2 = long.Parse(resp.Element(ns2 + "geoLevel2").Value),
                                     GeoLevel3 = long.Parse(resp.Element(ns2 + "geoLevel3").Value),
                                     GeoLevel4 = long.Parse(resp.Element(ns2 + "geoLevel4").Value),
                                     GeoLevel5 = long.Parse(resp.Element(ns2 + "geoLevel5").Value),
                                     Address = resp.Element(ns2 + "address").Value,
                                     GeoLat = Utilities.ConvertDouble(resp.Element(ns2 + "geoLat").Value),
                                     GeoLong = Utilities.ConvertDouble(resp.Element(ns2 + "geoLong").Value),
                                     ContactName = resp.Element(ns2 + "contactName").Value,
                                     LocalCurrency = int.Parse(resp.Element(ns2 + "localCurrency").Value),
                                     AddressNumber = resp.Element(ns2 + "addressNumber").Value,
                                     Zip = resp.Element(ns2 + "zip").Value,
                                     TaxNumber = resp.Element(ns2 + "taxNumber").Value,
                                     Telephone = resp.Element(ns2 + "telephone").Value,
                                     ContactTelephone = resp.Element(ns2 + "contactTelephone").Value,
                                     ShopType = resp.Element(ns2 + "shopType").Value,
                                     shopCategory1 = int.Parse(resp.Element(ns2 + "shopCategory1").Value),
                                     shopCategory2 = int.Parse(resp.Element(ns2 + "shopCategory2").Value)
                                 }).ToList(),
                        Pagination = (from resp in c.Descendants()
                                      where resp.Name.LocalName == "pagination"
                                      select new Pagination()
                                      {
                                          InitLimit = int.Parse(resp.Element(ns2 + "initLimit").Value),
                                          RowCount = int.Parse(resp.Element(ns2 + "rowCount").Value),
                                          RecordsTotal = int.Parse(resp.Element(ns2 + "recordsTotal").Value),
                                          ActualPage = int.Parse(resp.Element(ns2 + "actualPage").Value),
                                          TotalPages = int.Parse(resp.Element(ns2 + "totalPages").Value),
                                      }).First()
                    }).First();
        }
    }

}
