/*
 * Builds a SOAP ModifyContactInfoRequest carrying the session and whichever of password, cellphone
 * and email are set, and reads back only the answer code. Null properties are left out of the
 * envelope, so one request can carry any subset of the three.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using static WSClient.Settings;

namespace WSClient.CustomerArea.Request
{
    public class ModifyContactInfoRQ : CustomerAreaRQ<ModifyContactInfoRP>
    {
        public String Password { get; set; }
        public String Cellphone { get; set; }
        public String Email { get; set; }

        public ModifyContactInfoRQ() : base()
        { 
        }

        protected override String Body()
        {
          // Built by concatenation rather than String.Format, so braces need no doubling. Each
          // optional value is escaped with SecurityElement.Escape. An empty string, unlike null,
          // still sends an empty element.
          return  "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Shared.CUSTOMER_AREA_NS + "'>\n" +
                           @"<soapenv:Header/>
                           <soapenv:Body>
                              <fid:ModifyContactInfoRequest>
                                 <fid:session>" + Session + @"</fid:session>
                                 " + (Password != null ? "<fid:password>" + SecurityElement.Escape(Password) + "</fid:password>" : "") + @"
                                 " + (Cellphone != null ? "<fid:cellphone>" + SecurityElement.Escape(Cellphone) + "</fid:cellphone>" : "") + @"
                                 " + (Email != null ? "<fid:email>" + SecurityElement.Escape(Email) + "</fid:email>" : "") + @"
                              </fid:ModifyContactInfoRequest>
                           </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override ModifyContactInfoRP HandleResonde(String responseString)
        {
            XDocument doc = XDocument.Parse(responseString);
            string ns = "{" + Shared.CUSTOMER_AREA_NS + "}";
            // Requires a ModifyContactInfoResponse element with a namespaced answerCode. Because
            // .Value is read without ?., a missing answerCode throws NullReferenceException.
            return doc.Descendants()
                       .Where(x => x.Name.LocalName == "ModifyContactInfoResponse")
                           .Select(x => new ModifyContactInfoRP
                           {
                               AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                           }).First();
        }
    }
}
