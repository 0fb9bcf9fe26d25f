/*
 * Builds a SOAP request asking the customer-area service for a customer's polls and turns the
 * reply XML into a GetPollsByCustomerRP. Body interpolates the session and five filter strings
 * into a fixed envelope. HandleResonde parses the reply, finds GetPollsByCustomerResponse by local
 * name, and maps the answer code, each polls element and the pagination block. Lookups inside the
 * response use the namespace from Settings.Shared.CUSTOMER_AREA_NS. A reply whose elements sit in
 * another namespace finds no required child, and reading .Value then throws.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetPollsByCustomerRQ : CustomerAreaRQ<GetPollsByCustomerRP>
    {
        /// <summary>
        /// Filters are sent as given, and a null property still produces an element: interpolating
        /// null gives an empty string, so PollKind = null yields
        /// &lt;fid:pollKind&gt;&lt;/fid:pollKind&gt;.
        /// </summary>
        public string CompleteStatusFilter { get; set; }
        public string ActiveStatusFilter { get; set; }
        public string ResponseDateFrom { get; set; }
        public string ResponseDateTo { get; set; }
        public string PollKind { get; set; }

        public GetPollsByCustomerRQ() : base() { }

        protected override string Body()
        {
            // Every filter element is always written here, and the session element is named
            // session rather than sessionID.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:GetPollsByCustomerRequest>
                                <fid:session>{Session}</fid:session>
                                <fid:completeStatusFilter>{CompleteStatusFilter}</fid:completeStatusFilter>
                                <fid:activeStatusFilter>{ActiveStatusFilter}</fid:activeStatusFilter>
                                <fid:responseDateFrom>{ResponseDateFrom}</fid:responseDateFrom>
                                <fid:responseDateTo>{ResponseDateTo}</fid:responseDateTo>
                                <fid:pollKind>{PollKind}</fid:pollKind>
                            </fid:GetPollsByCustomerRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override GetPollsByCustomerRP HandleResonde(string responseString)
        {
            // XDocument.Parse uses default settings, so malformed XML or characters invalid in XML
            // make it throw instead of returning a partial result.
            XDocument doc = XDocument.Parse(responseString);
            // Prepending "{namespace}" to a local name forms an expanded XName, e.g. ns +
            // "answerCode" selects answerCode in the customer-area namespace.
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // The response is matched by local name anywhere in the document, so the SOAP envelope
            // around it does not matter; the final First() throws InvalidOperationException when
            // no such element exists.
            return doc.Descendants()
                        .Where(x1 => x1.Name.LocalName == "GetPollsByCustomerResponse")
                        .Select(x => new GetPollsByCustomerRP
                        {
                            AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                            Polls = x.Descendants(ns + "polls").Select(x1 => new Poll
                            {
                                Id = x1.Element(ns + "id").Value,
                                Title = x1.Element(ns + "title").Value,
                                Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags").Select(x2 => new FlagsPoll
                                {
                                    IsEnabled = x2.Element(ns + "isEnabled")?.Value == "true",
                                    IsTrivia = x2.Element(ns + "isTrivia")?.Value == "true",
                                }).FirstOrDefault(),
                                DateFrom = Utilities.ParseDate(x1.Element(ns + "dateFrom")?.Value),
                                DateTo = Utilities.ParseDate(x1.Element(ns + "dateTo")?.Value),
                                UrlImage = x1.Element(ns + "urlImage")?.Value,
                                EffectiveDays = x1.Element(ns + "effectiveDays").Value,
                                AnswerLinks = x1.Descendants().Where(x2 => x2.Name.LocalName == "answerLinks").Select(x2 => new AnswerLinks
                                {
                                    MovementId = x2.Element(ns + "movementId")?.Value,
                                    Url = x2.Element(ns + "url")?.Value
                                }).FirstOrDefault(),
                                PointsGiveCompletePoll = x1.Descendants().Where(x2 => x2.Name.LocalName == "pointsGiveCompletePoll").Select(x2 => new PointsGiveCompletePoll 
                                {
                                    PointsGive = Utilities.ConvertDouble(x2.Element(ns + "pointsGive").Value)
                                }).FirstOrDefault()
                            }).ToList(),
                            Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
                            {
                                InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                                RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                                RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                                ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                                TotalPages = int.Parse(x1.Element(ns + "totalPages").Value)
                            }).First()
                        }).First();
        }
    }
}
