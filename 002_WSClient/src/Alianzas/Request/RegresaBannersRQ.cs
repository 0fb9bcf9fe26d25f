/*
 * Builds the SOAP envelope that asks the Alianzas service for banners and turns the reply into a
 * tree of banners. Body fills the envelope from the request's properties and from shared settings.
 * HandleResonde parses the reply into one RegresaBannersRP holding a segment, its galleries and
 * their banners. The URL and the success code of 100 come from AlianzasRQ.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Alianzas.Response;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.Alianzas.Request
{
    public class RegresaBannersRQ: AlianzasRQ<RegresaBannersRP>
    {
        public string Token { get; set; }

        public int IdDispositivo { get; set; }

        /// <summary>
        /// Optional; when null, the idUsuario element is left out of the envelope entirely.
        /// </summary>
        public int? IdUsuario { get; set; }
        public RegresaBannersRQ()
        {
        }

        /// <summary>
        /// Makes a value fit for XML by replacing &lt;, &gt;, &amp;, quotes and apostrophes with
        /// entities, so "A&amp;B" becomes "A&amp;amp;B"; null stays null and interpolates as an
        /// empty string.
        /// </summary>
        private static string Escape(object value) => value == null ? null : SecurityElement.Escape(value.ToString());

        protected override string Body()
        {
            // Token is the only caller-supplied text and goes through Escape; the two ids come
            // from shared settings, and the int IdDispositivo needs no escaping. Example:
            // IdUsuario 42 adds <idUsuario xsi:type='xsd:string'>42</idUsuario>, while IdUsuario
            // null adds nothing.
            return $@"<soapenv:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fm='{Settings.Shared.ALIANZAS_NS}'>
               <soapenv:Header/>
               <soapenv:Body>
                  <fm:RegresaBanners soapenv:encodingStyle='http://schemas.xmlsoap.org/soap/encoding/'>
                     <token xsi:type='xsd:string'>{Escape(Token)}</token>
                     <idCanal xsi:type='xsd:int'>{Settings.Shared.AlianzasIdCanal}</idCanal>
                     <idPrograma xsi:type='xsd:int'>{Settings.Shared.AlianzasIdPrograma}</idPrograma>
                     <idDispositivo xsi:type='xsd:string'>{IdDispositivo}</idDispositivo>
                    {(IdUsuario.HasValue ? $@"<idUsuario xsi:type='xsd:string'>{IdUsuario}</idUsuario>" : string.Empty)}
                  </fm:RegresaBanners>
               </soapenv:Body>
            </soapenv:Envelope>";
        }

        protected override RegresaBannersRP HandleResonde(string responseString)
        {
            // Finds RegresaBannersResponse by local name in any namespace, then reads its children
            // by plain unqualified names. First throws if no such element exists, a missing child
            // makes .Value throw, and the number parsing throws on malformed text.
            return XDocument.Parse(responseString).Descendants()
                                                  .Where(x => x.Name.LocalName == "RegresaBannersResponse")
                                                  .Select(x => new RegresaBannersRP()
                                                  {
                                                      AnswerCode = int.Parse(x.Element("answerCode").Value),
                                                      SegmentoGaleria = x.Element("segmentoGaleria").Elements("item").Select(x1 => new SegmentoGaleria()
                                                      {
                                                          IdSegmento = long.Parse(x1.Element("idSegmento").Value),
                                                          NombreSegmento = x1.Element("nombreSegmento").Value,
                                                          Galerias = x1.Element("galerias").Elements("item").Select(x2 => new Galeria()
                                                          {
                                                              IdGaleria = long.Parse(x2.Element("idGaleria").Value),
                                                              NombreGaleria = x2.Element("nombreGaleria").Value,
                                                              Ancho = double.Parse(x2.Element("ancho").Value),
                                                              Alto = double.Parse(x2.Element("alto").Value),
                                                              Banners = x2.Element("banners").Elements("item").Select(x3 => new BannerItem()
                                                              {
                                                                  IdBanner = long.Parse(x3.Element("idBanner").Value),
                                                                  NombreBanner = x3.Element("nombreBanner").Value,
                                                                  Archivo = x3.Element("archivo").Value,
                                                                  FechaInicio = Utilities.ParseDate(x3.Element("fechaInicio").Value),
                                                                  FechaFin = Utilities.ParseDate(x3.Element("fechaFin").Value),
                                                                  Descripcion = x3.Element("descripcion").Value,
                                                                  Vinculo = x3.Element("vinculo").Value,
                                                                  TipoVinculo = x3.Element("tipoVinculo").Value,
                                                                  Orden = int.Parse(x3.Element("orden").Value)
                                                              }).ToList()
                                                          }).ToList()
                                                      }).FirstOrDefault()

                                                  }).First();
        }
    }
}
