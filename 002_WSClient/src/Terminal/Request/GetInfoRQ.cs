/*
 * Builds a SOAP GetInfo request for a card and turns the service's reply into a GetInfoRP that
 * holds a nested customer record. Body fills the envelope with the inherited SessionID, Card and
 * ForeignId. HandleResonde parses the raw reply with XDocument and projects it through nested LINQ
 * queries into the customer, its balance data, its personal info with privacy and interest areas,
 * and its area flags. The answer code is read in the TERMINAL_AREA_NS namespace, while every
 * customer field is read in TERMINAL_AREA_NS2.
 */
using System;
using System.Security;
using System.Xml.Linq;
using System.Linq;
using WSClient.Terminal.Response;
using WSClient.Common;
using WSClient.Model;
using static WSClient.Settings;

namespace WSClient.Terminal.Request
{
    public class GetInfoRQ : TerminalRQ<GetInfoRP>
    {
		/// <summary>
		/// Sent escaped inside fid:card; the card in the parsed reply is read from the response
		/// XML, not copied from this property.
		/// </summary>
		public String Card { get; set; }
        /// <summary>
        /// Written with the default long formatting, so it appears as plain digits with an optional
        /// minus sign and needs no escaping.
        /// </summary>
        public long ForeignId { get; set; }

        public GetInfoRQ() : base()
		{
		}

        /// <summary>
        /// Placeholder 0 is the namespace bound to the fid prefix, so every request element inside
        /// the body lives in TERMINAL_AREA_NS.
        /// </summary>
        protected override String Body()
		{
			// Card and SessionID go through SecurityElement.Escape, so a value holding '<' or '&'
			// is sent as entities and cannot break the envelope.
			return String.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetInfoRequest>
                                 <fid:sessionID>{1}</fid:sessionID>
                                 <fid:card>{2}</fid:card>
                                 <fid:foreignId>{3}</fid:foreignId>
                              </fid:GetInfoRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>", Shared.TERMINAL_AREA_NS, SecurityElement.Escape(this.SessionID), SecurityElement.Escape(this.Card), this.ForeignId);
		}

