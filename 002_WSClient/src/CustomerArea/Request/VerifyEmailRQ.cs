/*
 * Customer-area email verification. Body sends the session, campaign, escaped email and mobile,
 * and an optional device type in the customer-area namespace. HandleResonde reads back only the
 * answer code.
 */
using System.Xml.Linq;
using System.Linq;
using System.Security;
using WSClient.CustomerArea.Response;
using WSClient.Model.Enum;

namespace WSClient.CustomerArea.Request
{
    public class VerifyEmailRQ : CustomerAreaRQ<VerifyEmailRP>
    {
        public long CampaignID { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Optional; null leaves the deviceType element out.
        /// </summary>
        public DeviceType? DeviceType { get; set; }

        public VerifyEmailRQ() : base() { }

        protected override string Body()
        {
            // Unlike the back-office requests, the session element is named session and its value
            // comes from Session. A set DeviceType is written using string.Format's default text
            // for the value.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:VerifyEmailRequest>
                                 <fid:session>{1}</fid:session>
                                 <fid:campaignId>{2}</fid:campaignId>
                                 <fid:email>{3}</fid:email>
                                 <fid:mobile>{4}</fid:mobile>
                                 {5}
                              </fid:VerifyEmailRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>",
                                 Settings.Shared.CUSTOMER_AREA_NS,
                                 Session,
                                CampaignID,
                                SecurityElement.Escape(Email),
                                SecurityElement.Escape(Mobile),
                                 DeviceType != null ? string.Format("<fid:deviceType>{0}</fid:deviceType>", DeviceType) : "");
        }

        protected override VerifyEmailRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
            return (from c in doc.Descendants()
                    where c.Name.LocalName == "VerifyEmailResponse"
                    select new VerifyEmailRP()
                    {
                        // Because of the ?., a missing answerCode reaches int.Parse as null and
                        // throws ArgumentNullException rather than NullReferenceException. First
                        // throws when there is no VerifyEmailResponse element.
                        AnswerCode = int.Parse(c.Element(ns + "answerCode")?.Value),
                    }).First();
        }              
    }
}
