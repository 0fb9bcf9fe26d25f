/*
 * Turns a set of optional prize filters into a SOAP GetPrizesRequest and turns the
 * GetPrizesResponse text back into a GetPrizesRP. Body reads the public properties and Session and
 * writes them into the envelope, leaving out each nullable filter that has no value. HandleResonde
 * walks the response document: the answer code, one PrizeCustomer per prizes element with its
 * category, flags and extra images nested inside, and a required pagination block. Both overrides
 * use the namespace in Settings.Shared.CUSTOMER_AREA_NS, which names the fid prefix on the way out
 * and qualifies element lookups on the way back.
 */
using System;
using System.IO;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
   public class GetPrizesRQ : CustomerAreaRQ<GetPrizesRP>
   {
      /// <summary>
      /// Optional paging block; when null no pagination element is written, otherwise the text from
      /// Pagination.toXMLString is placed inside the request.
      /// </summary>
      public Pagination Pagination { get; set; }

      public long? CategoryId { get; set; }

      public long? CatalogId { get; set; }

      public bool? PrizeEnabled { get; set; }

      public string PrizeCode { get; set; }

      public bool? OnlyOutstandingPrize { get; set; }

      public bool? OnlySeasonal { get; set; }

      public int? FilterKindSeenAndRedeemed { get; set; }

      public int? LastDays { get; set; }

      public GetPrizesRQ() : base() { }

      protected override String Body()
      {
         // Each nullable filter adds its element only when it has a value, so an unset filter is
         // absent rather than empty; for example CategoryId = 5 with every other filter null gives
         // just session, <fid:categoryId>5</fid:categoryId> and any pagination. PrizeCode is
         // tested for null, not emptiness, so an empty string still writes an empty prizeCode
         // element. Elements come out in the order written here, not in property order.
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetPrizesRequest>
                                 <fid:session>{Session}</fid:session>
                                {(CategoryId.HasValue ? $"<fid:categoryId>{CategoryId.Value}</fid:categoryId>" : "")}
                                {(CatalogId.HasValue ? $"<fid:catalogId>{CatalogId.Value}</fid:catalogId>" : "")}
                                {(PrizeEnabled.HasValue ? $"<fid:prizeEnabled>{PrizeEnabled.Value.ToLowerString()}</fid:prizeEnabled>" : "")}
                                {(PrizeCode != null ? $"<fid:prizeCode>{PrizeCode}</fid:prizeCode>" : "")}
                                {(OnlyOutstandingPrize.HasValue ? $"<fid:onlyOutstandingPrize>{OnlyOutstandingPrize.Value.ToLowerString()}</fid:onlyOutstandingPrize>" : "")}
                                {(FilterKindSeenAndRedeemed.HasValue ? $"<fid:filterKindSeenAndRedeemed>{FilterKindSeenAndRedeemed.Value}</fid:filterKindSeenAndRedeemed>" : "")}
                                {(LastDays.HasValue ? $"<fid:lastDays>{LastDays.Value}</fid:lastDays>" : "")}
                                {(OnlySeasonal.HasValue ? $"<fid:onlySeasonal>{OnlySeasonal.Value.ToLowerString()}</fid:onlySeasonal>" : "")}                                                                                                                                    
                                 <!--<fid:filterKind>?</fid:filterKind>-->
                                 
                                 <!--<fid:prizesCount>?</fid:prizesCount>
                                 <fid:filterKindQualification>?</fid:filterKindQualification>-->                                 
                                 {(Pagination != null ? Pagination.toXMLString() : "")} 
                              </fid:GetPrizesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
      }

      /// <summary>
      /// Builds one GetPrizesRP from the first GetPrizesResponse element found anywhere in the
      /// document, so the envelope and body around it need no handling. A missing required child
      /// makes .Value throw NullReferenceException and a malformed number makes Parse throw; only
      /// the lookups written with ?. tolerate absence and give null.
      /// </summary>
      protected override GetPrizesRP HandleResonde(String responseString)
      {
         // Loading through an XmlReader with CheckCharacters off turns off the reader's character
         // checking; the other requests use XDocument.Parse with default settings instead.
         using (StringReader stringReader = new StringReader(responseString))
         using (var reader = System.Xml.XmlReader.Create(stringReader, new System.Xml.XmlReaderSettings() { CheckCharacters = false }))
         {
            var doc = System.Xml.Linq.XDocument.Load(reader);
            // Wrapping the namespace in braces gives the expanded-name form XName accepts, so
            // parentNS + "answerCode" matches only an answerCode in that namespace, while the
            // Where clauses on LocalName match a name in any namespace.
            var parentNS = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // First throws InvalidOperationException when no GetPrizesResponse element exists;
            // when several exist, only the first is used.
            return (from response in doc.Descendants().Where(x => x.Name.LocalName == "GetPrizesResponse")
                    select new GetPrizesRP()
                    {
                       // The answer code is only stored, not tested, so parsing of prizes and the
                       // required pagination goes on whatever its value.
                       AnswerCode = Int32.Parse(response.Element(parentNS + "answerCode").Value),
                       PrizeList = response.Elements().Where(x => x.Name.LocalName == "prizes").Select(x => new PrizeCustomer()
                       {
                          Id = Int32.Parse(x.Element(parentNS + "id").Value),
                          Name = x.Element(parentNS + "name").Value,
                          Description = x.Element(parentNS + "description")?.Value,
                          Points = Common.Utilities.ConvertDouble(x.Element(parentNS + "points").Value),
                          MoneyValue = Common.Utilities.ConvertDouble(x.Element(parentNS + "moneyValue").Value),
                          Stock = Int32.Parse(x.Element(parentNS + "stock").Value),
                          MaxToExchange = Int32.Parse(x.Element(parentNS + "maxToExchange").Value),
                          PrizeCode = x.Element(parentNS + "prizeCode").Value,
                          Category = (from xCategory in x.Elements().Where(y => y.Name.LocalName == "category")
                                      select new PrizeCategory()
                                      {
                                         // Category comes from the first category child of the
                                         // prize and stays null when there is none; all five
                                         // category fields are required, and id and idFather are
                                         // Int64 while the prize Id is Int32.
                                         Id = Int64.Parse(xCategory.Element(parentNS + "id").Value),
                                         Description = xCategory.Element(parentNS + "description").Value,
                                         IdFather = Int64.Parse(xCategory.Element(parentNS + "idFather").Value),
                                         Order = Int32.Parse(xCategory.Element(parentNS + "order").Value),
                                         ImageFile = xCategory.Element(parentNS + "imageFile").Value,
                                         Flags = (from xCategoryFlags in xCategory.Descendants().Where(y => y.Name.LocalName == "flags")
                                                  select new PrizeCategoryFlag()
                                                  {
                                                     // Each flag is taken from its own element; a missing
                                                     // outstandingPrizeCategory reads as false. First throws
                                                     // when a category has no flags
                                                     // element.
                                                     Enabled = xCategoryFlags.Element(parentNS + "enabled").Value == "true",
                                                     OutstandingPrizeCategory = xCategoryFlags.Element(parentNS + "outstandingPrizeCategory")?.Value == "true"
                                                  }).First()
                                      }).FirstOrDefault(),
                          Flags = (from xFlags in x.Elements().Where(y => y.Name.LocalName == "flags")
                                   select new CustomerPrizeFlag()
                                   {
                                      // Prize flags likewise take only the first flags child,
                                      // giving null when absent; each of the five flag elements
                                      // must be present, and only the exact text "true" yields
                                      // true, so "True" or "1" reads as false.
                                      Enabled = xFlags.Element(parentNS + "enabled").Value == "true",
                                      MixedPayment = xFlags.Element(parentNS + "mixedPayment").Value == "true",
                                      OnlyMoneyToPay = xFlags.Element(parentNS + "onlyMoneyToPay").Value == "true",
                                      OutstandingPrize = xFlags.Element(parentNS + "outstandingPrize").Value == "true",
                                      Seasonal = xFlags.Element(parentNS + "seasonal").Value == "true"
                                   }).FirstOrDefault(),
                          PathImage = x.Element(parentNS + "pathImage")?.Value,
                          PathImageAbsolute = x.Element(parentNS + "pathImageAbsolute")?.Value,
                          IssueDate = Common.Utilities.ParseDate(x.Element(parentNS + "issueDate").Value),
                          ForeignId = Common.Utilities.ConvertDouble(x.Element(parentNS + "foreignId").Value),
                          IdCatalog = Int64.Parse(x.Element(parentNS + "idCatalog").Value),
                          CurrencyId = Int64.Parse(x.Element(parentNS + "currencyId").Value),
                          CurrencySymbol = x.Element(parentNS + "currencySymbol").Value,
                          OtherImages = x.Elements().Where(y => y.Name.LocalName == "otherImages").Select(y => new OtherImage()
                          {
                             PathImage = y.Element(parentNS + "pathImage").Value,
                             PathImageAbsolute = y.Element(parentNS + "pathImageAbsolute").Value,
                             OrderImage = Int32.Parse(y.Element(parentNS + "orderImage").Value)
                          }).ToList(),
                          CountSee = Int32.Parse(x.Element(parentNS + "countSee").Value),
                          CountRedention = Int32.Parse(x.Element(parentNS + "countRedention").Value)
                       }).ToList(),
                       Pagination = (from xPagination in response.Descendants().Where(x => x.Name.LocalName == "pagination")
                                     select new Pagination()
                                     {
                                        // Pagination is searched among all descendants of the
                                        // response, and First throws when none exists, failing the
                                        // whole response even when prizes parsed; InitLimit is
                                        // read with a capital I, unlike its siblings.
                                        InitLimit = Int32.Parse(xPagination.Element(parentNS + "InitLimit").Value),
                                        RowCount = Int32.Parse(xPagination.Element(parentNS + "rowCount").Value),
                                        RecordsTotal = Int32.Parse(xPagination.Element(parentNS + "recordsTotal").Value),
                                        ActualPage = Int32.Parse(xPagination.Element(parentNS + "actualPage").Value),
                                        TotalPages = Int32.Parse(xPagination.Element(parentNS + "totalPages").Value)
                                     }).First()
                    }).First();
         }
      }
   }
}
