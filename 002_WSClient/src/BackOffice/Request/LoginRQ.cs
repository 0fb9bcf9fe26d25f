/*
 * Logs into the back office over SOAP with credentials from shared settings and reads back the
 * operator's profile. Body puts the inherited SessionID and the username and password into a
 * LoginRequest envelope. HandleResonde takes the first LoginResponse and the first operator inside
 * it, including that operator's list of flags.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.BackOffice.Response;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    public class LoginRQ: BackOfficeRQ<LoginRP>
    {
        public LoginRQ()
        {
        }

        /// <summary>
        /// Same entity escaping as the other requests; a null setting yields an empty username or
        /// password element.
        /// </summary>
        private static string Escape(object value) => value == null ? null : SecurityElement.Escape(value.ToString());

        protected override string Body()
        {
            return
                $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.BACK_OFFICE_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:LoginRequest>
                             <fid:sessionId>{SessionID}</fid:sessionId>
                             <fid:username>{Escape(Settings.Shared.BackOfficeUsername)}</fid:username>
                             <fid:password>{Escape(Settings.Shared.BackOfficePassword)}</fid:password>
                          </fid:LoginRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override LoginRP HandleResonde(string responseString)
        {
            var xdoc = XDocument.Parse(responseString);
            // answerCode and flags are in the BACK_OFFICE_NS namespace, while the operator's
            // fields are in BACK_OFFICE_NS2. Each lookup must carry the right prefix, or Element
            // returns null.
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";
            string ns2 = "{" + Settings.Shared.BACK_OFFICE_NS2 + "}";

            return xdoc.Descendants()
                                   .Where(x => x.Name.LocalName == "LoginResponse")
                                   .Select(x => new LoginRP()
                                   {
                                       AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                                       Operator = x.Descendants().Where(x1 => x1.Name.LocalName == "operator").Select(x1 => new Model.Operator()
                                       {
                                           Id = int.Parse(x1.Element(ns2 + "id").Value),
                                           Username = x1.Element(ns2 + "username").Value,
                                           Name = x1.Element(ns2 + "name").Value,
                                           Surname = x1.Element(ns2 + "surname").Value,
                                           Language = short.Parse(x1.Element(ns2 + "language").Value),
                                           Flags = x1.Descendants(ns + "flags").Select(x2 => new Flag
                                           {
                                               Flags = short.Parse(x2.Element(ns2 + "flags").Value),
                                               IsEnabled = x2.Element(ns2 + "isEnabled").Value == "true"
                                           }).ToList()
                                       }).First()
                                   })
                                   .First();
        }
    }
}
