/*
 * Requests the dynamic field definitions for the session, optionally one page at a time. Body
 * sends the session and, when Pagination is set, its XML form. HandleResonde maps every
 * dynamicFields element of the reply to a DynamicField with its flags, options and type, and
 * returns the reply's pagination with the answer code.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Its generic argument makes HandleResonde return a GetDynamicFieldsRP.
    /// </summary>
    public class GetDynamicFieldsRQ : CustomerAreaRQ<GetDynamicFieldsRP>
    {
        /// <summary>
        /// Optional paging for the request; if it is left null, the request carries only the
        /// session.
        /// </summary>
        public Pagination Pagination { get; set; }

        public GetDynamicFieldsRQ() : base() { }

        protected override String Body()
        {
            // The output of Pagination.toXMLString() is inserted right after the session element,
            // so it must be markup that is valid inside GetDynamicFieldsRequest.
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS + @"'>
                        <soapenv:Header/>
                            <soapenv:Body>          
                                <fid:GetDynamicFieldsRequest>   
                                    <fid:session>" + Session + @"</fid:session>
                                    " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                                </fid:GetDynamicFieldsRequest>                  
                     </soapenv:Body>
                   </soapenv:Envelope>";
        }

        /// <summary>
        /// Parses the reply into a GetDynamicFieldsRP. Unlike GetCustomerRQ, fields are read with
        /// .Value and no ?., so any missing child element throws NullReferenceException, and
        /// pagination, flags and type use First, which throws when the element is absent.
        /// dynamicFields and options are collected at any depth with ToList, so finding none gives
        /// an empty list rather than an error. Model.Type is qualified because, with System
        /// imported, a bare Type would be ambiguous.
        /// </summary>
        protected override GetDynamicFieldsRP HandleResonde(string responseString)
        {
            // The flags lookup matches by local name both the outer flags element and its inner
            // flags child. Descendants yields them in document order, so First picks the outer
            // element, and the value of its inner flags becomes FlagsID.
            XDocument doc = XDocument.Parse(responseString);

            // Same expanded-name prefix as in the customer request: for a namespace U, ns +
            // "order" is "{U}order". InitLimit is looked up with a capital I, and names are
            // case-sensitive, so an initLimit element would not match.
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // Only "true" maps to true. "True", "1" or a missing flag all become false.
            // The reply's Pagination can be assigned to the next request, with the page adjusted,
            // to walk the pages until ActualPage reaches TotalPages.
            return doc.Descendants().Where(x1 => x1.Name.LocalName == "GetDynamicFieldsResponse")
              .Select(x => new GetDynamicFieldsRP
              {
                  AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                  DynamicFields = x.Descendants(ns + "dynamicFields")
                        .Select(x1 => new DynamicField
                        {
                            Id = long.Parse(x1.Element(ns + "id").Value),
                            CampaignId = long.Parse(x1.Element(ns + "campaignID").Value),
                            Name = x1.Element(ns + "name").Value,
                            Flags = x1.Descendants().Where(x2 => x2.Name.LocalName == "flags")
                                    .Select(x2 => new Flags
                                    {
                                        FlagsID = int.Parse(x2.Element(ns + "flags").Value),
                                        IsEnabled = x2.Element(ns + "isEnabled").Value == "true" ? true : false,
                                        IsMandatory = x2.Element(ns + "isMandatory").Value == "true" ? true : false,
                                        IsVisible = x2.Element(ns + "isVisible").Value == "true" ? true : false,
                                        ChargePoints = x2.Element(ns + "chargePoints").Value == "true" ? true : false,

                                    }).First(),
                            Order = short.Parse(x1.Element(ns + "order").Value),
                            Options = x1.Descendants(ns + "options")
                                        .Select(x2 => new Option
                                        {
                                            Id = x2.Element(ns + "id").Value,
                                            Value = x2.Element(ns + "value").Value,
                                            UseDefaultValue = x2.Element(ns + "useDefaultValue").Value == "true" ? true : false
                                        }).ToList(),
                            Representation = int.Parse(x1.Element(ns + "representation").Value),
                            Type = x1.Descendants().Where(x2 => x2.Name.LocalName == "type")
                                        .Select(x2 => new Model.Type
                                        {
                                            Id = long.Parse(x2.Element(ns + "id").Value),
                                            DataType = short.Parse(x2.Element(ns + "dataType").Value),
                                            Length = int.Parse(x2.Element(ns + "length").Value)
                                        }).First()
                        }).ToList(),
                  Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination")
                                                .Select(x1 => new Pagination
                                                {
                                                    InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
                                                    RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
                                                    RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
                                                    ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
                                                    TotalPages = int.Parse(x1.Element(ns + "totalPages").Value)
                                                }).First()
              }).First();
        }
    }
}
