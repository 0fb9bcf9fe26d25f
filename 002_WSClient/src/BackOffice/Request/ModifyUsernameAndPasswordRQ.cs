/*
 * Asks the back office to set a customer's username and password and reads back the answer code.
 * Body fills a ModifyUsernameAndPasswordRequest with the inherited SessionID, the CustomerId and
 * the escaped credentials. HandleResonde picks the first ModifyUsernameAndPasswordResponse and
 * parses its answerCode.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.BackOffice.Response;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    public class ModifyUsernameAndPasswordRQ: BackOfficeRQ<ModifyUsernameAndPasswordRP>
    {
        /// <summary>
        /// Sent as a plain number; only the two strings are escaped.
        /// </summary>
        public long CustomerId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public ModifyUsernameAndPasswordRQ()
        {
        }

        /// <summary>
        /// Replaces special characters with entities, so a password such as "a&lt;b" is sent as
        /// "a&amp;lt;b" and the XML stays well formed; null becomes an empty element.
        /// </summary>
        private static string Escape(object value) => value == null ? null : SecurityElement.Escape(value.ToString());

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.BACK_OFFICE_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>  
                            <fid:ModifyUsernameAndPasswordRequest>
                                <fid:sessionID>{SessionID}</fid:sessionID>    
                                <fid:customerId>{CustomerId}</fid:customerId>     
                                <fid:username>{Escape(Username)}</fid:username>      
                                <fid:password>{Escape(Password)}</fid:password>       
                            </fid:ModifyUsernameAndPasswordRequest>        
                        </soapenv:Body>
                    </soapenv:Envelope> ";
        }

        protected override ModifyUsernameAndPasswordRP HandleResonde(string responseString)
        {
            var xdoc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";

            // The response element is matched by local name and answerCode by BACK_OFFICE_NS; a
            // reply without the element makes First throw.
            return xdoc.Descendants()
                                   .Where(x => x.Name.LocalName == "ModifyUsernameAndPasswordResponse")
                                   .Select(x => new ModifyUsernameAndPasswordRP()
                                   {
                                       AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                                   })
                                   .First();
        }
    }
}
