/*
 * Sends a SynchroRequest built only from shared settings, a kind and a campaign id, with no
 * session. It returns both the answer code and a session string taken from SynchroResponse.
 */
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;

namespace WSClient.CustomerArea.Request
{
    public class SynchroRQ : CustomerAreaRQ<SynchroRP>
    {
        public SynchroRQ()
        {
        }      

        protected override string Body()
        {            
             // Both values are read from Settings.Shared at the moment Body runs, so changing
             // those settings changes the next request.
             return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
            <soapenv:Header/>
                <soapenv:Body>
                    <fid:SynchroRequest>
                        <fid:kind>{1}</fid:kind>        
                        <fid:campaignId>{2}</fid:campaignId>             
                    </fid:SynchroRequest>              
                </soapenv:Body>
            </soapenv:Envelope>", Settings.Shared.CUSTOMER_AREA_NS,  Settings.Shared.CustomerAreaKind, Settings.Shared.CustomerAreaCampaignID);


        }

        protected override SynchroRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // These element lookups have no null-conditional, so a response missing answerCode or
            // session throws NullReferenceException. The session text is stored exactly as
            // received.
            return doc.Descendants().Where(x => x.Name.LocalName == "SynchroResponse").Select(x => new SynchroRP
            {
                AnswerCode = int.Parse(x.Element(ns+"answerCode").Value),
                Session =  x.Element(ns+"session").Value

            }).First();
        }
    }
}
