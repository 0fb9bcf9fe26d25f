/*
 * Lists back-office nets and shops with optional filters. Body builds the envelope by string
 * concatenation and writes each filter element only when its value is set. HandleResonde maps each
 * netsAndShops child of the reply to a Shop with its parent ID, location levels and a single flags
 * entry.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using WSClient.BackOffice.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    public class GetShopsRQ: BackOfficeRQ<GetShopsRP>
    {
        /// <summary>
        /// Each nullable filter below is optional: null leaves its element out of the request.
        /// </summary>
        public long? CategoryId { get; set; }
        public long? NetId { get; set; }
        public long? ShopGroupId { get; set; }
        public bool? Enabled { get; set; }
        public bool? Visible { get; set; }
        Pagination Pagination { get; set; }

        public GetShopsRQ() : base() { }

        /// <summary>
        /// Bool filters are written with ToLowerString, which gives the XML Schema "true" or
        /// "false".
        /// </summary>
        protected override string Body()
        {
            // Unlike the other back-office requests here, the session element is spelled sessionId
            // rather than sessionID.
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.BACK_OFFICE_NS + @"' xmlns:fid1='" + Settings.Shared.BACK_OFFICE_NS2 + @"'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetShopsRequest>
                                 <fid:sessionId>" + SessionID + @"</fid:sessionId>
                                 " + (CategoryId.HasValue ? string.Format("<fid:categoryId>{0}</fid:categoryId>", CategoryId.Value) : "") + @"
                                 " + (NetId.HasValue ? string.Format("<fid:netId>{0}</fid:netId>", NetId.Value) : "") + @"
                                 " + (ShopGroupId.HasValue ? string.Format("<fid:shopGroupId>{0}</fid:shopGroupId>", ShopGroupId.Value) : "") + @"
                                 " + (Enabled.HasValue ? string.Format("<fid:enabled>{0}</fid:enabled>", Enabled.Value.ToLowerString()) : "") + @"
                                 " + (Visible.HasValue ? string.Format("<fid:visible>{0}</fid:visible>", Visible.Value.ToLowerString()) : "") + @"
                                 " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                              </fid:GetShopsRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
        }

        protected override GetShopsRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{"+Settings.Shared.BACK_OFFICE_NS+"}";
            string ns2 = "{" + Settings.Shared.BACK_OFFICE_NS2 + "}";
            return (from c in doc.Descendants()
                    where c.Name.LocalName == "GetShopsResponse"
                    select new GetShopsRP()
                    {
                        AnswerCode = int.Parse(c.Element(ns+"answerCode").Value),
                        Shops = (from x in c.Elements(ns+"netsAndShops")
                        select new Shop()
                        {
                            Id = long.Parse(x.Element(ns2+"id").Value),
                            FatherId = x.Element(ns2+"fatherId").Value != null && x.Element(ns2+"fatherId").Value.Trim() != "" ? long.Parse(x.Element(ns2+"fatherId").Value) : 0,
                            Name = x.Element(ns2+"name").Value,
                            Description = x.Element(ns2+"description")?.Value,
                            Address = x.Element(ns2+"address")?.Value,
                            GeoLevel1 = long.Parse(x.Element(ns2+"geoLevel1").Value),
                            GeoLevel2 = long.Parse(x.Element(ns2+"geoLevel2").Value),
                            GeoLevel3 = long.Parse(x.Element(ns2+"geoLevel3").Value),
                            Flags = (from x1 in x.Elements() 
                                     where x1.Name.LocalName == "flags" 
                                     select new Shop.ShopFlag()
                                     {
                                         Flags = x1.Element(ns2+"flags").Value,
                                         IsVisible = x1.Element(ns2+"isVisible").Value == "true"
                                     }).First()
                        }).ToList()
                    }).First();
        }
    }
}
