/*
 * Fetches the shops for the session and returns them in GetShopsBySellerDealerRP; Body writes the
 * request with optional pagination, and HandleResonde reads the answer code and shop list.
 */
using System;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
   public class GetShopsBySellerDealerRQ : CustomerAreaRQ<GetShopsBySellerDealerRP>
   {
      public Pagination Pagination { get; set; }

      public GetShopsBySellerDealerRQ() : base() { }

      protected override String Body()
      {
         // The session goes in a sessionID element here, not session as in the prize and shop
         // requests; a null Pagination leaves paging out.
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetShopsBySellerDealerRequest>
                             <fid:sessionID>{Session}</fid:sessionID>
                             {(Pagination != null ? Pagination.toXMLString() : "")} 
                          </fid:GetShopsBySellerDealerRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
      }

      /// <summary>
      /// Shops match on the namespace-qualified name, so shops elements in any other namespace are
      /// skipped; id and name are required, description may be absent. No pagination is read back
      /// even when one was sent, and First throws when no response element exists.
      /// </summary>
      protected override GetShopsBySellerDealerRP HandleResonde(String responseString)
      {
         var doc = System.Xml.Linq.XDocument.Parse(responseString);
         var parentNS = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

         return (from response in doc.Descendants().Where(x => x.Name.LocalName == "GetShopsBySellerDealerResponse")
                 select new GetShopsBySellerDealerRP()
                 {
                    AnswerCode = Int32.Parse(response.Element(parentNS + "answerCode").Value),
                    Shops = response.Elements(parentNS + "shops").Select(x => new Shop()
                    {
                       Id = Int64.Parse(x.Element(parentNS + "id").Value),
                       Name = x.Element(parentNS + "name").Value,
                       Description = x.Element(parentNS + "description")?.Value
                    }).ToList()
                 }).First();
      }
   }
}
