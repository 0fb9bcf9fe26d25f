using System.Linq;
using static WSClient.Settings;
using WSClient.Alianzas.response;

namespace WSClient.Alianzas.request
{
    /// <summary>
    /// Request for the partner Contacto operation; IdCanal, IdPrograma and IdUsuario start from
    /// Shared settings, so only the token, device and message fields normally need setting.
    /// </summary>
    public class ContactoRQ : AlianzasRQ<ContactoRP>
    {

        /// <summary>
        /// Token que se genero en el WS de LoginWS
        /// </summary>
		public string Token { get; set; }
        /// <summary>
        /// Numero de canal
        /// </summary>
        public long IdCanal { get; set; } = Shared.AlianzasIdCanal;

        /// <summary>
        /// Numero de Programa
        /// </summary>
        public long IdPrograma { get; set; } = Shared.AlianzasIdPrograma;

        /// <summary>
		/// Identificador del dispositivo
		/// </summary>
        public short IdDispositivo { get; set; }

        /// <summary>
        /// Identificador del Agente
        /// </summary>
        public long IdUsuario { get; set; } = Shared.AlianzasIdUsuario;

        /// <summary>
        /// nombre de la persona que esta confirmando (en caso de que la aplicacion tenga autenticacion este podria ser una constante)
        /// (por regla solo se acepta texto)
        /// </summary>
        public string Nombre { get; set; }

        /// <summary>
        /// Numero celular de la persona que esta confirmando (en caso de que la aplicacion tenga autenticacion este podria ser una constante)
        /// </summary>
        public string Celular { get; set; }

        /// <summary>
        /// es el email de la persona que esta confirmando (en caso de que la aplicacion tenga autenticacion este podria ser una constante)
        /// (En caso de que este campo cuente con otro dato que no sea una direccion de correo este se omitira)
        /// </summary>
        public string EmailRemitente { get; set; }

        /// <summary>
        /// es la dirección de correo a la cual se enviará la validación se recomienda que este sea un 
        /// parametro de configuración.
        /// (En caso de que este campo cuente con otro dato que no sea una direccion de correo este se omitira)
        /// </summary>
        public string EmailDestinatario { get; set; }

        /// <summary>
		/// Asunto del mensaje
		/// </summary>
		public string Asunto { get; set; }

        /// <summary>
        /// Cuerpo del mensaje.
        /// Por regla se recomienda enviar datos dentro de etiquetas HTML.
        /// </summary>
        public string CuerpoMsj { get; set; }

        /// <summary>
        /// Builds the SOAP envelope by string interpolation; every free-text field passes through
        /// SecurityElement.Escape so that characters such as &lt; or &amp; in a name or HTML body
        /// cannot break the XML. The numeric fields are interpolated raw.
        /// </summary>
        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{Shared.ALIANZAS_NS}'>
               <soapenv:Header/>
               <soapenv:Body>
                  <fm:Contacto soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                     <token xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(this.Token)}</token>
                     <idCanal xsi:type='xsd:int'>{this.IdCanal}</idCanal>
                     <idPrograma xsi:type='xsd:int'>{this.IdPrograma}</idPrograma>
                     <idDispositivo xsi:type='xsd:string'>{this.IdDispositivo}</idDispositivo>
                     <idUsuario xsi:type='xsd:long'>{this.IdUsuario}</idUsuario>
                     <nombre xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(this.Nombre)}</nombre>
                     <celular xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(this.Celular)}</celular>
                     <emailRemitente xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(this.EmailRemitente)}</emailRemitente>
                     <emailDestinatario xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(this.EmailDestinatario)}</emailDestinatario>
                     <asunto xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(this.Asunto)}</asunto>
                     <cuerpoMsj xsi:type='xsd:string'>{System.Security.SecurityElement.Escape(this.CuerpoMsj)}</cuerpoMsj>
                  </fm:Contacto>
               </soapenv:Body>
            </soapenv:Envelope>";
        }

        /// <summary>
        /// Takes the first ContactoResponse element at any depth, matched by local name so the
        /// namespace prefix the server uses does not matter. First throws when none is present, and
        /// int.Parse throws when answerCode is missing or not numeric.
        /// </summary>
        protected override ContactoRP HandleResonde(string responseString)
        {
            return System.Xml.Linq.XDocument.Parse(responseString).Descendants().Where(x => x.Name.LocalName == "ContactoResponse").Select(x => new ContactoRP()
            {
                AnswerCode = int.Parse(x.Element("answerCode").Value),
                Message = x.Element("textoError")?.Value,

            }).First();
        }
    }
}
