/*
 * Sends a SOAP ReSendRecoveryCodeToEmailRequest carrying the inherited Session and, when they are
 * set, an email and a mobile. It then parses the answer code from
 * ReSendRecoveryCodeToEmailResponse. The CUSTOMER_AREA_NS setting names both the outgoing fid
 * prefix and the namespace of the answerCode read back, so Body and HandleResonde depend on the
 * same value.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request

{
    public class ReSendRecoveryCodeToEmailRQ : CustomerAreaRQ<ReSendRecoveryCodeToEmailRP>
    {
        public string Email { get; set; }
        public string Mobile { get; set; }

        

        public ReSendRecoveryCodeToEmailRQ()
        {            
        }

        protected override string Body()
        {
            // A null Email leaves the email element out entirely, while an empty string still
            // produces an empty email element. Mobile on the next line follows the same rule.
            string email = this.Email != null ? "<fid:email>" + SecurityElement.Escape(this.Email) + "</fid:email>" : "";
            string mobile = this.Mobile != null ? "<fid:mobile>" + SecurityElement.Escape(this.Mobile) + "</fid:mobile>" : "";

            // This request names its session element session, where several sibling requests use
            // sessionID.
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS + @"'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:ReSendRecoveryCodeToEmailRequest>   
                                <fid:session>" + this.Session + @"</fid:session>
                                " + email + @"
                                " + mobile + @"     
                            </fid:ReSendRecoveryCodeToEmailRequest>       
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override ReSendRecoveryCodeToEmailRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // Here answerCode is read without the null-conditional. A missing element therefore
            // throws NullReferenceException instead of reaching int.Parse as null.
            return doc.Descendants().Where(x => x.Name.LocalName == "ReSendRecoveryCodeToEmailResponse").Select(x => new ReSendRecoveryCodeToEmailRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode").Value)             

            }).First();
        }
    }
}
