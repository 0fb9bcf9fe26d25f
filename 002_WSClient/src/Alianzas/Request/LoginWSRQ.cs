/*
 * Builds the SOAP LoginWS request for the Alianzas service and reads its reply into a LoginWSRP.
 * Body takes channel, program, operator and password from the shared settings, so only
 * IdDispositivo varies per instance. HandleResonde receives the response text, picks the
 * LoginWSResponse element and copies its children.
 */
using static WSClient.Settings;
using System.Linq;
using System.Xml.Linq;
using WSClient.Alianzas.response;

namespace WSClient.Alianzas.request
{
    public class LoginWSRQ : AlianzasRQ<LoginWSRP>
    {

        /// <summary>
        /// Identificador del dispositivo
        /// </summary>
        public int IdDispositivo { get; set; }

        /// <summary>
        /// Only the operator and password strings are escaped, so characters such as &lt; or &amp;
        /// in them cannot break the XML; the numeric values need no escaping.
        /// </summary>
        protected override string Body()
        {


            return $@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{Shared.ALIANZAS_NS}'>
               <soapenv:Header/>
               <soapenv:Body>
                  <fm:LoginWS soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                     <idCanal xsi:type='xsd:int'>{Shared.AlianzasIdCanal}</idCanal>
                     <idPrograma xsi:type='xsd:int'>{Shared.AlianzasIdPrograma}</idPrograma>
                     <idDispositivo xsi:type='xsd:string'>{IdDispositivo}</idDispositivo>
                     <operadorWS xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(Shared.AlianzasOperadorWS)}</operadorWS>
                     <contrasenia xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(Shared.AlianzasContrasenia)}</contrasenia>
                  </fm:LoginWS>
               </soapenv:Body>
            </soapenv:Envelope>";
        }

        protected override LoginWSRP HandleResonde(string responseString)
        {
            // Elements are matched by local name, so any namespace prefix is ignored. Only
            // textoError may be absent: any other missing child throws NullReferenceException, a
            // non-numeric answerCode throws FormatException, and a reply with no LoginWSResponse
            // makes First throw.
            return XDocument.Parse(responseString).Descendants().Where(x => x.Name.LocalName == "LoginWSResponse").Select(x => new LoginWSRP()
            {
                AnswerCode = int.Parse(x.Element("answerCode").Value),
                Token = x.Element("token").Value,
                TerminosyCondiciones = x.Element("terminosycondiciones").Value,
                AvisoPrivacidad = x.Element("avisoPrivacidad").Value,
                UrlTerminos = x.Element("urlTerminos").Value,
                UrlPrivacidad = x.Element("urlPrivacidad").Value,
                Message = x.Element("textoError")?.Value,

            }).First();
        }
    }
}
