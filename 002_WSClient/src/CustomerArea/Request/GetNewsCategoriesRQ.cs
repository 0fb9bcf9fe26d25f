/*
 * Sends a customer-area SOAP request for news categories, filtered by name and optionally paged,
 * and reads back only the answer code into a GetNewsCategoriesRP.
 */
using WSClient.CustomerArea.Response;
using WSClient.Model;
using WSClient.Common;
using System.Linq;
using System.Security;
using System.Xml.Linq;

namespace WSClient.CustomerArea.Request
{
   /// <summary>
   /// Request for news categories filtered by name.
   /// </summary>
   public class GetNewsCategoriesRQ : CustomerAreaRQ<GetNewsCategoriesRP>
   {
      #region Attributes
      public string Name { get; set; }
      public Pagination Pagination { get; set; }
      #endregion

      #region Constructors
      public GetNewsCategoriesRQ()
      {
      }
      #endregion

      #region Methods
      protected override string Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetNewsCategoriesRequest>
                                 <fid:sessionID>{Session}</fid:sessionID>
                                 <fid:name>{SecurityElement.Escape(Name)}</fid:name>
                                 {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetNewsCategoriesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
      }

      protected override GetNewsCategoriesRP HandleResonde(string responseString)
      {
         XDocument doc = XDocument.Parse(responseString);
         string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

         // Takes only answerCode from the first GetNewsCategoriesResponse and throws through First
         // when that element is absent. No category list or pagination is read from the reply.
         return doc.Descendants()
            .Where(x => x.Name.LocalName == "GetNewsCategoriesResponse")
            .Select(x => new GetNewsCategoriesRP
            {
               AnswerCode = int.Parse(x.Element(ns + "answerCode").Value)
            }).First();
      }
      #endregion
   }
}
