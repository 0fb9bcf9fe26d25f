/*
 * Assembles a SOAP RegistrationVCWithVerificationCodeRequest from a CustomerRegistrationVC, a
 * verification code, an optional password and optional invite data, and reads back the answer
 * code. Body first turns each optional value into either a complete element or an empty string. It
 * then fills one large format template with them and appends the repeated dynamic-field and
 * interest-area elements. Finally it closes personalInfo, adds the invite elements and closes the
 * envelope. Customer, its PersonalInfo, Privacy, DynamicFieldList and InterestArea are all
 * dereferenced without checks, so each must be non-null before Body runs.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class RegistrationVCWithVerificationCodeRQ : CustomerAreaRQ<RegistrationVCWithVerificationCodeRP>
    {
        public RegistrationVCWithVerificationCodeRQ()
        {
        }

        /// <summary>
        /// Always sent, escaped, as the verificationCode element; a null value gives an empty
        /// element.
        /// </summary>
        public string VerificationCode { get; set; }

        /// <summary>
        /// Optional. When null, the password element is left out; otherwise it goes, escaped, right
        /// after verificationCode and outside the customer element.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Must be set before Body runs. Its campaign and category ids are always sent, and its
        /// PersonalInfo supplies nearly every other element.
        /// </summary>
        public CustomerRegistrationVC Customer { get; set; }

        /// <summary>
        /// Written only when it has a value, as inviteCustomerId placed after personalInfo closes.
        /// </summary>
        public long? InviteCustomerId { get; set; }

        public string InvitorCode { get; set; }

        /// <summary>
        /// Escapes the ToString text of any value for use as XML element content. A null input
        /// stays null, and both string.Format and string concatenation then write it as nothing.
        /// </summary>
        private static string XmlText(object value)
        {
            return SecurityElement.Escape(value?.ToString());
        }

        protected override string Body()
        {
            // Every optional field below follows one rule: a null source yields an empty string,
            // so the element is omitted rather than sent empty.
            string foreignId = @"";

            // Numeric values such as RegistrationShopId, ForeignId, Flags and the geo levels are
            // concatenated through their ToString without escaping.
            string registrationShopId = Customer.RegistrationShopId == null ? "" : "<fid:registrationShopId>" + Customer.RegistrationShopId.Value + "</fid:registrationShopId>";

            if (Customer.PersonalInfo.ForeignId.HasValue)
            {
                foreignId = @"<fid:foreignId>" + Customer.PersonalInfo.ForeignId.Value + @"</fid:foreignId>";
            }

            string identityCard = Customer.PersonalInfo.IdentityCard == null ? "" : "<fid:identityCard>" + XmlText(Customer.PersonalInfo.IdentityCard) + "</fid:identityCard>";


            string gender = Customer.PersonalInfo.Gender == null ? "" : "<fid:gender>" + XmlText(Customer.PersonalInfo.Gender) + "</fid:gender>";


            // The nullable birthdate is cast to DateTime only after the null check. Its text comes
            // from Utilities.DateFormat rather than from XmlText.
            string birthdate = Customer.PersonalInfo.Birthdate == null ? "" : "<fid:birthdate>" + Utilities.DateFormat((DateTime)Customer.PersonalInfo.Birthdate) + "</fid:birthdate>";


            string notes = Customer.PersonalInfo.Notes == null ? "" : "<fid:notes>" + XmlText(Customer.PersonalInfo.Notes) + "</fid:notes>";


            string userName = Customer.PersonalInfo.UserName == null ? "" : "<fid:userName>" + XmlText(Customer.PersonalInfo.UserName) + "</fid:userName>";


            string custDynamicFields = @"";
            // Dynamic fields are collected separately because their count varies. An empty list
            // adds nothing, while a null list throws at the foreach.
            foreach (PersonalInfoDynamicField df in Customer.PersonalInfo.DynamicFieldList)
            {
                custDynamicFields += string.Format(@"<fid:customerDynamicFields>
                                                            <fid:id>{0}</fid:id>
                                                            <fid:value>{1}</fid:value>
                                                        </fid:customerDynamicFields>", df.Id, XmlText(df.Value));
            }


            string custInterestAreas = @"";
            // Each interest area yields one interestAreas element holding its id and its Active
            // flag passed through ToLowerString.
            foreach (PersonalInfoInterestArea ia in Customer.PersonalInfo.InterestArea)
            {
                custInterestAreas += string.Format(@"<fid:interestAreas>
                                                            <fid:id>{0}</fid:id>
                                                            <fid:active>{1}</fid:active>
                                                       </fid:interestAreas>", ia.Id, ia.Active.ToLowerString());
            }

            // Privacy elements follow the same omit-when-null rule. Boolean flags pass through
            // ToLowerString, and the expiry values through XmlText.
            string cusFlags = Customer.PersonalInfo.Privacy.Flags != null ? "<fid:flags>" + Customer.PersonalInfo.Privacy.Flags.Value + "</fid:flags>" : "";
            string cusUsedForPromotions = Customer.PersonalInfo.Privacy.UsedForPromotions != null ? "<fid:usedForPromotions>" + Customer.PersonalInfo.Privacy.UsedForPromotions.Value.ToLowerString() + "</fid:usedForPromotions>" : "";
            string cusUsedForStatistics = Customer.PersonalInfo.Privacy.UsedForStatistics != null ? "<fid:usedForStatistics>" + Customer.PersonalInfo.Privacy.UsedForStatistics.Value.ToLowerString() + "</fid:usedForStatistics>" : "";
            string cusUsedByOthers = Customer.PersonalInfo.Privacy.UsedByOthers != null ? "<fid:usedByOthers>" + Customer.PersonalInfo.Privacy.UsedByOthers.Value.ToLowerString() + "</fid:usedByOthers>" : "";
            string cusCanGetCurrentLocation = Customer.PersonalInfo.Privacy.CanGetCurrentLocation != null ? "<fid:canGetCurrentLocation>" + Customer.PersonalInfo.Privacy.CanGetCurrentLocation.Value.ToLowerString() + "</fid:canGetCurrentLocation>" : "";
            string cusCanComunicaVerification = Customer.PersonalInfo.Privacy.CanComunicaVerification != null ? "<fid:canComunicaVerification>" + Customer.PersonalInfo.Privacy.CanComunicaVerification.Value.ToLowerString() + "</fid:canComunicaVerification>" : "";
            string cusExpDateUsedProm = Customer.PersonalInfo.Privacy.ExpDateUsedProm != null ? "<fid:expDateUsedProm>" + XmlText(Customer.PersonalInfo.Privacy.ExpDateUsedProm) + "</fid:expDateUsedProm>" : "";
            string cusExpDateUsedStatis = Customer.PersonalInfo.Privacy.ExpDateUsedStatis != null ? "<fid:expDateUsedStatis>" + XmlText(Customer.PersonalInfo.Privacy.ExpDateUsedStatis) + "</fid:expDateUsedStatis>" : "";
            string cusExpDateUsedOthers = Customer.PersonalInfo.Privacy.ExpDateUsedOthers != null ? "<fid:expDateUsedOthers>" + XmlText(Customer.PersonalInfo.Privacy.ExpDateUsedOthers) + "</fid:expDateUsedOthers>" : "";
            string cusExpDateUsedGen = Customer.PersonalInfo.Privacy.ExpDateUsedGen != null ? "<fid:expDateUsedGen>" + XmlText(Customer.PersonalInfo.Privacy.ExpDateUsedGen) + "</fid:expDateUsedGen>" : "";

            string mailContactData = @"";
            // Mail contact data is the only field also dropped when blank: a value of three spaces
            // trims to empty, so no element is written. Other string fields are still sent, as
            // empty elements, when they hold an empty string.
            if (Customer.PersonalInfo.MailContactData != null && Customer.PersonalInfo.MailContactData.Trim() != "")
            {
                mailContactData = @"<fid:mailContactData>" + XmlText(Customer.PersonalInfo.MailContactData) + @"</fid:mailContactData>";
            }
            string mobileContactData = Customer.PersonalInfo.MobileContactData == null ? "" : "<fid:mobileContactData>" + XmlText(Customer.PersonalInfo.MobileContactData) + "</fid:mobileContactData>";
            string telephoneContactData = Customer.PersonalInfo.TelephoneContactData == null ? "" : "<fid:telephoneContactData>" + XmlText(Customer.PersonalInfo.TelephoneContactData) + "</fid:telephoneContactData>";
            string faxContactData = Customer.PersonalInfo.FaxContactData == null ? "" : "<fid:faxContactData>" + XmlText(Customer.PersonalInfo.FaxContactData) + "</fid:faxContactData>";

            string address = Customer.PersonalInfo.Address == null ? "" : "<fid:address>" + XmlText(Customer.PersonalInfo.Address) + "</fid:address>";
            string addressNumber = Customer.PersonalInfo.AddressNumber == null ? "" : "<fid:addressNumber>" + XmlText(Customer.PersonalInfo.AddressNumber) + "</fid:addressNumber>";
            string addressPrefix = Customer.PersonalInfo.AddressPrefix == null ? "" : "<fid:addressPrefix>" + XmlText(Customer.PersonalInfo.AddressPrefix) + "</fid:addressPrefix>";
            string zip = Customer.PersonalInfo.Zip == null ? "" : "<fid:zip>" + XmlText(Customer.PersonalInfo.Zip) + "</fid:zip>";
            string country = Customer.PersonalInfo.Country == null ? "" : "<fid:country>" + XmlText(Customer.PersonalInfo.Country) + "</fid:country>";
            string geolLevel1 = Customer.PersonalInfo.GeoLevel1 == null ? "" : "<fid:geoLevel1>" + Customer.PersonalInfo.GeoLevel1.Value + "</fid:geoLevel1>";
            string geolLevel2 = Customer.PersonalInfo.GeoLevel2 == null ? "" : "<fid:geoLevel2>" + Customer.PersonalInfo.GeoLevel2.Value + "</fid:geoLevel2>";
            string geolLevel3 = Customer.PersonalInfo.GeoLevel3 == null ? "" : "<fid:geoLevel3>" + Customer.PersonalInfo.GeoLevel3.Value + "</fid:geoLevel3>";
            string geolLevel4 = Customer.PersonalInfo.GeoLevel4 == null ? "" : "<fid:geoLevel4>" + Customer.PersonalInfo.GeoLevel4.Value + "</fid:geoLevel4>";
            string geolLevel5 = Customer.PersonalInfo.GeoLevel5 == null ? "" : "<fid:geoLevel5>" + Customer.PersonalInfo.GeoLevel5.Value + "</fid:geoLevel5>";

            string facebookId = Customer.PersonalInfo.FacebookId == null ? "" : "<fid:facebookId>" + XmlText(Customer.PersonalInfo.FacebookId) + "</fid:facebookId>";
            string twitterId = Customer.PersonalInfo.TwitterId == null ? "" : "<fid:twitterId>" + XmlText(Customer.PersonalInfo.TwitterId) + "</fid:twitterId>";
            string instagramId = Customer.PersonalInfo.InstagramId == null ? "" : "<fid:instagramId>" + XmlText(Customer.PersonalInfo.InstagramId) + "</fid:instagramId>";
            string youtubeId = Customer.PersonalInfo.YoutubeId == null ? "" : "<fid:youtubeId>" + XmlText(Customer.PersonalInfo.YoutubeId) + "</fid:youtubeId>";

            string password = Password == null ? "" : "<fid:password>" + XmlText(Password) + "</fid:password>";

            // The template ends inside the still-open personalInfo element. Placeholders {0} to
            // {42} map by position to the argument list, so inserting a field means renumbering
            // every later placeholder and its argument. For example, with Gender null and
            // Birthdate set, {11} becomes empty and {12} holds the birthdate element. Name and
            // Surname are always emitted, empty when null.
            string personalInfoXml = string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
               <soapenv:Header/>
               <soapenv:Body>
                  <fid:RegistrationVCWithVerificationCodeRequest>
                     <fid:session>{1}</fid:session>
                     <fid:verificationCode>{2}</fid:verificationCode>
                     {3}
                     <fid:customer>
                        <fid:campaignId>{4}</fid:campaignId>
                        <fid:categoryId>{5}</fid:categoryId>
                        {6}                        
                        <fid:personalInfo>
                                       {7}
                                       {8}
                                       <fid:name>{9}</fid:name>
                                       <fid:surname>{10}</fid:surname>
                                       {11}
                                       {12}
                                       {13}
                                       {14}
                                       <fid:privacy>
                                          {15}
                                          {16}
                                          {17}
                                          {18}
                                          {19}
                                          {20}
                                          {21}
                                          {22}
                                          {23}
                                          {24}
                                       </fid:privacy>
                                       {25}
                                       {26}
                                       {27}
                                       {28}
                                       {29}
                                       {30}
                                       {31}
                                       {32}
                                       {33}
                                       

                                       {34}
                                       {35}
                                       {36}
                                       {37}
                                       {38}

                                       {39}
                                       {40}
                                       {41}
                                       {42}", Settings.Shared.CUSTOMER_AREA_NS, this.Session, XmlText(this.VerificationCode), password, Customer.CampaignId, Customer.CategoryId, registrationShopId, foreignId, identityCard, XmlText(Customer.PersonalInfo.Name), XmlText(Customer.PersonalInfo.Surname), gender, birthdate, notes, userName,
                        cusFlags, cusUsedForPromotions, cusUsedForStatistics, cusUsedByOthers, cusCanGetCurrentLocation, cusCanComunicaVerification, cusExpDateUsedProm, cusExpDateUsedStatis,
                        cusExpDateUsedOthers, cusExpDateUsedGen, mailContactData, mobileContactData, telephoneContactData, faxContactData, address, addressNumber, addressPrefix, zip, country, geolLevel1, geolLevel2, geolLevel3, geolLevel4, geolLevel5, facebookId, twitterId, instagramId, youtubeId);


            // These are appended after the formatted template so they land inside personalInfo,
            // after youtubeId. Dynamic fields come first and interest areas second.
            personalInfoXml += custDynamicFields;
            personalInfoXml += custInterestAreas;

            // InviteCustomerId is concatenated as a nullable long, which writes its number.
            // InvitorCode is escaped and sent under the element name invitor_code.
            string inviteCustomerId = this.InviteCustomerId == null ? "" : "<fid:inviteCustomerId>" + this.InviteCustomerId + "</fid:inviteCustomerId>";
            string invitorCode = this.InvitorCode == null ? "" : "<fid:invitor_code>" + XmlText(this.InvitorCode) + "</fid:invitor_code>";

            // Closes personalInfo before adding the invite elements, so they sit directly inside
            // customer. It then closes every element still open from the template.
            return personalInfoXml + @"</fid:personalInfo>
                                        " + inviteCustomerId + @"
                                        " + invitorCode + @"
                                     </fid:customer>
                                  </fid:RegistrationVCWithVerificationCodeRequest>
                               </soapenv:Body>
                            </soapenv:Envelope>";
        }

        protected override RegistrationVCWithVerificationCodeRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // Finds the first element named RegistrationVCWithVerificationCodeResponse in any
            // namespace and reads answerCode from CUSTOMER_AREA_NS. First throws when no such
            // element exists, and int.Parse throws on a missing answerCode.
            return doc.Descendants().Where(x => x.Name.LocalName == "RegistrationVCWithVerificationCodeResponse").Select(x => new RegistrationVCWithVerificationCodeRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value)

            }).First();

        }
    }
}
