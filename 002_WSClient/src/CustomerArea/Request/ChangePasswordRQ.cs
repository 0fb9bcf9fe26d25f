/*
 * Builds the ChangePassword SOAP request from the current Session and the new Password, and maps
 * the reply to a ChangePasswordRP that holds its answer code. Send is inherited, so a 998 answer
 * refreshes Session and resends once.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Request para el método ChangePassword del proveedor de zona customer: ChangePasswordRQ
    /// </summary>
    public class ChangePasswordRQ : CustomerAreaRQ<ChangePasswordRP>
    {
        public String Password {get; set;}
        /// <summary>
        /// Constructor
        /// </summary>
        public ChangePasswordRQ()
        {

        }

        protected override string Body()
        {
            // Both values are XML-escaped, so characters such as < or & in a password cannot break
            // the envelope structure.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>
                            <fid:ChangePasswordRequest>
                                <fid:session>{SecurityElement.Escape(Session)}</fid:session>
                                <fid:password>{SecurityElement.Escape(Password)}</fid:password>
                            </fid:ChangePasswordRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }
        protected override ChangePasswordRP HandleResonde(string responseString)
        {
            // Only answerCode is read, and the Card property of ChangePasswordRP is left unset. A
            // reply without a ChangePasswordResponse element makes First throw.
            XDocument xmldoc = XDocument.Parse(responseString);
            string xmlns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            return
                (
                 from aux in xmldoc.Descendants()
                 where aux.Name.LocalName == "ChangePasswordResponse"
                 select new ChangePasswordRP()
                 {
                     AnswerCode = Int32.Parse(aux.Element(xmlns + "answerCode").Value)
                 }).First();
        }
    }
}
