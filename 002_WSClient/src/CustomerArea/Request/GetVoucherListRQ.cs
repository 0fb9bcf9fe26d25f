/*
 * Lists the session's vouchers, optionally filtered, and returns them as GetVoucherListRP. Body
 * writes the filter strings and paging into the request, and HandleResonde maps each voucherList
 * element to a Voucher.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
   public class GetVoucherListRQ : CustomerAreaRQ<GetVoucherListRP>
   {
      /// <summary>
      /// Filter and Valid are plain strings sent as given; null leaves the element out, while an
      /// empty string still writes an empty element.
      /// </summary>
      public String Filter { get; set; }

      public String Valid { get; set; }

      public Pagination Pagination { get; set; }

      public GetVoucherListRQ() : base() { }
 
      protected override String Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetVoucherListRequest>
                                 <fid:sessionID>{Session}</fid:sessionID>
                                 {(Filter != null ? $"<fid:filter>{Filter}</fid:filter>" : "")}
                                 {(Valid != null ? $"<fid:valid>{Valid}</fid:valid>" : "")}
                                 {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetVoucherListRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
      }

      /// <summary>
      /// Only the voucher id is required and parsed as Int64; expirationDate is read with ?., so
      /// ParseDate receives null when the element is missing. The answer code is stored but not
      /// checked, and no pagination is read back.
      /// </summary>
      protected override GetVoucherListRP HandleResonde(String responseString)
      {
         var doc = XDocument.Parse(responseString);
         var parentNS = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

         return (from response in doc.Descendants().Where(x => x.Name.LocalName == "GetVoucherListResponse")
                 select new GetVoucherListRP()
                 {
                    AnswerCode = Int32.Parse(response.Element(parentNS + "answerCode").Value),
                    Vouchers = response.Elements().Where(x => x.Name.LocalName == "voucherList").Select(x => new Voucher()
                    {
                       Id = Int64.Parse(x.Element(parentNS + "id").Value),
                       Title = x.Element(parentNS + "title")?.Value,
                       VoucherCode = x.Element(parentNS + "voucherCode")?.Value,
                       Description = x.Element(parentNS + "description")?.Value,
                       ExpirationDate = Common.Utilities.ParseDate(x.Element(parentNS + "expirationDate")?.Value),
                       UrlImageWS = x.Element(parentNS + "urlImageWS")?.Value
                    }).ToList()
                 }).First();
      }
   }
}
