/*
 * Requests the promotions for the current session and maps the reply into GetPromotionsOfTargetRP.
 * Body sends nothing but the session, and HandleResonde reads the answer code and one Promotion
 * per promotions element.
 */
using System;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
   public class GetPromotionsOfTargetRQ : CustomerAreaRQ<GetPromotionsOfTargetRP>
   {
      public GetPromotionsOfTargetRQ() : base() { }

      protected override String Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetPromotionsOfTargetRequest>
                             <fid:session>{Session}</fid:session>
                          </fid:GetPromotionsOfTargetRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
      }

      /// <summary>
      /// Parses with XDocument.Parse at default settings. Only each promotion's id is required and
      /// is parsed as Int64; description, summaryText, fullText and urlImage use ?. and stay null
      /// when absent. First throws InvalidOperationException if no GetPromotionsOfTargetResponse
      /// element exists.
      /// </summary>
      protected override GetPromotionsOfTargetRP HandleResonde(String responseString)
      {
         var doc = System.Xml.Linq.XDocument.Parse(responseString);
         var parentNS = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

         return (from response in doc.Descendants().Where(x => x.Name.LocalName == "GetPromotionsOfTargetResponse")
                 select new GetPromotionsOfTargetRP()
                 {
                    AnswerCode = Int32.Parse(response.Element(parentNS + "answerCode").Value),
                    Promotions = response.Elements().Where(x => x.Name.LocalName == "promotions").Select(x => new Promotion()
                    {
                       Id = Int64.Parse(x.Element(parentNS + "id").Value),
                       Description = x.Element(parentNS + "description")?.Value,
                       SummaryText = x.Element(parentNS + "summaryText")?.Value,
                       FullText = x.Element(parentNS + "fullText")?.Value,
                       UrlImage = x.Element(parentNS + "urlImage")?.Value
                    }).ToList()
                 }).First();
      }
   }
}
