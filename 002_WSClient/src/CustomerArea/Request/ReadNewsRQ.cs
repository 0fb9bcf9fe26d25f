/*
 * Sends a ReadNewsRequest with the inherited Session and a numeric news id, and returns the
 * integer answer code found in ReadNewsResponse.
 */
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;


namespace WSClient.CustomerArea.Request
{
    public class ReadNewsRQ : CustomerAreaRQ<ReadNewsRP>
    {
        public ReadNewsRQ()
        {
        }

        public long IdNews { get; set; }

        protected override string Body()
        {
            // IdNews is a long and is written unescaped. When it is unset, its default of 0 is
            // still sent, as an idNews element holding 0.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:ReadNewsRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:idNews>{2}</fid:idNews>
                              </fid:ReadNewsRequest>
                           </soapenv:Body>
                    </soapenv:Envelope>", Settings.Shared.CUSTOMER_AREA_NS, this.Session, this.IdNews);
        }

        protected override ReadNewsRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // First throws InvalidOperationException when no ReadNewsResponse element is present.
            // A missing answerCode passes null to int.Parse, which throws ArgumentNullException.
            return doc.Descendants().Where(x => x.Name.LocalName == "ReadNewsResponse").Select(x => new ReadNewsRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),

            }).First();

        }
    }
}
