/*
 * Builds the SOAP ModifyCustomerRequest envelope from the Customer property and turns the reply
 * into a ModifyCustomerRP. Body joins the envelope from three pieces: the fixed customer fields,
 * one customerDynamicFields element per dynamic field, then the social ids and closing tags.
 * Element order in the request follows that sequence. HandleResonde parses the reply text, finds
 * the ModifyCustomerResponse element and maps its answer code and its customer child back into a
 * Customer, including privacy flags and point balances. Customer must be set before Body runs,
 * because every field is read from it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using static WSClient.Settings;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    //Clase para modificar los datos de un cliente
    public class ModifyCustomerRQ : CustomerAreaRQ<ModifyCustomerRP>
    {
        /// <summary>
        /// Customer whose data Body sends. Body dereferences it, its Privacy and its DynamicFields
        /// without null checks, so all three must be set. An empty DynamicFields list just adds no
        /// dynamic field elements.
        /// </summary>
        public Customer Customer { get; set; }

        /// <summary>
        /// Adds no setup beyond the parameterless base constructor, so Customer stays null until
        /// assigned.
        /// </summary>
        public ModifyCustomerRQ():base()
        {

        }
         

        /// <summary>
        /// Converts a value to its string form and escapes it for XML text, so a surname of
        /// "A&amp;B" is sent as "A&amp;amp;B" and a '&lt;' as "&amp;lt;".
        /// </summary>
        private static string XmlText(object value)
        {
            // A null value yields null, which string interpolation renders as nothing, so an
            // always-written element such as gender becomes an empty element instead of being
            // dropped.
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// Most optional elements are emitted only when their property is not null. Gender and
        /// mobileContactData are always emitted. MailContactData is also left out when it is empty
        /// or only whitespace, so "  " sends no mail element. The three privacy booleans are always
        /// sent through the ToLowerString extension, and Birthdate goes through
        /// Utilities.DateFormat after unwrapping the nullable.
        /// </summary>
        protected override string Body()
        {
            // Country, GeoLat, GeoLong and the geoLevel values are interpolated without XmlText.
            // GeoLat and GeoLong are formatted with the invariant culture, so a latitude of 40.5
            // stays "40.5" under a comma-decimal culture.
            var body = $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:ModifyCustomerRequest>   
                                <fid:session>{Session}</fid:session>    
                                <fid:customer>     
                                    {(Customer.IdentityCard != null ? $"<fid:identityCard>{XmlText(Customer.IdentityCard)}</fid:identityCard>" : "")}
                                    {(Customer.Name != null ? $"<fid:name>{XmlText(Customer.Name)}</fid:name>" : "")}
                                    {(Customer.Surname != null ? $"<fid:surname>{XmlText(Customer.Surname)}</fid:surname>" : "")}
                                    <fid:gender>{XmlText(Customer.Gender)}</fid:gender>
                                    {(Customer.Birthdate != null ? $"<fid:birthdate>{Utilities.DateFormat((DateTime)Customer.Birthdate)}</fid:birthdate>" : "")}
                                    {(Customer.Notes != null ? $"<fid:notes>{XmlText(Customer.Notes)}</fid:notes>" : "")}
                                    <fid:privacy>            
                                        <fid:usedForPromotions>{Customer.Privacy.UsedForPromotions.ToLowerString()}</fid:usedForPromotions>             
                                        <fid:usedForStatistics>{Customer.Privacy.UsedForStatistics.ToLowerString()}</fid:usedForStatistics>              
                                        <fid:usedByOthers>{Customer.Privacy.UsedByOthers.ToLowerString()}</fid:usedByOthers>               
                                    </fid:privacy>
                                    {(Customer.MailContactData != null && Customer.MailContactData.Trim() != "" ? $"<fid:mailContactData>{XmlText(Customer.MailContactData)}</fid:mailContactData>" : "")}             
                                    <fid:mobileContactData>{XmlText(Customer.MobileContactData)}</fid:mobileContactData>                  
                                    {(Customer.ContactNameContactData != null ? $"<fid:contactNameContactData>{XmlText(Customer.ContactNameContactData)}</fid:contactNameContactData>" : "")}                   
                                    {(Customer.TelephoneContactData != null ? $"<fid:telephoneContactData>{XmlText(Customer.TelephoneContactData)}</fid:telephoneContactData>" : "")}                    
                                    {(Customer.FaxContactData != null ? $"<fid:faxContactData>{XmlText(Customer.FaxContactData)}</fid:faxContactData>" : "")}
                                    {(Customer.Address != null ? $"<fid:address>{XmlText(Customer.Address)}</fid:address>" : "")}
                                    {(Customer.AddressNumber != null ? $"<fid:addressNumber>{XmlText(Customer.AddressNumber)}</fid:addressNumber>" : "")}                       
                                    {(Customer.AddressPrefix != null ? $"<fid:addressPrefix>{XmlText(Customer.AddressPrefix)}</fid:addressPrefix>" : "")}                        
                                    {(Customer.Zip != null ? $"<fid:zip>{XmlText(Customer.Zip)}</fid:zip>" : "")}                         
                                    {(Customer.GeoLat != null ? $"<fid:geo_lat>{ Customer.GeoLat.Value.ToString(CultureInfo.InvariantCulture)}</fid:geo_lat>" : "")}                          
                                    {(Customer.GeoLong != null ? $"<fid:geo_long>{ Customer.GeoLong.Value.ToString(CultureInfo.InvariantCulture)}</fid:geo_long>" : "")}
                                    {(Customer.Country != null ? $"<fid:country>{Customer.Country}</fid:country>" : "")}

                                    {(Customer.GeoLevel1 != null ? $"<fid:geoLevel1>{Customer.GeoLevel1}</fid:geoLevel1>" : "")}
                                    {(Customer.GeoLevel2 != null ? $"<fid:geoLevel2>{Customer.GeoLevel2}</fid:geoLevel2>" : "")}
                                    {(Customer.GeoLevel3 != null ? $"<fid:geoLevel3>{Customer.GeoLevel3}</fid:geoLevel3>" : "")}
                                    {(Customer.GeoLevel4 != null ? $"<fid:geoLevel4>{Customer.GeoLevel4}</fid:geoLevel4>" : "")}
                                   {(Customer.GeoLevel5 != null ? $"<fid:geoLevel5>{Customer.GeoLevel5}</fid:geoLevel5>" : "")}";

            // Each dynamic field becomes one customerDynamicFields element in list order, placed
            // after geoLevel5 and before the social ids. A null DynamicFields throws
            // NullReferenceException at the foreach.
            foreach (PersonalInfoDynamicField dynamicField in Customer.DynamicFields)
            {
                // The id is always written, but the value element is omitted when Value is null or
                // empty, so a field with Value "" sends only its id.
                body += $@"<fid:customerDynamicFields>
                                    <fid:id>{XmlText(dynamicField.Id)}</fid:id>
                                    {(!string.IsNullOrEmpty(dynamicField.Value) ? $"<fid:value>{XmlText(dynamicField.Value)}</fid:value>" : "")}
                                    </fid:customerDynamicFields>";
            }

            // Adds the optional social ids, each left out when null, then closes customer,
            // ModifyCustomerRequest, Body and Envelope. The first piece left those tags open, so
            // this piece must come last.
            body += $@"{(Customer.FacebookId != null ? $"<fid:facebookId>{XmlText(Customer.FacebookId)}</fid:facebookId>" : "")}
                                    {(Customer.TwitterId != null ? $"<fid:twitterId>{XmlText(Customer.TwitterId)}</fid:twitterId>" : "")}
                                    {(Customer.InstagramId != null ? $"<fid:instagramId>{XmlText(Customer.InstagramId)}</fid:instagramId>" : "")}            
                                    {(Customer.YoutubeId != null ? $"<fid:youtubeId>{XmlText(Customer.YoutubeId)}</fid:youtubeId>" : "")}
                                </fid:customer>
                            </fid:ModifyCustomerRequest>
                        </soapenv:Body>
                    </soapenv:Envelope> ";

            return body;

        }

        /// <summary>
        /// The response element is matched by local name only, whatever its namespace, but its
        /// children are looked up in CUSTOMER_AREA_NS, so children in another namespace read as
        /// missing. First throws InvalidOperationException when there is no ModifyCustomerResponse,
        /// no customer child or no privacy element. int.Parse and short.Parse throw when answerCode
        /// or status is missing or not numeric.
        /// </summary>
        protected override ModifyCustomerRP HandleResonde(string responseString)
        {

            // XDocument.Parse throws XmlException when the reply is not well-formed XML, before
            // any mapping happens.
            var xDoc = XDocument.Parse(responseString);

            // Prefix in the "{namespace}" form, so ns + "answerCode" converts implicitly to an
            // XName in that namespace rather than a plain local name.
            var ns = "{" + Shared.CUSTOMER_AREA_NS + "}";
            // The query is lazy: the projection and each inner First run only when the outer First
            // pulls the first match. Customer is taken from direct children of the response
            // element, while privacy comes from any descendant of the customer element. Each
            // privacy flag is true only when its text is exactly "true", so "True", "1" or a
            // missing element gives false.
            return xDoc.Descendants()
                    .Where(x => x.Name.LocalName == "ModifyCustomerResponse")
                    .Select(x => new ModifyCustomerRP
                    {
                        AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value),
                        Customer = x.Elements()
                    .Where(x1 => x1.Name.LocalName == "customer")
                    .Select(x1 => new Customer
                    {
                        Id = Utilities.Savelong(x1.Element(ns + "id")?.Value),
                        Card = x1.Element(ns + "card")?.Value,
                        Status = short.Parse(x1.Element(ns + "status")?.Value),
                        GarrotorCode = x1.Element(ns + "garrotorCode")?.Value,
                        IdentityCard = x1.Element(ns + "identityCard")?.Value,
                        Name = x1.Element(ns + "name")?.Value,
                        Surname = x1.Element(ns + "surname")?.Value,
                        Gender = x1.Element(ns + "gender")?.Value,
                        Birthdate = Utilities.ParseDate(x1.Element(ns + "birthdate")?.Value),
                        Notes = x1.Element(ns + "notes")?.Value,
                        UserName = x1.Element(ns + "userName")?.Value,
                        Privacy = x1.Descendants()
                       .Where(x2 => x2.Name.LocalName == "privacy")
                       .Select(x2 => new CustomerLoginPrivacy
                       {
                           UsedByGral = x2.Element(ns + "usedByGral")?.Value == "true" ? true : false,
                           UsedByOthers = x2.Element(ns + "usedByOthers")?.Value == "true" ? true : false,
                           UsedForPromotions = x2.Element(ns + "usedForPromotions")?.Value == "true" ? true : false,
                           UsedForStatistics = x2.Element(ns + "usedForStatistics")?.Value == "true" ? true : false
                       }).First(),
                        MailContactData = x1.Element(ns + "mailContactData")?.Value,
                        MobileContactData = x1.Element(ns + "mobileContactData")?.Value,
                        TelephoneContactData = x1.Element(ns + "telephoneContactData")?.Value,
                        FaxContactData = x1.Element(ns + "faxContactData")?.Value,
                        Address = x1.Element(ns + "address")?.Value,
                        AddressNumber = x1.Element(ns + "addressNumber")?.Value,
                        AddressPrefix = x1.Element(ns + "addressPrefix")?.Value,
                        Zip = x1.Element(ns + "zip")?.Value,
                        GeoLat = Utilities.ConvertDouble(x1.Element(ns + "geo_lat")?.Value),
                        GeoLong = Utilities.ConvertDouble(x1.Element(ns + "geo_long")?.Value),
                        Country = Utilities.Savelong(x1.Element(ns + "country")?.Value),
                        GeoLevel1 = Utilities.Savelong(x1.Element(ns + "geoLevel1")?.Value),
                        GeoLevel2 = Utilities.Savelong(x1.Element(ns + "geoLevel2")?.Value),
                        GeoLevel3 = Utilities.Savelong(x1.Element(ns + "geoLevel3")?.Value),
                        GeoLevel4 = Utilities.Savelong(x1.Element(ns + "geoLevel4")?.Value),
                        GeoLevel5 = Utilities.Savelong(x1.Element(ns + "geoLevel5")?.Value),
                        BalancePoints = Utilities.ConvertDouble(x1.Element(ns + "balance_points")?.Value),
                        Balance_credits = Utilities.ConvertDouble(x1.Element(ns + "balance_credits")?.Value),
                        Balance_status_points = Utilities.ConvertDouble(x1.Element(ns + "balance_status_points")?.Value),
                        PointsToExpire = Utilities.ConvertDouble(x1.Element(ns + "pointsToExpire")?.Value),
                        ExpiredPoints = Utilities.ConvertDouble(x1.Element(ns + "expiredPoints")?.Value),
                        TotalManualDischargedPoints = Utilities.ConvertDouble(x1.Element(ns + "totalManualDischargedPoints")?.Value),
                        TotalDischargedPointsInSale = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInSale")?.Value),
                        TotalDischargedPointsInExchanged = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInExchanged")?.Value),
                        TotalDischargedPointsInTransfer = Utilities.ConvertDouble(x1.Element(ns + "totalDischargedPointsInTransfer")?.Value)
                    }).First()
                    }).First();

                    
        }

        
        
    }
} 
