/*
 * Fetches the prize category list for a session from the customer-area SOAP service and maps it
 * into a GetPrizesCategoriesRP. Body sends the session ID and, when Pagination is set, its XML
 * fragment. HandleResonde parses the reply, finds GetPrizesCategoriesResponse by local name and
 * turns each direct categoryList child into a PrizeCategory.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetPrizesCategoriesRQ : CustomerAreaRQ<GetPrizesCategoriesRP>
    {
        public Pagination Pagination { get; set; }

        public GetPrizesCategoriesRQ() : base() { }

        protected override string Body()
        {

			// With a null Pagination, the request carries only the sessionID element.
			return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetPrizesCategoriesRequest>
                             <fid:sessionID>{Session}</fid:sessionID>
                             {(Pagination != null ? Pagination.toXMLString() : "")} 
                          </fid:GetPrizesCategoriesRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
		}
        protected override GetPrizesCategoriesRP HandleResonde(string responseString)
        {
            // Default parsing is used, so characters invalid in XML make Parse throw.
            XDocument doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // Only answerCode and the categories are read back, with no pagination. First() throws
            // when the response element is missing.
            return doc.Descendants()
                .Where(x => x.Name.LocalName == "GetPrizesCategoriesResponse")
                .Select(x => new GetPrizesCategoriesRP
                {
                    AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                    CategoryList = x.Elements()
                    .Where(x1 => x1.Name.LocalName == "categoryList")
                    .Select(x1 => new PrizeCategory
                    {
                        Id = int.Parse(x1.Element(ns + "id").Value),
                        Description = x1.Element(ns + "description").Value,
                        IdFather = long.Parse(x1.Element(ns + "idFather").Value),
                        Order = int.Parse(x1.Element(ns + "order").Value),
                        ImageFile = x1.Element(ns + "imageFile").Value,
                        Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags")
                        .Select(x2 => new PrizeCategoryFlag
                        {
                            Enabled = x2.Element(ns + "enabled").Value == "true",
                            OutstandingPrizeCategory = x2.Element(ns + "outstandingPrizeCategory")?.Value == "true"
                        }).First()
                    }).ToList()
                }).First();
        }

    }
}
