/*
 * Requests the country list, optionally paged, and parses the reply into a GetCountryRP holding a
 * list of Country objects and the reply's Pagination block. Body adds the request's Pagination
 * only when one is set. HandleResonde reads the countries and the first pagination element of the
 * first GetCountriesResponse.
 */
using System.Linq;
using System.Xml.Linq;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class GetCountryRQ : CustomerAreaRQ<Response.GetCountryRP>
    {
        /// <summary>
        /// Optional paging input: when it is null, Body inserts nothing; otherwise it inserts the
        /// text returned by toXMLString directly inside GetCountriesRequest.
        /// </summary>
        public Model.Pagination Pagination { get; set; }

        public GetCountryRQ() : base() { }

        protected override string Body()
        {
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:GetCountriesRequest>
                                <fid:session>{Session}</fid:session>
                                {(Pagination != null ? Pagination.toXMLString() : "")}
                            </fid:GetCountriesRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override Response.GetCountryRP HandleResonde(string responseString)
        {
            XDocument root = XDocument.Parse(responseString);
            string ns = $@"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";
            // Countries are matched by full name including the namespace, so countries elements in
            // another namespace are skipped, unlike the other lookups, which match on local name
            // only. If none are found, the list is empty. Pagination is read from the reply even
            // when the request had none, and First throws InvalidOperationException if the reply
            // has no pagination element. Country Id is parsed as a long, and the five paging
            // values must fit in int.
            return root.Descendants()
                      .Where(x => x.Name.LocalName == "GetCountriesResponse")
                      .Select(x => new Response.GetCountryRP
                      {
                          AnswerCode = int.Parse(x.Element($@"{ns}answerCode").Value),
                          Countries = x.Descendants($@"{ns}countries")
                            .Select(x1 => new Model.Country
                            {
                                Id = long.Parse(x1.Element($@"{ns}id").Value),
                                Name = x1.Element($@"{ns}name").Value
                            })
                            .ToList(),
                          Pagination = x.Descendants()
                                        .Where(x1 => x1.Name.LocalName == "pagination")
                                        .Select(x1 => new Model.Pagination
                                        {
                                            InitLimit = int.Parse(x1.Element($@"{ns}InitLimit").Value),
                                            RowCount = int.Parse(x1.Element($@"{ns}rowCount").Value),
                                            RecordsTotal = int.Parse(x1.Element($@"{ns}recordsTotal").Value),
                                            ActualPage = int.Parse(x1.Element($@"{ns}actualPage").Value),
                                            TotalPages = int.Parse(x1.Element($@"{ns}totalPages").Value)
                                        })
                                        .First()
                      })
                      .First();
        }
    }
}
