/*
 * Builds the SOAP envelope for ChangePasswordByRecovery, which sends a verification code with an
 * email or mobile and a new password, and parses the reply's answer code. Send is inherited, so a
 * 998 answer runs a synchro that replaces Session before a single resend.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Request para el método ChangePasswordByRecovery del proveedor de zona customer: ChangePasswordByRecoveryRQ
    /// </summary>
    public class ChangePasswordByRecoveryRQ : CustomerAreaRQ<ChangePasswordByRecoveryRP>
    {
        public String Email { get; set; }
        public String Mobile { get; set; }
        public String VerificationCode { get; set; }
        public String NewPassword { get; set; }
        /// <summary>
        /// Constructor
        /// </summary>
        public ChangePasswordByRecoveryRQ() 
        {

        }

        protected override string Body()
        {
            // Email and Mobile are written only when non-null, so either, both or neither may
            // appear. An empty string still produces an empty element. The verification code and
            // new password are always written.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header /> 
                        <soapenv:Body>  
                            <fid:ChangePasswordByRecoveryRequest>   
                                <fid:session>{SecurityElement.Escape(Session)}</fid:session>    
                                {((Email != null) ? $@"<fid:email>{SecurityElement.Escape(Email)}</fid:email>" : "")}
                                {((Mobile != null) ? $@"<fid:mobile>{SecurityElement.Escape(Mobile)}</fid:mobile>" : "")}
                                <fid:verificationCode>{SecurityElement.Escape(VerificationCode)}</fid:verificationCode>       
                                <fid:newPassword>{SecurityElement.Escape(NewPassword)}</fid:newPassword>        
                            </fid:ChangePasswordByRecoveryRequest>         
                        </soapenv:Body>
                     </soapenv:Envelope>";
        }
        protected override ChangePasswordByRecoveryRP HandleResonde(string responseString)
        {
            // Takes the first ChangePasswordByRecoveryResponse element anywhere in the document.
            // If that element or its answerCode child is missing, parsing throws instead of
            // returning a response.
            XDocument xmldoc = XDocument.Parse(responseString);
            string xmlns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            return
                (
                 from aux in xmldoc.Descendants()
                 where aux.Name.LocalName == "ChangePasswordByRecoveryResponse"
                 select new ChangePasswordByRecoveryRP()
                 {
                     AnswerCode = Int32.Parse(aux.Element(xmlns + "answerCode").Value)
                 }).First();
        }
    }
}
