/*
 * Builds a SOAP request for the session customer's account movements and parses the reply into a
 * GetMovementsRP. The request can be filtered by date range, movement kinds, shop, foreign id and
 * net id. Body builds the envelope in three steps so that a variable number of kind elements can
 * sit between the dates and shopId, and it leaves out every filter that is null. HandleResonde
 * maps each movement under the response's movements element into a Movement, including its first
 * flags and prizes blocks, and then reads the pagination block.
 */
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using WSClient.Common;
using Newtonsoft.Json.Linq;

namespace WSClient.CustomerArea.Request
{
   public class GetMovementsRQ : CustomerAreaRQ<GetMovementsRP>
   {
      #region Attributes
      public DateTime? InitialDate { get; set; }
      public DateTime? FinalDate { get; set; }
      /// <summary>
      /// Starts as an empty list, so by default no kind element is sent. If this is set to null,
      /// the foreach in Body throws.
      /// </summary>
      public List<int> Kinds { get; set; } = new List<int>();
      public long? ShopId { get; set; }
      public long? ForeignId { get; set; }
      public long? NetId { get; set; }
      public Pagination Pagination { get; set; }
      #endregion

      #region Constructors
      public GetMovementsRQ()
      {
      }
      #endregion

      #region Methods
      protected override string Body()
      {
         // The string stays open after finalDate on purpose, because the envelope is closed only
         // by the later append.
         string body = $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:GetMovementsRequest>
                                <fid:session>{Session}</fid:session>
                                {(InitialDate != null ? $"<fid:initialDate>{Utilities.DateFormat(InitialDate.Value)}</fid:initialDate>" : "")}
                                {(FinalDate != null ? $"<fid:finalDate>{Utilities.DateFormat(FinalDate.Value)}</fid:finalDate>" : "")}";

         // Writes one element per kind, in list order. For example, Kinds {1, 3} yields
         // <fid:kind>1</fid:kind><fid:kind>3</fid:kind>, and duplicates are repeated as given.
         foreach (int kind in Kinds)
         {
            body += $"<fid:kind>{kind}</fid:kind>";
         }

         body += $@"{(ShopId != null ? $"<fid:shopId>{ShopId.Value}</fid:shopId>" : "")}
                                {(ForeignId != null ? $"<fid:foreignId>{ForeignId.Value}</fid:foreignId>" : "")}
                                {(NetId != null ? $"<fid:netId>{NetId.Value}</fid:netId>" : "")}
                                {(Pagination != null ? Pagination.toXMLString() : "")}
                            </fid:GetMovementsRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";

         return body;
      }

