/*
 * Submits a verification code for one customer to the back office and reads back the answer code.
 * Body places the inherited SessionID, the CustomerID and the escaped code in a
 * VerifyCodeByCustomerRequest. HandleResonde parses answerCode from the first
 * VerifyCodeByCustomerResponse.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.BackOffice.Response;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    public class VerifyCodeByCustomerRQ: BackOfficeRQ<VerifyCodeByCustomerRP>
    {
        public long CustomerID { get; set; }
        public string VerificationCode { get; set; }
        public VerifyCodeByCustomerRQ()
        {
        }

        /// <summary>
        /// Replaces XML special characters with entities so the code keeps the envelope well
        /// formed; a null code is sent as an empty element.
        /// </summary>
        private static string Escape(object value) => value == null ? null : SecurityElement.Escape(value.ToString());

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.BACK_OFFICE_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:VerifyCodeByCustomerRequest>
                                <fid:sessionID>{SessionID}</fid:sessionID>
                                <fid:customerID>{CustomerID}</fid:customerID>
                                <fid:verificationCode>{Escape(VerificationCode)}</fid:verificationCode>
                            </fid:VerifyCodeByCustomerRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override VerifyCodeByCustomerRP HandleResonde(string responseString)
        {
            var xdoc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";

            // First throws when no VerifyCodeByCustomerResponse element is found; answerCode must
            // be in BACK_OFFICE_NS and numeric, or Element returns null or int.Parse throws.
            return xdoc.Descendants()
                                   .Where(x => x.Name.LocalName == "VerifyCodeByCustomerResponse")
                                   .Select(x => new VerifyCodeByCustomerRP()
                                   {
                                       AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                                   })
                                   .First();
        }
    }
}
