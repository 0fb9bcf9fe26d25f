/*
 * Requests the session customer's prizes that have not been exchanged yet, optionally paged, and
 * parses the reply into a GetNotExchangedPrizesRP. The reply must contain a
 * GetNotExchangedPrizesResponse with an answerCode and a pagination block; otherwise First or the
 * .Value reads throw.
 */
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Linq;
using System.Xml.Linq;
using WSClient.Common;
using Newtonsoft.Json.Linq;

namespace WSClient.CustomerArea.Request
{
   public class GetNotExchangedPrizesRQ : CustomerAreaRQ<GetNotExchangedPrizesRP>
   {
      #region Attributes
      public Pagination Pagination { get; set; }
      #endregion

      #region Constructors
      public GetNotExchangedPrizesRQ()
      {
      }
      #endregion

      #region Methods
      protected override string Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetNotExchangedPrizesRequest>
                             <fid:session>{Session}</fid:session>
                             {(Pagination != null ? Pagination.toXMLString() : "")}
                          </fid:GetNotExchangedPrizesRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
      }

      protected override GetNotExchangedPrizesRP HandleResonde(string responseString)
      {
         XDocument xml = XDocument.Parse(responseString);

         string ns = $"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";

         return xml.Descendants().Where(x => x.Name.LocalName == "GetNotExchangedPrizesResponse")
            .Select(x => new GetNotExchangedPrizesRP()
            {
               AnswerCode = int.Parse(x.Element($"{ns}answerCode").Value),
               Prizes = x.Descendants($"{ns}prizes").Select(x1 => new ExchangePrize()
               {
                  Id = long.Parse(x1.Element($"{ns}id").Value),
                  Code = x1.Element($"{ns}code").Value,
               }).ToList(),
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