      protected override GetMovementsRP HandleResonde(string responseString)
      {
         XDocument xml = XDocument.Parse(responseString);

         string ns = $"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";

         // Uses the first GetMovementsResponse matched by local name. First throws when either
         // that element or the pagination element is missing.
         return xml.Descendants().Where(x => x.Name.LocalName == "GetMovementsResponse")
            .Select(x => new GetMovementsRP()
            {
               AnswerCode = int.Parse(x.Element($"{ns}answerCode").Value),
               Movements = x.Elements($"{ns}movements").Elements($"{ns}movement").Select(x1 => new Movement()
               {
                  Id = long.Parse(x1.Element($"{ns}id").Value),
                  Campaign = long.Parse(x1.Element($"{ns}campaign").Value),
                  Terminal = int.Parse(x1.Element($"{ns}terminal").Value),
                  Card = x1.Element($"{ns}card").Value,
                  CardOld = x1.Element($"{ns}cardOld").Value,
                  Kind = int.Parse(x1.Element($"{ns}kind").Value),
                  MovementDescription = MovementDictionary.Map[int.Parse(x1.Element($"{ns}kind").Value)],
                  Customer = x1.Element($"{ns}customer").Value,
                  Operator = int.Parse(x1.Element($"{ns}operator").Value),
                  DateTime = Utilities.ParseDate(x1.Element($"{ns}dateTime").Value),
                  LocalTime = Utilities.ParseDate(x1.Element($"{ns}localTime").Value),
                  ChargedCredits = Utilities.ConvertDouble(x1.Element($"{ns}chargedCredits").Value),
                  DischargedCredits = Utilities.ConvertDouble(x1.Element($"{ns}dischargedCredits").Value),
                  ChargedGiftCredits = Utilities.ConvertDouble(x1.Element($"{ns}chargedGiftCredits").Value),
                  DischargedGiftCredits = Utilities.ConvertDouble(x1.Element($"{ns}dischargedGiftCredits").Value),
                  ChargedPoints = Utilities.ConvertDouble(x1.Element($"{ns}chargedPoints").Value),
                  DischargedPoints = Utilities.ConvertDouble(x1.Element($"{ns}dischargedPoints").Value),
                  ChargedPointsStatus = Utilities.ConvertDouble(x1.Element($"{ns}chargedPointsStatus").Value),
                  DischargedPointsStatus = Utilities.ConvertDouble(x1.Element($"{ns}dischargedPointsStatus").Value),
                  CurrencyConversion = Utilities.ConvertDouble(x1.Element($"{ns}currencyConversion").Value),
                  ProfitMoneyLocal = Utilities.ConvertDouble(x1.Element($"{ns}profitMoneyLocal").Value),
                  TotalMoney = Utilities.ConvertDouble(x1.Element($"{ns}totalMoney").Value),
                  TotalBenefits = Utilities.ConvertDouble(x1.Element($"{ns}totalBenefits").Value),
                  Notes = x1.Element($"{ns}notes")?.Value,
                  Discount = Utilities.ConvertDouble(x1.Element($"{ns}discount").Value),
                  KindCharge = int.Parse(x1.Element($"{ns}kindCharge").Value),
                  ForeignPeriodId = x1.Element($"{ns}foreignPeriodId").Value,
                  Flags = x1.Elements($"{ns}flags").Select(x2 => new FlagMovement
                  {
                     Flags = long.Parse(x2.Element($"{ns}flags").Value),
                     Canceled = x2.Element($"{ns}canceled")?.Value == "true",
                     WinPromo = x2.Element($"{ns}winPromo")?.Value == "true",
                     WinDiscount = x2.Element($"{ns}winDiscount")?.Value == "true",
                  }).FirstOrDefault(),
                  Prizes = x1.Elements($"{ns}prizes").Select(x2 => new PrizeMovement
                  {
                     Id = long.Parse(x2.Element($"{ns}id")?.Value),
                     ExchangeDate = Utilities.ParseDate(x2.Element($"{ns}exchangeDate").Value),
                     Flags = x2.Elements($"{ns}flags").Select(x3 => new PrizeExchangeFlag
                     {
                        Flags = int.Parse(x3.Element($"{ns}flags").Value),
                        AvailableForRetirement = x3.Element($"{ns}availableForRetirement").Value == "true",
                        Ordered = x3.Element($"{ns}ordered").Value == "true",
                        Retired = x3.Element($"{ns}retired").Value == "true",
                        SentToShop = x3.Element($"{ns}sentToShop").Value == "true",
                        InStock = x3.Element($"{ns}inStock").Value == "true",
                        Confirmed = x3.Element($"{ns}confirmed").Value == "true",
                        ReturnedForDamage = x3.Element($"{ns}returnedForDamage").Value == "true",
                        NotDeliveredCustomerMissing = x3.Element($"{ns}notDeliveredCustomerMissing").Value == "true",
                        InTransit = x3.Element($"{ns}inTransit").Value == "true",
                     }).FirstOrDefault(),
                     Points = Utilities.ConvertDouble(x2.Element($"{ns}points").Value),
                     Prize = x2.Elements($"{ns}prize").Select(x3 => new Prize
                     {
                        Id = long.Parse(x3.Element($"{ns}id").Value),
                        Code = x3.Element($"{ns}prizeCode").Value,
                        CatalogId = long.Parse(x3.Element($"{ns}idCatalog").Value),
                     }).FirstOrDefault(),

                     Name = x2.Element($"{ns}name").Value,
                  }).FirstOrDefault(),

               }).ToList(),
               Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination")
                  .Select(x1 => new Pagination()
                  {
                     InitLimit = int.Parse(x1.Element($"{ns}InitLimit").Value),
                     RowCount = int.Parse(x1.Element($"{ns}rowCount").Value),
                     RecordsTotal = int.Parse(x1.Element($"{ns}recordsTotal").Value),
                     ActualPage = int.Parse(x1.Element($"{ns}actualPage").Value),
                     TotalPages = int.Parse(x1.Element($"{ns}totalPages").Value),
                  }).First(),
            }).First();
      }
      #endregion
   }
}
