/*
 * Builds a shop search by category, network and visibility and maps the reply's shops, with
 * location and contact details, into GetShopsRP. Body turns the properties into a GetShopsRequest,
 * and HandleResonde reads the answer code and one Shop per shops element.
 */
using System;
using System.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
   public class GetShopsRQ : CustomerAreaRQ<GetShopsRP>
   {
      public long? ShopCategory { get; set; }

      public long? NetId { get; set; }

      /// <summary>
      /// Not nullable, so visible is always sent; a new request sends whatever default the bool
      /// has, false, unless set.
      /// </summary>
      public bool Visible { get; set; }

      public Pagination Pagination { get; set; }

      public GetShopsRQ() : base() { }

      /// <summary>
      /// ShopCategory and NetId are left out when null; for example NetId = 3 alone adds
      /// &lt;fid:netId&gt;3&lt;/fid:netId&gt; beside the always-present session and visible
      /// elements.
      /// </summary>
      protected override String Body()
      {
         return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:GetShopsRequest>   
                            <fid:session>{Session}</fid:session>    
                            {(ShopCategory.HasValue ? $"<fid:shopCategory>{ShopCategory.Value}</fid:shopCategory>" : "")}
                            {(NetId.HasValue ? $"<fid:netId>{NetId.Value}</fid:netId>" : "")}
                            <fid:visible>{Visible.ToLowerString()}</fid:visible>
                            {(Pagination != null ? Pagination.toXMLString() : "")}
                          </fid:GetShopsRequest>                     
                        </soapenv:Body>
                      </soapenv:Envelope>";
      }

      /// <summary>
      /// geoLat, geoLong and imageURL are read without ?., so a shop lacking any of them throws
      /// NullReferenceException, while address, number, zip, website, mail and telephone fall back
      /// to null. Shops match on the qualified name, not the local name, and no pagination is read
      /// back.
      /// </summary>
      protected override GetShopsRP HandleResonde(String responseString)
      {
         var doc = System.Xml.Linq.XDocument.Parse(responseString);
         var parentNS = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

         return (from response in doc.Descendants().Where(x => x.Name.LocalName == "GetShopsResponse")
                 select new GetShopsRP()
                 {
                    AnswerCode = Int32.Parse(response.Element(parentNS + "answerCode").Value),
                    Shops = response.Elements(parentNS + "shops").Select(x => new Shop()
                    {
                       Id = Int64.Parse(x.Element(parentNS + "id").Value),
                       Name = x.Element(parentNS + "name").Value,
                       Description = x.Element(parentNS + "description")?.Value,
                       GeoLat = Common.Utilities.ConvertDouble(x.Element(parentNS + "geoLat").Value),
                       GeoLong = Common.Utilities.ConvertDouble(x.Element(parentNS + "geoLong").Value),
                       Address = x.Element(parentNS + "address")?.Value,
                       AddressNumber = x.Element(parentNS + "addressNumber")?.Value,
                       Zip = x.Element(parentNS + "zip")?.Value,
                       Website = x.Element(parentNS + "website")?.Value,
                       Mail = x.Element(parentNS + "mail")?.Value,
                       ContactTelephone = x.Element(parentNS + "contactTelephone")?.Value,
                       ImageURL = x.Element(parentNS + "imageURL").Value
                    }).ToList()
                 }).First();
      }
   }
}
