/*
 * Asks the external transfers service for its catalogs. Body wraps the current SessionID in a SOAP
 * GetCatalogsRequest, binding fid and fid1 to the two namespaces from Settings.Shared.
 * HandleResonde turns the reply into a GetCatalogsRP holding one CatalogET per catalogList
 * element, each with its flags and category weights. The retry on answer code 998 comes from the
 * inherited ExternalTransfersRQ.Send.
 */
using System;
using WSClient.ExternalTransfers.Response;
using WSClient.Model;
using System.Linq;
using System.Xml.Linq;

namespace WSClient.ExternalTransfers.Request
{
    public class GetCatalogsRQ : ExternalTransfersRQ<GetCatalogsRP>
    {
        public GetCatalogsRQ()
        {
        }

        /// <summary>
        /// SessionID is concatenated into the XML as it stands, so a null or empty value gives an
        /// empty sessionID element.
        /// </summary>
        protected override String Body()
        {
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.EXTERNAL_TRANSFERS_NS + "' xmlns:fid1='" + Settings.Shared.EXTERNAL_TRANSFERS_NS2 + "'>" +
                           @"
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetCatalogsRequest>
                                 <fid:sessionID>" + SessionID + @"</fid:sessionID>
                              </fid:GetCatalogsRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        /// <summary>
        /// Builds the whole result in one LINQ expression that runs when the final First is called.
        /// A missing element makes Element return null, so .Value throws NullReferenceException,
        /// and Int32.Parse throws FormatException on non-numeric text, so one bad field fails the
        /// whole reply.
        /// </summary>
        protected override GetCatalogsRP HandleResonde(String responseString)
        {

            var xDocument = XDocument.Parse(responseString);
            // answerCode is looked up in the first namespace and every catalog field in the
            // second, so a field sent in the other namespace counts as missing.
            String NS_BASE = "{" + Settings.Shared.EXTERNAL_TRANSFERS_NS + "}";
            String NS_DATA = "{" + Settings.Shared.EXTERNAL_TRANSFERS_NS2 + "}";
            // Container elements are matched by local name only. The first GetCatalogsResponse
            // anywhere in the envelope is used, and any later ones are ignored. Its direct
            // catalogList and categoriesWeights children are read, and none gives an empty list
            // rather than null. flags is searched at any depth under a catalog, and First throws
            // when a catalog has none. A boolean is true only for the exact text "true", so "True"
            // or "1" give false. Doubles use the inherited Provider, so "1.5" reads as 1.5 only if
            // that format's decimal separator is a dot.
            return xDocument.Descendants()
                                    .Where(x => x.Name.LocalName == "GetCatalogsResponse")
                                    .Select(x => new GetCatalogsRP
                                    {
                                        AnswerCode = Int32.Parse(x.Element(NS_BASE + "answerCode").Value),
                                        CatalogList = x.Elements().Where(x1 => x1.Name.LocalName == "catalogList").Select(x1 => new CatalogET
                                        {
                                            Id = Int32.Parse(x1.Element(NS_DATA + "id").Value),
                                            Description = x1.Element(NS_DATA + "description").Value,
                                            Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new CatalogETFlag
                                            {
                                                Enable = x2.Element(NS_DATA + "enable").Value == "true",
                                                UseCRM = x2.Element(NS_DATA + "useCRM").Value == "true",
                                                UsePeriod = x2.Element(NS_DATA + "usePeriod").Value == "true",
                                                NoExchanges = x2.Element(NS_DATA + "noExchanges").Value == "true",
                                                Validate = x2.Element(NS_DATA + "validate").Value == "true",
                                                VisibleTerminals = x2.Element(NS_DATA + "visible_terminals").Value == "true",
                                                VisibleCustomerAreas = x2.Element(NS_DATA + "visible_customer_areas").Value == "true",
                                                VisibleAdmin = x2.Element(NS_DATA + "visible_admin").Value == "true"
                                            }).First(),
                                            ExternalTransferProviderId = Int32.Parse(x1.Element(NS_DATA + "externalTransferProviderId").Value),
                                            ExchangeUnit = x1.Element(NS_DATA + "exchangeUnit").Value,
                                            CategoryList = x1.Elements().Where(x2 => x2.Name.LocalName == "categoriesWeights").Select(x2 => new CategoryWeight()
                                            {
                                                Id = Int32.Parse(x2.Element(NS_DATA + "id").Value),
                                                CategoryId = Int32.Parse(x2.Element(NS_DATA + "categoryId").Value),
                                                PvPoints = Double.Parse(x2.Element(NS_DATA + "pvPoints").Value, Provider),
                                                PvUnits = Double.Parse(x2.Element(NS_DATA + "pvUnits").Value, Provider)
                                            }).ToList(),
                                            LowerPointsLimit = Double.Parse(x1.Element(NS_DATA + "lowerPointsLimit").Value, Provider),
                                            UpperPointsLimit = Double.Parse(x1.Element(NS_DATA + "upperPointsLimit").Value, Provider)
                                        }).ToList()
                                    }).First();
        }
    }

}
