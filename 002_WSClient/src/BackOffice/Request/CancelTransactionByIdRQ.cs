/*
 * Cancels a back-office movement. Body fills a CancelTransactionByIdRequest envelope with the
 * session, movement ID and notes. HandleResonde turns the reply into a response that holds only
 * its answerCode.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using WSClient.BackOffice.Response;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    public class CancelTransactionByIdRQ: BackOfficeRQ<CancelTransactionByIdRP>
    {
        public long MovementID { get; set; }
        public string Notes { get; set; }

        protected override string Body()
        {
            // Notes goes through SecurityElement.Escape, so characters such as & and < become
            // entities; a null Notes gives an empty notes element.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:CancelTransactionByIdRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:movementID>{2}</fid:movementID>
                                 <fid:notes>{3}</fid:notes>
                              </fid:CancelTransactionByIdRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>",
                Settings.Shared.BACK_OFFICE_NS,
                SessionID,
                MovementID,
                SecurityElement.Escape(Notes)
                );
        }

        protected override CancelTransactionByIdRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";
            // The response element is found by local name in any namespace, but answerCode must
            // sit in BACK_OFFICE_NS. If there is no such element, First throws; a missing
            // answerCode throws on .Value; a non-numeric one makes int.Parse throw.
            return (from c in doc.Descendants()
            where c.Name.LocalName == "CancelTransactionByIdResponse"
            select new CancelTransactionByIdRP()
            {
                AnswerCode = int.Parse(c.Element(ns + "answerCode").Value)
            }).First();
        }
    }

}
