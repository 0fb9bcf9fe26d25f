/*
 * Builds the SOAP NewCardByCardRequest envelope that sends a card number together with the
 * customer's personal data, and reads the answer code from the reply. Body appends the envelope
 * piece by piece: session and optional node, card and optional invitor code, personal data with an
 * optional privacy block, then dynamic fields, interest areas and account data, and finally the
 * closing tags. Element order follows that sequence. HandleResonde parses the reply into a
 * NewCardByCardRP holding only the answer code. Customer_PersonalInfo must be set before Body
 * runs.
 */
using System;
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
    //Clase para crear una nueva tarjeta a un cliente
    public class NewCardByCardRQ : CustomerAreaRQ<NewCardByCardRP>
    {
        /// <summary>
        /// Optional node id. The nodeId element is sent only when it has a value, using default
        /// long formatting.
        /// </summary>
        public long? NodeId { get; set; }
        //Número de tarjeta
        public string Customer_Card { get; set; }
        //Codigo que debe comunicar el cliente que en el caso de que otro cliente se dé de alta con promoción especial de referido el que recibe este código también consigue la promoción especial.
        public string Customer_InvitorCode { get; set; }
        //Datos personales del cliente
        public CustomerPersonalInfo Customer_PersonalInfo { get; set; }

        /// <summary>
        /// Adds no setup beyond the parameterless base constructor, so Customer_PersonalInfo stays
        /// null until assigned.
        /// </summary>
        public NewCardByCardRQ():base()
        {

        }

        

        /// <summary>
        /// Converts a value to its string form and escapes XML special characters, so a name of
        /// "O'Neil" is sent as "O&amp;apos;Neil".
        /// </summary>
        private static string XmlText(object value)
        {
            // Null stays null and interpolates as nothing, so card, name, surname, gender, notes
            // and mobileContactData become empty elements instead of being dropped when unset.
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// Reads Customer_PersonalInfo, its DynamicFieldList and its InterestArea without null
        /// checks, so all three must be set; empty lists simply add nothing. Notes is written
        /// inside personalInfo unconditionally and, when not null, again as a sibling after the
        /// customer element.
        /// </summary>
        protected override string Body()
        {
            // This first piece leaves Envelope, Body, the request, customer and personalInfo open.
            // Later pieces append into personalInfo, and the last piece closes them. Birthdate is
            // unwrapped and formatted by Utilities.DateFormat only when set.
            var body = $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Shared.CUSTOMER_AREA_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:NewCardByCardRequest>
                             <fid:sessionID>{Session}</fid:sessionID>
                             {(NodeId != null ? $"<fid:nodeId>{NodeId}</fid:nodeId>" : "")}
                             <fid:customer>
                                <fid:card>{XmlText(Customer_Card)}</fid:card>
                                {(Customer_InvitorCode != null ? $"<fid:invitor_code>{XmlText(Customer_InvitorCode)}</fid:invitor_code>" : "")}
                                <fid:personalInfo>
                                   {(Customer_PersonalInfo.IdentityCard != null ? $"<fid:identityCard>{XmlText(Customer_PersonalInfo.IdentityCard)}</fid:identityCard>" : "")}
                                   <fid:name>{XmlText(Customer_PersonalInfo.Name)}</fid:name>
                                   <fid:surname>{XmlText(Customer_PersonalInfo.Surname)}</fid:surname>
                                   <fid:gender>{XmlText(Customer_PersonalInfo.Gender)}</fid:gender>
                                   {(Customer_PersonalInfo.Birthdate != null ? $"<fid:birthdate>{Utilities.DateFormat((DateTime)Customer_PersonalInfo.Birthdate)}</fid:birthdate>" : "")}
                                   <fid:notes>{XmlText(Customer_PersonalInfo.Notes)}</fid:notes>";

            // The privacy element is written only when Privacy is set, and each flag inside only
            // when it has a value. A Privacy with every flag null still sends an empty privacy
            // element, while one with only UsedForPromotions set sends just that child.
            if(Customer_PersonalInfo.Privacy != null)
            {
                // Flags is written with its default formatting, while the boolean flags go through
                // the ToLowerString extension.
                body += $@"<fid:privacy>
                                      {(Customer_PersonalInfo.Privacy.Flags != null ? $"<fid:flags>{Customer_PersonalInfo.Privacy.Flags.Value}</fid:flags>" : "")}
                                      {(Customer_PersonalInfo.Privacy.UsedForPromotions != null ? $"<fid:usedForPromotions>{Customer_PersonalInfo.Privacy.UsedForPromotions.Value.ToLowerString()}</fid:usedForPromotions>" : "")}
                                      {(Customer_PersonalInfo.Privacy.UsedForStatistics != null ? $"<fid:usedForStatistics>{Customer_PersonalInfo.Privacy.UsedForStatistics.Value.ToLowerString()}</fid:usedForStatistics>" : "")}
                                      {(Customer_PersonalInfo.Privacy.UsedByOthers != null ? $"<fid:usedByOthers>{Customer_PersonalInfo.Privacy.UsedByOthers.Value.ToLowerString()}</fid:usedByOthers>" : "")}
                                      {(Customer_PersonalInfo.Privacy.CanGetCurrentLocation != null ? $"<fid:canGetCurrentLocation>{Customer_PersonalInfo.Privacy.CanGetCurrentLocation.Value.ToLowerString()}</fid:canGetCurrentLocation>" : "")}
                                      {(Customer_PersonalInfo.Privacy.CanComunicaVerification != null ? $"<fid:canComunicaVerification>{Customer_PersonalInfo.Privacy.CanComunicaVerification.Value.ToLowerString()}</fid:canComunicaVerification>" : "")}
                                   </fid:privacy>";
            }

            // MailContactData is left out only when null, so an empty string still sends an empty
            // mailContactData element. Country and the geoLevel values are written with default
            // formatting rather than through XmlText.
            body += $@"{(Customer_PersonalInfo.MailContactData != null ? $"<fid:mailContactData>{XmlText(Customer_PersonalInfo.MailContactData)}</fid:mailContactData>" : "")}
                                   <fid:mobileContactData>{XmlText(Customer_PersonalInfo.MobileContactData)}</fid:mobileContactData>
                                   {(Customer_PersonalInfo.TelephoneContactData != null ? $"<fid:telephoneContactData>{XmlText(Customer_PersonalInfo.TelephoneContactData)}</fid:telephoneContactData>" : "")}
                                   {(Customer_PersonalInfo.FaxContactData != null ? $"<fid:faxContactData>{XmlText(Customer_PersonalInfo.FaxContactData)}</fid:faxContactData>" : "")}
                                   {(Customer_PersonalInfo.Address != null ? $"<fid:address>{XmlText(Customer_PersonalInfo.Address)}</fid:address>" : "")}
                                   {(Customer_PersonalInfo.AddressNumber != null ? $"<fid:addressNumber>{XmlText(Customer_PersonalInfo.AddressNumber)}</fid:addressNumber>" : "")}
                                   {(Customer_PersonalInfo.AddressPrefix != null ? $"<fid:addressPrefix>{XmlText(Customer_PersonalInfo.AddressPrefix)}</fid:addressPrefix>" : "")}
                                   {(Customer_PersonalInfo.Zip != null ? $"<fid:zip>{XmlText(Customer_PersonalInfo.Zip)}</fid:zip>" : "")}
                                   {(Customer_PersonalInfo.Country != null ? $"<fid:country>{Customer_PersonalInfo.Country}</fid:country>" : "")}
                                   {(Customer_PersonalInfo.GeoLevel1 != null ? $"<fid:geoLevel1>{Customer_PersonalInfo.GeoLevel1}</fid:geoLevel1>" : "")}
                                   {(Customer_PersonalInfo.GeoLevel2 != null ? $"<fid:geoLevel2>{Customer_PersonalInfo.GeoLevel2}</fid:geoLevel2>" : "")}
                                   {(Customer_PersonalInfo.GeoLevel3 != null ? $"<fid:geoLevel3>{Customer_PersonalInfo.GeoLevel3}</fid:geoLevel3>" : "")}
                                   {(Customer_PersonalInfo.GeoLevel4 != null ? $"<fid:geoLevel4>{Customer_PersonalInfo.GeoLevel4}</fid:geoLevel4>" : "")}
                                   {(Customer_PersonalInfo.GeoLevel5 != null ? $"<fid:geoLevel5>{Customer_PersonalInfo.GeoLevel5}</fid:geoLevel5>" : "")}
                                   
                                   {(Customer_PersonalInfo.FacebookId != null ? $"<fid:facebookId>{XmlText(Customer_PersonalInfo.FacebookId)}</fid:facebookId>" : "")}
                                   {(Customer_PersonalInfo.TwitterId != null ? $"<fid:twitterId>{XmlText(Customer_PersonalInfo.TwitterId)}</fid:twitterId>" : "")}
                                   {(Customer_PersonalInfo.InstagramId != null ? $"<fid:instagramId>{XmlText(Customer_PersonalInfo.InstagramId)}</fid:instagramId>" : "")}
                                   {(Customer_PersonalInfo.YoutubeId != null ? $"<fid:youtubeId>{XmlText(Customer_PersonalInfo.YoutubeId)}</fid:youtubeId>" : "")}
                                   ";


            // Each dynamic field becomes one customerDynamicFields element in list order, after
            // the social ids and before the interest areas.
            foreach (var custDF in Customer_PersonalInfo.DynamicFieldList)
            {
                // Both id and value are always written, so a field with a null Value sends an
                // empty value element.
                body += $@"<fid:customerDynamicFields>
                                      <fid:id>{XmlText(custDF.Id)}</fid:id>
                                      <fid:value>{XmlText(custDF.Value)}</fid:value>
                                   </fid:customerDynamicFields>";
            }

            // Active is written through ToLowerString, like the
            // privacy flags.
            foreach (var custIA in Customer_PersonalInfo.InterestArea)
            {
                // Each interest area becomes one interestAreas element after all dynamic fields.
                // Its Id is written with default formatting, not through XmlText.
                body += $@"<fid:interestAreas>
                                      <fid:id>{custIA.Id}</fid:id>
                                      <fid:active>{custIA.Active.ToLowerString()}</fid:active>
                                   </fid:interestAreas>";
            }

            // Adds the optional accountNumber and frequentFlyerNumber, then closes personalInfo
            // and customer. It writes the second notes element when Notes is set, then closes the
            // request, Body and Envelope.
            body += $@"{(Customer_PersonalInfo.AccountNumber != null ? $"<fid:accountNumber>{XmlText(Customer_PersonalInfo.AccountNumber)}</fid:accountNumber>" : "")}
                                   {(Customer_PersonalInfo.FrequentFlyerNumber != null ? $"<fid:frequentFlyerNumber>{XmlText(Customer_PersonalInfo.FrequentFlyerNumber)}</fid:frequentFlyerNumber>" : "")}
                                </fid:personalInfo>
                             </fid:customer>
                             {(Customer_PersonalInfo.Notes != null ? $"<fid:notes>{XmlText(Customer_PersonalInfo.Notes)}</fid:notes>" : "")}
                          </fid:NewCardByCardRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";

            return body;

        }

        /// <summary>
        /// Only answerCode is read from the reply. The response element is matched by local name
        /// whatever its namespace, while answerCode must be in CUSTOMER_AREA_NS.
        /// </summary>
        protected override NewCardByCardRP HandleResonde(string responseString)
        {
            // Throws XmlException when the reply is not well-formed XML.
            var xDoc = XDocument.Parse(responseString);

            var ns = "{" + Shared.CUSTOMER_AREA_NS + "}";
            // First throws InvalidOperationException when no NewCardByCardResponse element exists.
            // int.Parse throws when answerCode is missing or not an integer, so such a reply never
            // yields a result.
            return xDoc.Descendants()
                    .Where(x => x.Name.LocalName == "NewCardByCardResponse")
                    .Select(x => new NewCardByCardRP
                    {
                        AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value)
                    }).First();
        }

        
        
    }
}
