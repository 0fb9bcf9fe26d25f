/*
 * Requests the session customer's news items and maps the reply into a GetNewsRP that holds the
 * answer code, the news list and the pagination. The request can be limited to seen or unseen
 * items and paged. Body writes newsSeen only when it has a value. HandleResonde loads the reply
 * through a lenient XmlReader and then walks it the same way as the other customer-area responses.
 */
using WSClient.CustomerArea.Response;
using WSClient.Model;
using System.Linq;
using System.Xml.Linq;
using WSClient.Common;
using System.Xml;
using System.IO;

namespace WSClient.CustomerArea.Request
{
   public class GetNewsRQ : CustomerAreaRQ<GetNewsRP>
   {
      #region Attributes
      /// <summary>
      /// Has three states. Null sends no newsSeen filter, while true or false sends the literal
      /// lowercase text.
      /// </summary>
      public bool? NewsSeen { get; set; }
      public Pagination Pagination { get; set; }
      #endregion

      #region Constructors
      public GetNewsRQ()
      {
      }
      #endregion

      #region Methods
      protected override string Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:GetNewsRequest>   
                                <fid:session>{Session}</fid:session>
                                {(NewsSeen.HasValue ? $"<fid:newsSeen>{(NewsSeen.Value ? "true" : "false")}</fid:newsSeen>" : string.Empty)}
                                {(Pagination != null ? Pagination.toXMLString() : "")}                                    
                            </fid:GetNewsRequest>                                                
                            </soapenv:Body>
            </soapenv:Envelope> ";
      }

      protected override GetNewsRP HandleResonde(string responseString)
      {
         XDocument xml;

         // Setting CheckCharacters to false stops the reader from rejecting characters outside the
         // XML character range. XDocument.Parse would refuse them, so this lets news text
         // containing such characters still load.
         XmlReaderSettings settings = new XmlReaderSettings { CheckCharacters = false };

         using (var stringReader = new StringReader(responseString))
         using (var xmlTextReader = XmlReader.Create(stringReader, settings))
         {
            xml = XDocument.Load(xmlTextReader);
         }


         string ns = $"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";

         return xml.Descendants().Where(x => x.Name.LocalName == "GetNewsResponse")
            .Select(x => new GetNewsRP()
            {
               AnswerCode = int.Parse(x.Element($"{ns}answerCode").Value),
               News= x.Elements($"{ns}news").Select(x1 => new News()
               {
                  Id= long.Parse(x1.Element($"{ns}id").Value),
                  Title = x1.Element($"{ns}title")?.Value,
                  SummaryText = x1.Element($"{ns}summaryText")?.Value,
                  FullText = x1.Element($"{ns}fullText")?.Value,
                  Image= x1.Element($"{ns}image")?.Value,
                  IssuedDate= Utilities.ParseDate(x1.Element($"{ns}issuedDate")?.Value),
                  ExpireDate= Utilities.ParseDate(x1.Element($"{ns}expireDate")?.Value),
                  ViewDate= Utilities.ParseDate(x1.Element($"{ns}viewDate")?.Value),
                  Seen= x1.Element($"{ns}seen").Value=="true",
                  SeenCount= int.Parse(x1.Element($"{ns}seenCount").Value),
                  NewsCategory= x1.Elements().Any(x2 => x2.Name.LocalName == "newsCategory") ? x1.Elements().Where(x2 => x2.Name.LocalName == "newsCategory").Select(x2 => new NewsCategory
                  {
                     Id=long.Parse(x2.Element($"{ns}ID").Value),
                     Name=x2.Element($"{ns}name").Value,
                  }).First() : new NewsCategory()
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
