/*
 * Builds a SOAP PrizeSeenRequest envelope from the inherited Session, a catalog id, a prize code
 * and a prize id. It then reads the integer answer code back out of the matching response. Body
 * produces the request text, and HandleResonde turns the raw response string into a PrizeSeenRP.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;

namespace WSClient.CustomerArea.Request
{
    public class PrizeSeenRQ : CustomerAreaRQ<PrizeSeenRP>
    {
        public PrizeSeenRQ()
        {
           
        }       

        public long CatalogId { get; set; }

        public string PrizeCode { get; set; }

        public long PrizeId { get; set; }

        protected override string Body()
        {
            // PrizeCode is the only value escaped with SecurityElement.Escape. A null code becomes
            // an empty prizeCode element, because Escape returns null and string.Format writes
            // null as nothing.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/>
                        <soapenv:Body>  
                            <fid:PrizeSeenRequest> 
                                <fid:sessionID>{1}</fid:sessionID>
                                <fid:catalogId>{2}</fid:catalogId>     
                                <fid:prizeCode>{3}</fid:prizeCode>      
                                <fid:prizeId>{4}</fid:prizeId>       
                            </fid:PrizeSeenRequest>        
                        </soapenv:Body>
                    </soapenv:Envelope>", Settings.Shared.CUSTOMER_AREA_NS, this.Session, this.CatalogId, SecurityElement.Escape(this.PrizeCode), this.PrizeId);
        }

        protected override PrizeSeenRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // Matching on the local name finds the element under any prefix. First throws when no
            // PrizeSeenResponse exists, and a missing answerCode hands null to int.Parse, which
            // throws.
            return doc.Descendants().Where(x => x.Name.LocalName == "PrizeSeenResponse").Select(x => new PrizeSeenRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value), 
                                
            }).First();

        }
    }
}
