/*
 * Requests the catalogs tied to the current session and parses the reply into a
 * GetCatalogsByCustomerRP holding a list of Catalog objects, each with one CatalogFlag. Body sends
 * only Session, and HandleResonde reads child elements in the Settings.Shared.CUSTOMER_AREA_NS
 * namespace.
 */
using System.Linq;
using System.Xml.Linq;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetCatalogsByCustomerRQ : CustomerAreaRQ<Response.GetCatalogsByCustomerRP>
    {
        public GetCatalogsByCustomerRQ() { }

        protected override string Body()
        {
            // Session is interpolated as is; a null Session leaves the session element empty.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:GetCatalogsByCustomerRequest>
                                <fid:session>{Session}</fid:session>
                            </fid:GetCatalogsByCustomerRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override Response.GetCatalogsByCustomerRP HandleResonde(string responseString)
        {
            XDocument root = XDocument.Parse(responseString);
            string ns = $@"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";
            // Catalogs and flags are taken with Elements rather than Descendants, so only direct
            // children of the response element and of each catalog count; a catalogs element
            // nested deeper is ignored. A reply with no catalogs gives an empty list, but a
            // catalog with no flags child makes First throw InvalidOperationException. Enable and
            // Validate are true only for the exact text true.
            return root.Descendants()
                      .Where(x => x.Name.LocalName == "GetCatalogsByCustomerResponse")
                      .Select(x => new Response.GetCatalogsByCustomerRP
                      {
                          AnswerCode = int.Parse(x.Element($@"{ns}answerCode").Value),
                          Catalogs = x.Elements()
                                      .Where(x1 => x1.Name.LocalName == "catalogs")
                                      .Select(x1 => new Catalog
                                      {
                                          Id = long.Parse(x1.Element($@"{ns}id").Value),
                                          Description = x1.Element($@"{ns}description").Value,
                                          Flags = x1.Elements()
                                                    .Where(x2 => x2.Name.LocalName == "flags")
                                                    .Select(x2 => new CatalogFlag
                                                    {
                                                        Enable = x2.Element($@"{ns}enable").Value == "true",
                                                        Validate = x2.Element($@"{ns}validate").Value == "true"
                                                    }).First()
                                      })
                                      .ToList()
                      })
                      .First();
        }
    }
}
