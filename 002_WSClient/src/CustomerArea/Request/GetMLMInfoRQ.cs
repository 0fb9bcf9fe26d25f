/*
 * Builds a SOAP request that asks the customer-area service for MLM information about the
 * session's customer, and turns the XML reply into a GetMLMInfoRP. Body renders the envelope from
 * Session and an optional Pagination block. HandleResonde parses the reply string and finds the
 * GetMLMInfoResponse element by local name. It then maps the answer code, the inferior-level
 * customers and the pagination block into model objects.
 */
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using WSClient.Common;
using Newtonsoft.Json.Linq;

namespace WSClient.CustomerArea.Request
{
   public class GetMLMInfoRQ : CustomerAreaRQ<GetMLMInfoRP>
   {
      #region Attributes
      /// <summary>
      /// Optional paging. When it is null, no pagination element is sent at all.
      /// </summary>
      public Pagination Pagination { get; set; }
      #endregion

      #region Constructors
      public GetMLMInfoRQ()
      {
      }
      #endregion

      #region Methods
      protected override string Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetMLMInfoRequest>
                                 <fid:sessionID>{Session}</fid:sessionID>
                                 {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetMLMInfoRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
      }
         
      protected override GetMLMInfoRP HandleResonde(string responseString)
      {
         XDocument xml = XDocument.Parse(responseString);

         // Wraps the namespace in braces so that appending a local name gives an expanded name
         // such as "{ns}answerCode", which LINQ to XML turns into a namespace plus a local name.
         string ns = $"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";

         // Only the first GetMLMInfoResponse found anywhere in the document is used. First throws
         // InvalidOperationException when there is none, and also when the response has no
         // pagination element. A missing answerCode or customer id element throws as soon as
         // .Value is read.
         return xml.Descendants().Where(x => x.Name.LocalName == "GetMLMInfoResponse")
            .Select(x => new GetMLMInfoRP()
            {
               AnswerCode = int.Parse(x.Element($"{ns}answerCode").Value),
               InferiorLevelCustomers= x.Elements($"{ns}inferiorLevelCustomers") != null? x.Descendants()
                   .Where(x1 => x1.Name.LocalName == "inferiorLevelCustomers")
                   .Select(x1 => new CustomerMLNInfo
                   {
                       Id = long.Parse(x1.Element($"{ns}id").Value),
                       CampaignId = long.Parse(x1.Element($"{ns}campaign")?.Value ?? "0"),
                       Card = x1.Element($"{ns}card")?.Value,
                       Status = short.Parse(x1.Element($"{ns}status")?.Value ?? "0"),
                       GarrotorCode = x1.Element($"{ns}garrotorCode")?.Value,
                       Name = x1.Element($"{ns}name")?.Value,
                       Surname = x1.Element($"{ns}surname")?.Value,
                       DynamicFields = x1.Elements($"{ns}customerDynamicFields") != null ? x1.Elements($"{ns}customerDynamicFields").Select(x2 => new CustomerLoginDynamicFields
                       {
                           Id = x2.Element($"{ns}id")?.Value,
                           Value = x2.Element($"{ns}value")?.Value,
                       }).ToList()
                        : new List<CustomerLoginDynamicFields>(),
                       CustomerInformationToExpired = x1.Elements($"{ns}customerInformationToExpired").Any() ? x1.Elements($"{ns}customerInformationToExpired").Select(x2 => new CustomerInformationToExpired
                       {
                           PointToExpire = Utilities.ConvertDouble(x2.Element($"{ns}pointToExpire").Value),
                           PeriodoForeignId = x2.Element($"{ns}periodoForeignid").Value,
                           DateClose = Utilities.ParseDate(x2.Element($"{ns}dateClose").Value)
                       }).First() : new CustomerInformationToExpired()
                   })
                   .ToList()
                   : new List<CustomerMLNInfo>(),
               Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination")
                  .Select(x1 => new Pagination()
                  {
                     InitLimit = int.Parse(x1.Element($"{ns}InitLimit").Value),
                     RowCount = int.Parse(x1.Element($"{ns}rowCount").Value),
                     RecordsTotal = int.Parse(x1.Element($"{ns}recordsTotal").Value),
                     ActualPage = int.Parse(x1.Element($"{ns}actualPage").Value),
                     TotalPages = int.Parse(x1.Element($"{ns}totalPages").Value),
                  }).First()
            }).First();
      }
      #endregion
   }
}
