/*
 * Sends a full customer record to the back office as a ModifyCustomerRequest and reads back only
 * the answer code. Body walks the Customer object in a fixed order: top-level fields, personal
 * info, privacy settings, contact and address data, and social IDs. It then adds every dynamic
 * field and interest area, and finally the closing tags. Nullable values that are unset, and most
 * strings that are null, are left out instead of being sent empty. HandleResonde takes the first
 * ModifyCustomerResponse and parses its answerCode.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.BackOffice.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.BackOffice.Request
{
    public class ModifyCustomerRQ: BackOfficeRQ<ModifyCustomerRP>
    {
        /// <summary>
        /// Must be set before Body runs, along with its PersonalInfo, Privacy, DynamicFieldList and
        /// InterestArea; each is dereferenced without a null check, and a null throws
        /// NullReferenceException.
        /// </summary>
        public CustomerTerminal Customer { get; set; }
        public ModifyCustomerRQ()
        {
        }

        /// <summary>
        /// Replaces XML special characters with entities; null returns null, which the template
        /// writes as nothing, so a null Card yields &lt;fid1:card&gt;&lt;/fid1:card&gt;.
        /// </summary>
        private static string Escape(object value) => value == null ? null : SecurityElement.Escape(value.ToString());

        protected override string Body()
        {

            // Top-level customer fields are always written, whatever their value; only the string
            // fields pass through Escape, and the rest are written in their default text form.
            string customerXml = $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.BACK_OFFICE_NS}' xmlns:fid1='{Settings.Shared.BACK_OFFICE_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:ModifyCustomerRequest>
                                 <fid:sessionID>{SessionID}</fid:sessionID>
                                 <fid:customer>
                                    <fid1:id>{Customer.Id}</fid1:id>
                                    <fid1:campaignId>{Customer.CampaignId}</fid1:campaignId>
                                    <fid1:card>{Escape(Customer.Card)}</fid1:card>
                                    <fid1:status>{ Customer.Status}</fid1:status>
                                    <fid1:fidelyCode>{Escape(Customer.FidelyCode)}</fid1:fidelyCode>
                                    <fid1:parentCustomerId>{Customer.ParentCustomerId}</fid1:parentCustomerId>
                                    <fid1:mlmCustomerId>{Customer.MlmCustomerId}</fid1:mlmCustomerId>
                                    <fid1:mlmCustomerCard>{Escape(Customer.MlmCustomerCard)}</fid1:mlmCustomerCard>
                                    <fid1:zoneId>{Customer.ZoneId}</fid1:zoneId>
                                    <fid1:zoneForeignId>{ Escape(Customer.ZoneForeignId)}</fid1:zoneForeignId>
                                    <fid1:customer_area_status>{Customer.CustomerAreaStatus}</fid1:customer_area_status>
                                    <fid1:personalInfo>
                                       { (Customer.PersonalInfo.ForeignId.HasValue ? $@"<fid1:foreignId>{Customer.PersonalInfo.ForeignId.Value}</fid1:foreignId>" : "")}
                                       { (Customer.PersonalInfo.IdentityCard != null ? "<fid1:identityCard>" + Escape(Customer.PersonalInfo.IdentityCard) + "</fid1:identityCard>" : "")}
                                       <fid1:name>{Escape(Customer.PersonalInfo.Name)}</fid1:name>
                                       <fid1:surname>{Escape(Customer.PersonalInfo.Surname)}</fid1:surname>
                                       { (Customer.PersonalInfo.Gender != null ? "<fid1:gender>" + Escape(Customer.PersonalInfo.Gender) + "</fid1:gender>" : "")}
                                       { (Customer.PersonalInfo.Birthdate.HasValue ? "<fid1:birthdate>" + Common.Utilities.DateFormat(Customer.PersonalInfo.Birthdate.Value) + "</fid1:birthdate>" : "")}
                                       { (Customer.PersonalInfo.Notes != null ? "<fid1:notes>" + Escape(Customer.PersonalInfo.Notes) + "</fid1:notes>" : "")}
                                       { (Customer.PersonalInfo.UserName != null ? "<fid1:userName>" + Escape(Customer.PersonalInfo.UserName) + "</fid1:userName>" : "")}
                                       <fid1:privacy>
                                          {(Customer.PersonalInfo.Privacy.Flags.HasValue ? $@"<fid1:flags>{Customer.PersonalInfo.Privacy.Flags.Value}</fid1:flags>" : "")}
                                          { (Customer.PersonalInfo.Privacy.UsedForPromotions.HasValue ? $@"<fid1:usedForPromotions>{Customer.PersonalInfo.Privacy.UsedForPromotions.Value.ToLowerString()}</fid1:usedForPromotions>" : "")}
                                          { (Customer.PersonalInfo.Privacy.UsedForStatistics.HasValue ? $@"<fid1:usedForStatistics>{Customer.PersonalInfo.Privacy.UsedForStatistics.Value.ToLowerString()}</fid1:usedForStatistics>" : "")}
                                          { (Customer.PersonalInfo.Privacy.UsedByOthers.HasValue ? $@"<fid1:usedByOthers>{Customer.PersonalInfo.Privacy.UsedByOthers.Value.ToLowerString()}</fid1:usedByOthers>" : "")}
                                          { (Customer.PersonalInfo.Privacy.CanGetCurrentLocation.HasValue ? $@"<fid1:canGetCurrentLocation>{Customer.PersonalInfo.Privacy.CanGetCurrentLocation.Value.ToLowerString()}</fid1:canGetCurrentLocation>" : "")}
                                          { (Customer.PersonalInfo.Privacy.CanComunicaVerification.HasValue ? $@"<fid1:canComunicaVerification>{Customer.PersonalInfo.Privacy.CanComunicaVerification.Value.ToLowerString()}</fid1:canComunicaVerification>" : "")}

                                          { (Customer.PersonalInfo.Privacy.ExpDateUsedProm.HasValue ? $@"<fid1:expDateUsedProm>{Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedProm.Value)}</fid1:expDateUsedProm>" : "")}
                                          { (Customer.PersonalInfo.Privacy.ExpDateUsedStatis.HasValue ? $@"<fid1:expDateUsedStatis>{Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedStatis.Value)}</fid1:expDateUsedStatis>" : "")}
                                          { (Customer.PersonalInfo.Privacy.ExpDateUsedOthers.HasValue ? $@"<fid1:expDateUsedOthers>{Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedOthers.Value)}</fid1:expDateUsedOthers>" : "")}
                                          { (Customer.PersonalInfo.Privacy.ExpDateUsedGen.HasValue ? $@"<fid1:expDateUsedGen>{Common.Utilities.DateFormat(Customer.PersonalInfo.Privacy.ExpDateUsedGen.Value)}</fid1:expDateUsedGen>" : "")}
                                       </fid1:privacy>
                                       { (Customer.MailContactData != null && Customer.MailContactData.Trim() != "" ? "<fid:mailContactData>" + Escape(Customer.MailContactData) + "</fid:mailContactData>" : "")}
                                       { (Customer.PersonalInfo.MobileContactData != null ? "<fid1:mobileContactData>" + Escape(Customer.PersonalInfo.MobileContactData) + "</fid1:mobileContactData>" : "")}
                                       { (Customer.PersonalInfo.TelephoneContactData != null ? "<fid1:telephoneContactData>" + Escape(Customer.PersonalInfo.TelephoneContactData) + "</fid1:telephoneContactData>" : "")}
                                       { (Customer.PersonalInfo.FaxContactData != null ? "<fid1:faxContactData>" + Escape(Customer.PersonalInfo.FaxContactData) + "</fid1:faxContactData>" : "")}
                                       { (Customer.PersonalInfo.Address != null ? "<fid1:address>" + Escape(Customer.PersonalInfo.Address) + "</fid1:address>" : "")}
                                       { (Customer.PersonalInfo.AddressNumber != null ? "<fid1:addressNumber>" + Escape(Customer.PersonalInfo.AddressNumber) + "</fid1:addressNumber>" : "")}
                                       { (Customer.PersonalInfo.AddressPrefix != null ? "<fid1:addressPrefix>" + Escape(Customer.PersonalInfo.AddressPrefix) + "</fid1:addressPrefix>" : "")}
                                       { (Customer.PersonalInfo.Zip != null ? "<fid1:zip>" + Escape(Customer.PersonalInfo.Zip) + "</fid1:zip>" : "")}
                                       { (Customer.PersonalInfo.Country.HasValue ? $@"<fid1:country>{Customer.PersonalInfo.Country.Value}</fid1:country>" : "")}
                                       

                                       { (Customer.PersonalInfo.GeoLevel1.HasValue ? $@"<fid1:geoLevel1>{Customer.PersonalInfo.GeoLevel1.Value}</fid1:geoLevel1>" : "")}
                                       { (Customer.PersonalInfo.GeoLevel2.HasValue ? $@"<fid1:geoLevel2>{Customer.PersonalInfo.GeoLevel2.Value}</fid1:geoLevel2>" : "")}
                                       { (Customer.PersonalInfo.GeoLevel3.HasValue ? $@"<fid1:geoLevel3>{Customer.PersonalInfo.GeoLevel3.Value}</fid1:geoLevel3>" : "")}
                                       { (Customer.PersonalInfo.GeoLevel4.HasValue ? $@"<fid1:geoLevel4>{Customer.PersonalInfo.GeoLevel4.Value}</fid1:geoLevel4>" : "")}
                                       { (Customer.PersonalInfo.GeoLevel5.HasValue ? $@"<fid1:geoLevel5>{Customer.PersonalInfo.GeoLevel5.Value}</fid1:geoLevel5>" : "")}

                                       { (Customer.PersonalInfo.FacebookId != null ? "<fid1:facebookId>" + Escape(Customer.PersonalInfo.FacebookId) + "</fid1:facebookId>" : "")}
                                       { (Customer.PersonalInfo.TwitterId != null ? "<fid1:twitterId>" + Escape(Customer.PersonalInfo.TwitterId) + "</fid1:twitterId>" : "")}
                                       { (Customer.PersonalInfo.InstagramId != null ? "<fid1:instagramId>" + Escape(Customer.PersonalInfo.InstagramId) + "</fid1:instagramId>" : "")}
                                       { (Customer.PersonalInfo.YoutubeId != null ? "<fid1:youtubeId>" + Escape(Customer.PersonalInfo.YoutubeId) + "</fid1:youtubeId>" : "")}";

            // Each dynamic field becomes its own customerDynamicFields element, appended after the
            // social IDs and before the interest areas; an empty list adds nothing.
            foreach (var field in Customer.PersonalInfo.DynamicFieldList)
            {
                // Values are escaped and ids are written as they are; the string grows by
                // concatenation once per field.
                customerXml += $@"<fid1:customerDynamicFields>
                                <fid1:id>{field.Id}</fid1:id>
                                <fid1:value>{Escape(field.Value)}</fid1:value>
                            </fid1:customerDynamicFields>";
            }

            // Active goes through ToLowerString, "true" or "false", like the privacy flags, as XML
            // Schema booleans.
            foreach (var field in Customer.PersonalInfo.InterestArea)
            {
                // Each interest area is appended as a separate interestAreas element with its id
                // and active flag, in list order.
                customerXml += $@"<fid1:interestAreas>
                                <fid1:id>{field.Id}</fid1:id>
                                <fid1:active>{field.Active.ToLowerString()}</fid1:active>
                            </fid1:interestAreas>";
            }

            // The closing tags must be appended after both loops, because the repeated elements
            // belong inside personalInfo; appending them earlier would leave those elements
            // outside the customer.
            customerXml += @"</fid1:personalInfo>
                        </fid:customer>
                    </fid:ModifyCustomerRequest>
                </soapenv:Body>
            </soapenv:Envelope>";
            // The envelope is rebuilt on every call, so any change to Customer between calls shows
            // up in the next body.
            return customerXml;
        }

        protected override ModifyCustomerRP HandleResonde(string responseString)
        {
            var xdoc = XDocument.Parse(responseString);
            // Only answerCode is read, qualified by BACK_OFFICE_NS; First throws when there is no
            // ModifyCustomerResponse, and int.Parse throws on a code that is not a number.
            string ns = "{" + Settings.Shared.BACK_OFFICE_NS + "}";

            // Descendants matches the response element by local name, so any namespace prefix on
            // it is accepted.
            return xdoc.Descendants()
                                   .Where(x => x.Name.LocalName == "ModifyCustomerResponse")
                                   .Select(x => new ModifyCustomerRP()
                                   {
                                       AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
                                   })
                                   .First();
        }
    }
}
