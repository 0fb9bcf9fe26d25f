/*
 * Sends a ReadPushRequest with the inherited Session and a message id, then takes the answer code
 * from the ReadPushResponse element.
 */
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;

namespace WSClient.CustomerArea.Request
{
    public class ReadPushRQ : CustomerAreaRQ<ReadPushRP>
    {

        public ReadPushRQ()
        {
        }

        public long IdMessage { get; set; }

        protected override string Body()
        {
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/>    
                        <soapenv:Body>
                            <fid:ReadPushRequest>
                                <fid:sessionID>{1}</fid:sessionID>    
                                <fid:idMessage>{2}</fid:idMessage>     
                                </fid:ReadPushRequest>      
                        </soapenv:Body>
                    </soapenv:Envelope>", Settings.Shared.CUSTOMER_AREA_NS, this.Session, this.IdMessage);
        }

        protected override ReadPushRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);

            // No namespace is used here, and x.Value joins the text of every descendant of the
            // response element. Parsing therefore succeeds only when that joined text is one
            // integer. An element holding just an answerCode of 0 plus whitespace parses to 0,
            // because int.Parse trims surrounding whitespace.
            return doc.Descendants().Where(x => x.Name.LocalName == "ReadPushResponse").Select(x => new ReadPushRP
            {
                AnswerCode = int.Parse(x.Value)


            }).First();
        }
    }

}
