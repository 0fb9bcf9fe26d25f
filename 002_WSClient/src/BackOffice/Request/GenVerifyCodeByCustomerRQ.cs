/*
 * Asks the back office to generate a verification code for a customer. It sends the session,
 * customer ID, optional email and mobile, and reads back only the answer code.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.BackOffice.Response;

namespace WSClient.BackOffice.Request
{
    public class GenVerifyCodeByCustomerRQ : BackOfficeRQ<GenVerifyCodeByCustomerRP>
    {
        public long CustomerID { get; set; }
        /// <summary>
        /// Null leaves the email element out entirely; an empty string still sends an empty email
        /// element.
        /// </summary>
        public string Email { get; set; }
        public string Mobile { get; set; }

        public GenVerifyCodeByCustomerRQ() : base()
        {
        }

        protected override string Body()
        {
            // Placeholder {3} receives either the whole escaped email element or nothing, so the
            // template has no email tags of its own. Mobile is always sent, and is empty when
            // null.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                <soapenv:Header/>
                <soapenv:Body>
                    <fid:GenVerifyCodeByCustomerRequest>
                        <fid:sessionID>{1}</fid:sessionID>
                        <fid:customerID>{2}</fid:customerID>
                        {3}
                        <fid:mobile>{4}</fid:mobile>
                    </fid:GenVerifyCodeByCustomerRequest>        
                </soapenv:Body>
            </soapenv:Envelope>",
            Settings.Shared.BACK_OFFICE_NS,
            SessionID,
            CustomerID,
            Email != null ? string.Format("<fid:email>{0}</fid:email>", SecurityElement.Escape(Email)) : "",
            SecurityElement.Escape(Mobile));
        }

        protected override GenVerifyCodeByCustomerRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";
            // Parsed like the other back-office replies: the first element named
            // GenVerifyCodeByCustomerResponse, with answerCode read in BACK_OFFICE_NS.
            return (from c in doc.Descendants()
                    where c.Name.LocalName == "GenVerifyCodeByCustomerResponse"
                    select new GenVerifyCodeByCustomerRP()
                    {
                        AnswerCode = int.Parse(c.Element(ns + "answerCode").Value),
                    }).First();
        }
    }
}
