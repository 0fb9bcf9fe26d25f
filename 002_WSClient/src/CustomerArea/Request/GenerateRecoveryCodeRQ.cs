/*
 * Builds the SOAP request that asks the customer-area service for a recovery code for a mobile
 * number, and reads back only the answer code.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Asks the service to generate a recovery code for the customer with this mobile number.
    /// </summary>
    public class GenerateRecoveryCodeRQ : CustomerAreaRQ<GenerateRecoveryCodeRP>
    {
        public string Mobile { get; set; }

        public GenerateRecoveryCodeRQ()
        {
        }

        protected override string Body()
        {
            // A null mobile drops its tag entirely.
            string mobile = this.Mobile != null ? "<fid:mobile>" + SecurityElement.Escape(this.Mobile) + "</fid:mobile>" : "";

            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS + @"'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:GenerateRecoveryCodeRequest>   
                                <fid:session>" + this.Session + @"</fid:session>
                                " + mobile + @"
                            </fid:GenerateRecoveryCodeRequest>       
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override GenerateRecoveryCodeRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            // This is the XName form {uri}, so only an answerCode element in the customer-area
            // namespace is found.
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // The response is found by local name at any depth. First throws when it is absent,
            // for example in a SOAP fault. A missing answerCode makes .Value throw, and a
            // non-numeric one makes int.Parse throw; for example, "0" parses to 0.
            return doc.Descendants().Where(x => x.Name.LocalName == "GenerateRecoveryCodeResponse").Select(x => new GenerateRecoveryCodeRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value)
            }).First();
        }
    }
}
