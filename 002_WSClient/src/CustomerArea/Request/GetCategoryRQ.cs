/*
 * Requests one category by id and parses the reply into a GetCategoryRP with a single Category
 * holding Id and Name. Body sends Session and CategoryId, and HandleResonde reads the first
 * GetCategoryResponse and its first categoryDTO.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetCategoryRQ : CustomerAreaRQ<Response.GetCategoryRP>
    {
        /// <summary>
        /// Sent as text without checks: a null value interpolates as an empty categoryId element,
        /// and no numeric format is enforced before sending.
        /// </summary>
        public String CategoryId { get; set; }

        public GetCategoryRQ() : base() { }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                        <fid:GetCategoryRequest>   
                            <fid:session>{Session}</fid:session>
                            <fid:categoryId>{CategoryId}</fid:categoryId>
                        </fid:GetCategoryRequest>
                    </soapenv:Body>
                  </soapenv:Envelope>";
        }

        protected override Response.GetCategoryRP HandleResonde(string responseString)
        {
            XDocument root = XDocument.Parse(responseString);
            String ns = $@"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";
            // Both levels use First, so a reply lacking GetCategoryResponse or categoryDTO throws
            // InvalidOperationException. A missing id or name child throws NullReferenceException,
            // and an id outside long range throws OverflowException.
            return root.Descendants()
                      .Where(x => x.Name.LocalName == "GetCategoryResponse")
                      .Select(x => new Response.GetCategoryRP
                      {
                          AnswerCode = int.Parse(x.Element($@"{ns}answerCode").Value),
                          Category = x.Descendants()
                                      .Where(x1 => x1.Name.LocalName == "categoryDTO")
                                      .Select(x1 => new Category
                                      {
                                          Id = long.Parse(x1.Element($@"{ns}id").Value),
                                          Name = x1.Element($@"{ns}name").Value
                                      })
                                      .First()
                      })
                      .First();
        }
    }
}
