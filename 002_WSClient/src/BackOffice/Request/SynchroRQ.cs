/*
 * Opens a back-office synchronisation and reads back a session ID. Body sends only the kind from
 * shared settings and no session ID of its own. HandleResonde takes the first SynchroResponse and
 * copies its answerCode and sessionId.
 */
using System.Linq;
using System.Xml.Linq;
using WSClient.BackOffice.Response;

namespace WSClient.BackOffice.Request
{
    public class SynchroRQ: BackOfficeRQ<SynchroRP>
    {
        public SynchroRQ()
        {
        }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.BACK_OFFICE_NS}'>
            <soapenv:Header/>
                <soapenv:Body>
                    <fid:SynchroRequest>   
                        <fid:kind>{Settings.Shared.BackOfficeKind}</fid:kind>                                
                    </fid:SynchroRequest> 
                </soapenv:Body>
            </soapenv:Envelope>";
                    
        }

        protected override SynchroRP HandleResonde(string responseString)
        {
            var xdoc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";

            // Both children are looked up in BACK_OFFICE_NS; a missing sessionId makes .Value
            // throw, and a non-numeric answerCode makes int.Parse throw.
            return xdoc.Descendants()
                                   .Where(x => x.Name.LocalName == "SynchroResponse")
                                   .Select(x => new SynchroRP()
                                   {
                                       AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                                       SessionID = x.Element(ns + "sessionId").Value
                                   })
                                   .First();
        }
    }
}