		protected override GetInfoRP HandleResonde(String responseString)
		{
			// Parse throws XmlException on text that is not well-formed XML, so a malformed reply
			// never reaches the projection below.
			var response = XDocument.Parse(responseString);

			// A braced namespace joined with a local name forms an expanded XName, for example
			// "{ns}id"; answerCode is looked up in the first namespace, and all nested customer
			// fields in the second.
			var nsArea = "{" + Shared.TERMINAL_AREA_NS + "}";
			var ns = "{" + Shared.TERMINAL_AREA_NS2 + "}";

            // The response element is found by local name only, at any depth, so the SOAP envelope
            // and its prefixes do not matter; First takes the first match and throws
            // InvalidOperationException when there is none, so a reply without GetInfoResponse
            // fails here.
            return (from req in response.Descendants()
					where req.Name.LocalName == "GetInfoResponse"
					select new GetInfoRP
					{
						// The customer projection is required as well: when the reply has no
						// customer element, its First throws, and the answer code parsed here is
						// not returned.
						AnswerCode = Int32.Parse(req.Element(nsArea + "answerCode").Value),
						Customer = (from res in req.Descendants()
						 where res.Name.LocalName == "customer"
						 select new CustomerTerminal
						 {
							 // Element returns null for a missing child, so reading Value on any
							 // absent field throws NullReferenceException, and Parse throws
							 // FormatException on empty or non-numeric text, so every numeric
							 // field here must be present and well-formed.
							 Id = long.Parse(res.Element(ns + "id").Value),
							 CampaignId = long.Parse(res.Element(ns + "campaignId").Value),
							 Card = res.Element(ns + "card").Value,
							 GarrotorCode = res.Element(ns + "garrotorCode").Value,
							 ParentCustomerId = long.Parse(res.Element(ns + "parentCustomerId").Value),
							 MlmCustomerId = long.Parse(res.Element(ns + "mlmCustomerId").Value),
							 ZoneId = long.Parse(res.Element(ns + "zoneId").Value),
							 ZoneForeignId = long.Parse(res.Element(ns + "zoneForeignId").Value),
							 CustomerAreaStatus = Int32.Parse(res.Element(ns + "customer_area_status").Value),
							 TotalExchangedPrizes = Int32.Parse(res.Element(ns + "totalExchangedPrizes").Value),

							 TotalManualDischargedPoints = Utilities.ConvertDouble(res.Element(ns + "totalManualDischargedPoints").Value),
							 TotalDischargedPointsInSale = Utilities.ConvertDouble(res.Element(ns + "totalDischargedPointsInSale").Value),
							 TotalDischargedPointsInExchanged = Utilities.ConvertDouble(res.Element(ns + "totalDischargedPointsInExchanged").Value),
							 TotalDischargedPointsInTransfer = Utilities.ConvertDouble(res.Element(ns + "totalDischargedPointsInTransfer").Value),
							 IssuedDate = res.Element(ns + "issuedDate").Value,
							 TotalMoneyInSale = Utilities.ConvertDouble(res.Element(ns + "totalMoneyInSale").Value),
							 PaidMoneyInSale = Utilities.ConvertDouble(res.Element(ns + "paidMoneyInSale").Value),

							 Registration_shop_id = long.Parse(res.Element(ns + "registration_shop_id").Value),
							 Registration_net_id = long.Parse(res.Element(ns + "registration_net_id").Value),
							 Registration_shop_foreign_id = long.Parse(res.Element(ns + "registration_shop_foreign_id").Value),
							 Registration_net_foreign_id = long.Parse(res.Element(ns + "registration_net_foreign_id").Value),

							 BalanceData = (from res2 in res.Descendants()
								   where res2.Name.LocalName == "balanceData"
								   select new CustomerBalanceTerminal()
								   {
									// balanceData is searched among all descendants of the
									// customer; only the first match is used, and a customer
									// without one makes First throw.
									Category = Int32.Parse(res2.Element(ns + "category").Value),
									Status = short.Parse(res2.Element(ns + "status").Value),
									CardType = short.Parse(res2.Element(ns + "cardType").Value),
									PointsCharged = Utilities.ConvertDouble(res2.Element(ns + "pointsCharged").Value),
									PointsUsed = Utilities.ConvertDouble(res2.Element(ns + "pointsUsed").Value),
									CreditsCharged = Utilities.ConvertDouble(res2.Element(ns + "creditsCharged").Value),
									CreditsUsed = Utilities.ConvertDouble(res2.Element(ns + "creditsUsed").Value),
									CreditsGiftCharged = Utilities.ConvertDouble(res2.Element(ns + "creditsGiftCharged").Value),
									CreditsGiftUsed = Utilities.ConvertDouble(res2.Element(ns + "creditsGiftUsed").Value),
									RechargesCard = Utilities.ConvertDouble(res2.Element(ns + "rechargesCard").Value),
									UsesCard = Int16.Parse(res2.Element(ns + "usesCard").Value),

									Balance_points = Utilities.ConvertDouble(res2.Element(ns + "balance_points").Value),
									Balance_credits = Utilities.ConvertDouble(res2.Element(ns + "balance_credits").Value),
									Balance_gift_credits = Utilities.ConvertDouble(res2.Element(ns + "balance_gift_credits").Value),
									Total_money_in_sale = Utilities.ConvertDouble(res2.Element(ns + "total_money_in_sale").Value),
									Paid_money_in_sale = Utilities.ConvertDouble(res2.Element(ns + "paid_money_in_sale").Value),
									PointsChargedCount = Int32.Parse(res2.Element(ns + "pointsChargedCount").Value),
									PointsUsedCount = Int32.Parse(res2.Element(ns + "pointsUsedCount").Value),
									creditsUsedCount = Int32.Parse(res2.Element(ns + "creditsUsedCount").Value),
									creditsGiftUsedCount = Int32.Parse(res2.Element(ns + "creditsGiftUsedCount").Value),
									PointsToExpire = Utilities.ConvertDouble(res2.Element(ns + "pointsToExpire").Value),
									ExpiredPoints = Utilities.ConvertDouble(res2.Element(ns + "expiredPoints").Value),
									PointsToMoney = Utilities.ConvertDouble(res2.Element(ns + "pointsToMoney").Value),
									}).First(),

							PersonalInfo = (from res2 in res.Descendants()
									where res2.Name.LocalName == "personalInfo"
									select new CustomerPersonalInfo()
									{
										// Text fields keep the raw element Value, so an empty
										// element gives an empty string, while a missing one
										// throws like the numeric fields.
										IdentityCard = res2.Element(ns + "identityCard").Value,
										Name = res2.Element(ns + "name").Value,
										Surname = res2.Element(ns + "surname").Value,
										Gender = res2.Element(ns + "gender").Value,
										Birthdate = Utilities.ParseDate(res2.Element(ns + "birthdate").Value),
										Notes = res2.Element(ns + "notes").Value,
										UserName = res2.Element(ns + "userName").Value,
										Privacy = (from pri in res2.Descendants()
											where pri.Name.LocalName == "privacy"
											select new PersonalInfoPrivacy()
											{
												// Each boolean compares against the exact text
												// "true", so "True" or "1" yields false; a privacy
												// element must exist under personalInfo or First
												// throws.
												Flags = Int16.Parse(pri.Element(ns + "flags").Value),
												UsedForPromotions = pri.Element(ns + "usedForPromotions").Value == "true",
												UsedForStatistics = pri.Element(ns + "usedForStatistics").Value == "true",
												UsedByOthers = pri.Element(ns + "usedByOthers").Value == "true",
												CanGetCurrentLocation = pri.Element(ns + "canGetCurrentLocation").Value == "true",
												CanComunicaVerification = pri.Element(ns + "canComunicaVerification").Value == "true"
											}).First(),
										MailContactData = res2.Element(ns + "mailContactData").Value,
										MobileContactData = res2.Element(ns + "mobileContactData").Value,
										TelephoneContactData = res2.Element(ns + "telephoneContactData").Value,
										FaxContactData = res2.Element(ns + "faxContactData").Value,
										Address = res2.Element(ns + "address").Value,
                                        AddressNumber = res2.Element(ns + "addressNumber").Value,
                                        AddressPrefix = res2.Element(ns + "addressPrefix").Value,
										Zip = res2.Element(ns + "zip").Value,
										Country = long.Parse(res2.Element(ns + "country").Value),
										GeoLevel1 = long.Parse(res2.Element(ns + "geoLevel1").Value),
										GeoLevel2 = long.Parse(res2.Element(ns + "geoLevel2").Value),
										GeoLevel3 = long.Parse(res2.Element(ns + "geoLevel3").Value),
										GeoLevel4 = long.Parse(res2.Element(ns + "geoLevel4").Value),
										GeoLevel5 = long.Parse(res2.Element(ns + "geoLevel5").Value),
										FacebookId = res2.Element(ns + "facebookId").Value,
										TwitterId = res2.Element(ns + "twitterId").Value,
										InstagramId = res2.Element(ns + "instagramId").Value,
										YoutubeId = res2.Element(ns + "youtubeId").Value,
										InterestArea = (from area in res2.Descendants(ns + "interestAreas")
										select new PersonalInfoInterestArea()
										{
											// Unlike the local-name searches, interestAreas is
											// matched by its full name in the second namespace,
											// and ToList gives an empty list when none exist
											// instead of throwing; for example, id 7 with active
											// "true" becomes Id 7 and Active true.
											Id = long.Parse(area.Element(ns + "id").Value),
											Active = area.Element(ns + "active").Value == "true"
										}).ToList()
									}).First(),
							CustomerAreaFlags = (from flag in res.Descendants(ns + "customerAreaFlags")
						 select new CustomerAreaFlags()
						 {
							 // customerAreaFlags is also matched by full name across all customer
							 // descendants, First needs at least one, and each Use flag is true
							 // only for the exact text "true".
							 Flags = Int32.Parse(flag.Element(ns + "flags").Value),
							 UseWeb = flag.Element(ns + "useWeb").Value == "true",
							 UseiOS = flag.Element(ns + "useiOS").Value == "true",
							 UseAndroid = flag.Element(ns + "useAndroid").Value == "true",
							 UseJME = flag.Element(ns + "useJME").Value == "true",
							 UseBB = flag.Element(ns + "useBB").Value == "true"
						 }).First()

				}).First()
			}).First();
		}
    }
}
