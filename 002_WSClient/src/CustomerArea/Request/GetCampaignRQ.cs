/*
 * Builds the SOAP request that asks the customer-area service for a campaign, and parses the reply
 * into a GetCampaignRP holding one Model.Campaign with its nested Model.CompleteCustomerFields.
 * Body puts the inherited Session value into a fixed envelope. HandleResonde reads the reply text
 * with LINQ to XML: it finds elements by local name and reads their children under the
 * Settings.Shared.CUSTOMER_AREA_NS namespace. The two methods share only Session and that
 * namespace setting, and at each level the parse builds only the first matching element.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Declares no fields of its own, so Session, inherited from CustomerAreaRQ, is the only
    /// request input. The generic argument fixes GetCampaignRP as the type HandleResonde must
    /// return.
    /// </summary>
    public class GetCampaignRQ : CustomerAreaRQ<Response.GetCampaignRP>
    {

        /// <summary>
        /// Takes no arguments because Body reads Session at the moment it is called, not at
        /// construction, so whatever Session holds by then is the value sent.
        /// </summary>
        public GetCampaignRQ() { }

        /// <summary>
        /// Returns the whole SOAP 1.1 envelope as one string. The soapenv prefix is bound to the
        /// SOAP envelope namespace and fid to Settings.Shared.CUSTOMER_AREA_NS, so
        /// GetCampaignRequest and its session child use the same namespace HandleResonde later uses
        /// to read the reply.
        /// </summary>
        protected override string Body()
        {
            // Session is inserted by string interpolation, so a null Session yields an empty
            // session element and any other value appears as its string form. The spaces and line
            // breaks inside the verbatim string are kept in the returned text.
            return
                $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                        <fid:GetCampaignRequest>   
                            <fid:session >{Session}</fid:session>
                        </fid:GetCampaignRequest>
                    </soapenv:Body>
                  </soapenv:Envelope>";
        }

        /// <summary>
        /// Turns the raw reply text into a GetCampaignRP. Each level takes the first element with
        /// the wanted local name and then reads its children by namespace-qualified name. If a
        /// required child is missing, Element returns null and reading Value throws
        /// NullReferenceException. A level with no match makes First throw
        /// InvalidOperationException, and a non-numeric number field makes int.Parse or long.Parse
        /// throw FormatException. So an incomplete reply throws rather than returning a partly
        /// filled result.
        /// </summary>
        protected override Response.GetCampaignRP HandleResonde(String responseString)
        {
            // Parses the whole reply, SOAP envelope included; text that is not well-formed XML
            // throws XmlException here, before any field is read.
            XDocument root = XDocument.Parse(responseString);
            // Doubled braces in an interpolated string are literal, so ns is the namespace wrapped
            // in braces, the expanded-name form XName accepts. For example, if the namespace were
            // urn:a, ns would be {urn:a}, and $@"{ns}answerCode" would become {urn:a}answerCode.
            // That string converts implicitly to an XName with namespace urn:a and local name
            // answerCode.
            String ns = $@"{{{Settings.Shared.CUSTOMER_AREA_NS}}}";
            // Searches every element of the document, so the response element is found however
            // deeply the SOAP Body wraps it, and matching on LocalName ignores its namespace.
            // Campaign and CompleteCustomerFields are also found with Descendants, so they may sit
            // at any depth below their parent, and only the first in document order is used.
            // Boolean flags are true only for the exact text true; True, 1 or empty text give
            // false. Id is parsed as long but the counts as int, so a count beyond int range
            // throws OverflowException. Properties are assigned in the order written, so when
            // several elements are missing, the first one listed causes the exception.
            return root.Descendants()
                      .Where(x => x.Name.LocalName == "GetCampaignResponse")
                      .Select(x => new Response.GetCampaignRP
                      {
                          AnswerCode = int.Parse(x.Element($@"{ns}answerCode").Value),
                          Campaign = x.Descendants()
                                      .Where(x1 => x1.Name.LocalName == "campaign")
                                      .Select(x1 => new Model.Campaign
                                      {
                                          Id = long.Parse(x1.Element($@"{ns}id").Value),
                                          Code = int.Parse(x1.Element($@"{ns}code").Value),
                                          Name = x1.Element($@"{ns}name").Value,
                                          Description = x1.Element($@"{ns}description").Value,
                                          DirLogo = x1.Element($@"{ns}dirLogo").Value,
                                          PathImageAbsolute = x1.Element($@"{ns}pathImageAbsolute").Value,
                                          PointsTag = x1.Element($@"{ns}pointsTag").Value,
                                          CreditsTag = x1.Element($@"{ns}creditsTag").Value,
                                          AmountDaysExpiration = int.Parse(x1.Element($@"{ns}amountDaysExpiration").Value),
                                          AmountLastMovement = int.Parse(x1.Element($@"{ns}amountLastMovement").Value),
                                          AmountPrizes = int.Parse(x1.Element($@"{ns}amountPrizes").Value),
                                          CompleteCustomerFields = x1.Descendants()
                                                                     .Where(x2 => x2.Name.LocalName == "completeCustomerFields")
                                                                     .Select(x2 => new Model.CompleteCustomerFields
                                                                     {
                                                                         ShowName = x2.Element($@"{ns}showName").Value == "true",
                                                                         IsMandatoryName = x2.Element($@"{ns}isMandatoryName").Value == "true",
                                                                         IsReadOnlyName = x2.Element($@"{ns}isReadOnlyName").Value == "true",
                                                                         ShowSurname = x2.Element($@"{ns}showSurname").Value == "true",
                                                                         IsMandatorySurname = x2.Element($@"{ns}isMandatorySurname").Value == "true",
                                                                         IsReadOnlySurname = x2.Element($@"{ns}isReadOnlySurname").Value == "true",
                                                                         ShowBirthdate = x2.Element($@"{ns}showBirthdate").Value == "true",
                                                                         IsMandatoryBirthdate = x2.Element($@"{ns}isMandatoryBirthdate").Value == "true",
                                                                         IsReadOnlyBirthdate = x2.Element($@"{ns}isReadOnlyBirthdate").Value == "true",
                                                                         ShowAddress = x2.Element($@"{ns}showAddress").Value == "true",
                                                                         IsMandatoryAddress = x2.Element($@"{ns}isMandatoryAddress").Value == "true",
                                                                         IsReadOnlyAddress = x2.Element($@"{ns}isReadOnlyAddress").Value == "true",
                                                                         ShowAddressPrefix = x2.Element($@"{ns}showAddressPrefix").Value == "true",
                                                                         IsMandatoryAddressPrefix = x2.Element($@"{ns}isMandatoryAddressPrefix").Value == "true",
                                                                         IsReadOnlyAddressPrefix = x2.Element($@"{ns}isReadOnlyAddressPrefix").Value == "true",
                                                                         ShowZipCode = x2.Element($@"{ns}showZipCode").Value == "true",
                                                                         IsMandatoryZipCode = x2.Element($@"{ns}isMandatoryZipCode").Value == "true",
                                                                         IsReadOnlyZipCode = x2.Element($@"{ns}isReadOnlyZipCode").Value == "true",
                                                                         ShowCountry = x2.Element($@"{ns}showCountry").Value == "true",
                                                                         IsMandatoryCountry = x2.Element($@"{ns}isMandatoryCountry").Value == "true",
                                                                         IsReadOnlyCountry = x2.Element($@"{ns}isReadOnlyCountry").Value == "true",
                                                                         ShowGeoLevels = x2.Element($@"{ns}showGeoLevels").Value == "true",
                                                                         IsMandatoryGeoLevels = x2.Element($@"{ns}isMandatoryGeoLevels").Value == "true",
                                                                         IsReadOnlyGeoLevels = x2.Element($@"{ns}isReadOnlyGeoLevels").Value == "true",
                                                                         ShowDNI = x2.Element($@"{ns}showDNI").Value == "true",
                                                                         IsMandatoryDNI = x2.Element($@"{ns}isMandatoryDNI").Value == "true",
                                                                         IsReadOnlyDNI = x2.Element($@"{ns}isReadOnlyDNI").Value == "true",
                                                                         ShowDNIType = x2.Element($@"{ns}showDNIType").Value == "true",
                                                                         IsMandatoryDNIType = x2.Element($@"{ns}isMandatoryDNIType").Value == "true",
                                                                         IsReadOnlyDNIType = x2.Element($@"{ns}isReadOnlyDNIType").Value == "true",
                                                                         ShowTelephone = x2.Element($@"{ns}showTelephone").Value == "true",
                                                                         IsMandatoryTelephone = x2.Element($@"{ns}isMandatoryTelephone").Value == "true",
                                                                         IsReadOnlyTelephone = x2.Element($@"{ns}isReadOnlyTelephone").Value == "true",
                                                                         ShowFax = x2.Element($@"{ns}showFax").Value == "true",
                                                                         IsMandatoryFax = x2.Element($@"{ns}isMandatoryFax").Value == "true",
                                                                         IsReadOnlyFax = x2.Element($@"{ns}isReadOnlyFax").Value == "true",
                                                                         ShowMobile = x2.Element($@"{ns}showMobile").Value == "true",
                                                                         IsMandatoryMobile = x2.Element($@"{ns}isMandatoryMobile").Value == "true",
                                                                         IsReadOnlyMobile = x2.Element($@"{ns}isReadOnlyMobile").Value == "true",
                                                                         ShowEmail = x2.Element($@"{ns}showEmail").Value == "true",
                                                                         IsMandatoryEmail = x2.Element($@"{ns}isMandatoryEmail").Value == "true",
                                                                         IsReadOnlyEmail = x2.Element($@"{ns}isReadOnlyEmail").Value == "true",
                                                                         ShowGender = x2.Element($@"{ns}showGender").Value == "true",
                                                                         IsMandatoryGender = x2.Element($@"{ns}isMandatoryGender").Value == "true",
                                                                         IsReadOnlyGender = x2.Element($@"{ns}isReadOnlyGender").Value == "true",
                                                                         ShowNotes = x2.Element($@"{ns}showNotes").Value == "true",
                                                                         IsMandatoryNotes = x2.Element($@"{ns}isMandatoryNotes").Value == "true",
                                                                         IsReadOnlyNotes = x2.Element($@"{ns}isReadOnlyNotes").Value == "true",
                                                                         ShowCustomerDataCanBeUsedForPromotions = x2.Element($@"{ns}showCustomerDataCanBeUsedForPromotions").Value == "true",
                                                                         IsMandatoryCustomerDataCanBeUsedForPromotions = x2.Element($@"{ns}isMandatoryCustomerDataCanBeUsedForPromotions").Value == "true",
                                                                         IsReadOnlyCustomerDataCanBeUsedForPromotions = x2.Element($@"{ns}isReadOnlyCustomerDataCanBeUsedForPromotions").Value == "true",
                                                                         ShowCustomerDataCanBeUsedForStatistics = x2.Element($@"{ns}showCustomerDataCanBeUsedForStatistics").Value == "true",
                                                                         IsMandatoryCustomerDataCanBeUsedForStatistics = x2.Element($@"{ns}isMandatoryCustomerDataCanBeUsedForStatistics").Value == "true",
                                                                         IsReadOnlyCustomerDataCanBeUsedForStatistics = x2.Element($@"{ns}isReadOnlyCustomerDataCanBeUsedForStatistics").Value == "true",
                                                                         ShowCustomerDataCanBeUsedByOthers = x2.Element($@"{ns}showCustomerDataCanBeUsedByOthers").Value == "true",
                                                                         IsMandatoryCustomerDataCanBeUsedByOthers = x2.Element($@"{ns}isMandatoryCustomerDataCanBeUsedByOthers").Value == "true",
                                                                         IsReadOnlyCustomerDataCanBeUsedByOthers = x2.Element($@"{ns}isReadOnlyCustomerDataCanBeUsedByOthers").Value == "true",
                                                                         ShowAccountNumber = x2.Element($@"{ns}showAccountNumber").Value == "true",
                                                                         IsMandatoryAccountNumber = x2.Element($@"{ns}isMandatoryAccountNumber").Value == "true",
                                                                         IsReadOnlyAccountNumber = x2.Element($@"{ns}isReadOnlyAccountNumber").Value == "true",
                                                                         ShowFrequentFlyerNumber = x2.Element($@"{ns}showFrequentFlyerNumber").Value == "true",
                                                                         IsMandatoryFrequentFlyerNumber = x2.Element($@"{ns}isMandatoryFrequentFlyerNumber").Value == "true",
                                                                         IsReadOnlyFrequentFlyerNumber = x2.Element($@"{ns}isReadOnlyFrequentFlyerNumber").Value == "true"
                                                                     })
                                                                     .First()
                                      })
                                      .First()
                      })
                      .First();
        }

    }
}
