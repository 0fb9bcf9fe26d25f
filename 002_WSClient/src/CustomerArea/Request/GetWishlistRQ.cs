/*
 * Fetches the session's wishlist and returns its prizes and paging state in GetWishlistRP. Body
 * sends the session and optional pagination; HandleResonde maps each prizes element to a
 * PrizeWishList and reads back the pagination block, which must be present.
 */
using System;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
   public class GetWishlistRQ : CustomerAreaRQ<GetWishlistRP>
   {
      /// <summary>
      /// A public field rather than a property like the other requests' Pagination; null omits the
      /// paging element from the request.
      /// </summary>
      public Pagination Pagination;

      public GetWishlistRQ() : base() { }

      protected override String Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:GetWishlistRequest>   
                                <fid:session>{Session}</fid:session>
                                {(Pagination != null ? Pagination.toXMLString() : "")}
                            </fid:GetWishlistRequest>                  
                        </soapenv:Body>
                    </soapenv:Envelope>";
      }

      /// <summary>
      /// id, code, catalogId, name, points and moneyValue are required, while description and
      /// pathImage may be absent; id is parsed as Int32 and catalogId as Int64. First throws when
      /// no GetWishlistResponse element exists.
      /// </summary>
      protected override GetWishlistRP HandleResonde(String responseString)
      {
         var doc = System.Xml.Linq.XDocument.Parse(responseString);
         var parentNS = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

         return (from response in doc.Descendants().Where(x => x.Name.LocalName == "GetWishlistResponse")
                 select new GetWishlistRP()
                 {
                    AnswerCode = Int32.Parse(response.Element(parentNS + "answerCode").Value),
                    PrizeList = response.Elements().Where(x => x.Name.LocalName == "prizes").Select(x => new PrizeWishList()
                    {
                       Id = Int32.Parse(x.Element(parentNS + "id").Value),
                       Code = x.Element(parentNS + "code").Value,
                       CatalogId = Int64.Parse(x.Element(parentNS + "catalogId").Value),
                       Name = x.Element(parentNS + "name").Value,
                       Description = x.Element(parentNS + "description")?.Value,
                       PathImage = x.Element(parentNS + "pathImage")?.Value,
                       Points = Common.Utilities.ConvertDouble(x.Element(parentNS + "points").Value),
                       MoneyValue = Common.Utilities.ConvertDouble(x.Element(parentNS + "moneyValue").Value)
                    }).ToList(),
                    Pagination = (from xPagination in response.Descendants().Where(x => x.Name.LocalName == "pagination")
                                     select new Pagination()
                                     {
                                        // As in the prize request, pagination is found among all
                                        // descendants, InitLimit is spelled with a capital I, and
                                        // First throws when no pagination element exists, failing
                                        // the whole response.
                                        InitLimit = Int32.Parse(xPagination.Element(parentNS + "InitLimit").Value),
                                        RowCount = Int32.Parse(xPagination.Element(parentNS + "rowCount").Value),
                                        RecordsTotal = Int32.Parse(xPagination.Element(parentNS + "recordsTotal").Value),
                                        ActualPage = Int32.Parse(xPagination.Element(parentNS + "actualPage").Value),
                                        TotalPages = Int32.Parse(xPagination.Element(parentNS + "totalPages").Value)
                                     }).First()
                 }).First();
      }
   }
}
