/*
 * Builds a SOAP request for the exchanged prizes of the current session, optionally paged, and
 * turns the XML reply into a GetExchangePrizesRP object graph. Body places Session and, when set,
 * the pagination fragment into the request envelope. HandleResonde parses the reply with LINQ to
 * XML: it finds the response element by local name, then reads every child by its expanded name in
 * the CUSTOMER_AREA_NS namespace. Each nested part (flags, prize details, category, shipping,
 * tracking, movement, poll) is built from the first matching element, or left null when no such
 * element exists. A required element that is missing or does not parse throws instead of yielding
 * a default.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
	/// <summary>
	/// Request for the customer-area exchanged-prizes operation; the base class supplies Session
	/// and uses Body and HandleResonde to send the call and map its reply.
	/// </summary>
	public class GetExchangePrizesRQ : CustomerAreaRQ<GetExchangePrizesRP>
	{
		/// <summary>
		/// Optional paging; when null, Body emits no pagination element at all.
		/// </summary>
		public Pagination Pagination { get; set; }

		public GetExchangePrizesRQ() 
		{}

		/// <summary>
		/// Produces the full SOAP envelope text, with the fid prefix bound to the namespace from
		/// Settings.Shared.CUSTOMER_AREA_NS.
		/// </summary>
		protected override string Body()
		{
			// Concatenation writes Session's string form straight into fid:session and appends the
			// fragment from Pagination.toXMLString() after it inside GetExchangedPrizesRequest. A
			// null Pagination contributes an empty string, so the element keeps only the session.
			return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS+ @"'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:GetExchangedPrizesRequest>
                             <fid:session>" + Session + @"</fid:session>
                             " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                          </fid:GetExchangedPrizesRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
		}

		/// <summary>
		/// Maps the reply onto GetExchangePrizesRP. The outer First() throws
		/// InvalidOperationException when no GetExchangedPrizesResponse element exists, for example
		/// when the service returns a SOAP fault. The inner First() on pagination also throws when
		/// the reply carries no pagination element. Callers therefore get either a fully built
		/// object or an exception.
		/// </summary>
		protected override GetExchangePrizesRP HandleResonde(string responseString)
		{
			// XDocument.Parse uses default reader settings, so malformed text or characters
			// outside the XML character range raise an XmlException here.
			var doc = XDocument.Parse(responseString);
			// "{uri}" plus a local name is the expanded-name syntax that converts implicitly to
			// XName. For example, ns + "answerCode" selects only answerCode elements in the
			// customer-area namespace. The response and pagination elements are instead matched by
			// LocalName alone, whatever their namespace.
			var ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
			// Prize groups come from Descendants("prizes"), so they may sit at any depth. Inside a
			// group, PrizeList uses Elements("prize") for direct children only, and each of those
			// has its own inner prize element read as ExchangePrize2. The group's Flags also use
			// Descendants, so the first flags element in document order is taken. Booleans match
			// only the exact text "true", so "True" or "1" yield false. Elements read through ?.
			// (deliverDate, description, pathImage, shippingDocumentNbr, poll dates and flags) may
			// be absent and pass null on. All other fields throw when missing.
			return doc.Descendants().Where(x => x.Name.LocalName == "GetExchangedPrizesResponse").Select(x => new GetExchangePrizesRP()
			{
				AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
				Prizes = x.Descendants(ns + "prizes").Select(x1 => new ExchangePrize ()
				{
					Id = long.Parse(x1.Element(ns + "id").Value),
					Code = x1.Element(ns + "code").Value,
					Flags = x1.Descendants(ns + "flags").Select(x2 => new ExchangeFlag()
					{
						Flags = int.Parse(x2.Element(ns + "flags").Value),
						Enabled = x2.Element(ns + "enabled").Value == "true" ? true : false,
						RetiredAllPrizes = x2.Element(ns + "retiredAllPrizes").Value == "true" ? true : false
					}).FirstOrDefault(),

					PrizeList = x1.Elements(ns + "prize").Select(x2 => new PrizeExchangePrize()
					{
						Id = long.Parse(x2.Element(ns + "id").Value),
						ExchangeDate = Common.Utilities.ParseDate(x2.Element(ns + "exchangeDate").Value),
						DeliverDate = Common.Utilities.ParseDate(x2.Element(ns + "deliverDate")?.Value),
						Flags = x2.Elements(ns + "flags").Select(x3 => new PrizeExchangeFlag()
						{
							Flags = int.Parse(x3.Element(ns + "flags").Value),
							AvailableForRetirement = x3.Element(ns + "availableForRetirement").Value == "true" ? true : false,
							Ordered = x3.Element(ns + "ordered").Value == "true" ? true : false,
							Retired = x3.Element(ns + "retired").Value == "true" ? true : false,
							SentToShop = x3.Element(ns + "sentToShop").Value == "true" ? true : false,
							InStock = x3.Element(ns + "inStock").Value == "true" ? true : false,
							Confirmed = x3.Element(ns + "confirmed").Value == "true" ? true : false,
							ReturnedForDamage = x3.Element(ns + "returnedForDamage").Value == "true" ? true : false,
							NotDeliveredCustomerMissing = x3.Element(ns + "notDeliveredCustomerMissing").Value == "true" ? true : false,
							InTransit = x3.Element(ns + "inTransit").Value == "true" ? true : false
						}).FirstOrDefault(),
						Points = Common.Utilities.ConvertDouble(x2.Element(ns + "points").Value),
						MoneyUsed = Common.Utilities.ConvertDouble(x2.Element(ns + "moneyUsed").Value),
						Quantity = int.Parse(x2.Element(ns + "quantity").Value),
						Prize = x2.Elements(ns + "prize").Select(x3 => new ExchangePrize2()
						{
							Id = long.Parse(x3.Element(ns + "id").Value),
							Name = x3.Element(ns + "name").Value,
							Description = x3.Element(ns + "description")?.Value,
							Points = Common.Utilities.ConvertDouble(x3.Element(ns + "points").Value),
							MoneyValue = Common.Utilities.ConvertDouble(x3.Element(ns + "moneyValue").Value),
							Stock = int.Parse(x3.Element(ns + "stock").Value),
							MaxToExchange = int.Parse(x3.Element(ns + "maxToExchange").Value),
							PrizeCode = x3.Element(ns + "prizeCode").Value,
							Category = x3.Elements(ns + "category").Select(x4 => new PrizeExchangeCategory()
							{
							 	Id = int.Parse(x4.Element(ns + "id").Value),
								Description = x4.Element(ns + "description").Value,
								IdFather = int.Parse(x4.Element(ns + "idFather").Value),
								Order = int.Parse(x4.Element(ns + "order").Value),
								ImageFile = x4.Element(ns + "imageFile").Value
							}).FirstOrDefault(),

							Flags = x3.Elements(ns + "flags").Select(x4 => new PrizeExchangeFlag1()
							{
							  	Enabled = x4.Element(ns + "enabled").Value == "true" ? true : false,
								MixedPayment = x4.Element(ns + "mixedPayment").Value == "true" ? true : false,
								OnlyMoneyToPay = x4.Element(ns + "onlyMoneyToPay").Value == "true" ? true : false,
								OutstandingPrize = x4.Element(ns + "outstandingPrize").Value == "true" ? true : false,

							}).FirstOrDefault(),
							PathImage = x3.Element(ns + "pathImage")?.Value,
							IssueDate = Common.Utilities.ParseDate(x3.Element(ns + "issueDate").Value),
							ForeignId = Common.Utilities.ConvertDouble(x3.Element(ns + "foreignId").Value),
							IdCatalog = int.Parse(x3.Element(ns + "idCatalog").Value),
							MinimunPointsEP  = Common.Utilities.ConvertDouble(x3.Element(ns + "minimunPointsEP").Value),
							ShippingCostLocal = Common.Utilities.ConvertDouble(x3.Element(ns + "shippingCostLocal").Value),
							ShippingCostForeign = Common.Utilities.ConvertDouble(x3.Element(ns + "shippingCostForeign").Value),
							SuggestedRetailPrice = Common.Utilities.ConvertDouble(x3.Element(ns + "suggestedRetailPrice").Value),
							CurrencyId = int.Parse(x3.Element(ns + "currencyId").Value),
							CurrencySymbol = x3.Element(ns + "currencySymbol").Value,
							CountSee = int.Parse(x3.Element(ns + "countSee").Value),
							CountRedention = int.Parse(x3.Element(ns + "countRedention").Value),
						}).FirstOrDefault(),
						Name = x2.Element(ns + "name").Value,
						ShippingCost = x2.Descendants(ns + "shippingCost").Select(x3 => new ShippingCost()
						{
							ShippingCostValue = Common.Utilities.ConvertDouble(x3.Element(ns + "shippingCost").Value),
							ShippingTaxes = Common.Utilities.ConvertDouble(x3.Element(ns + "shippingTaxes").Value),
						}).FirstOrDefault(),
						TrackingSend = x2.Descendants(ns + "trackingSend").Select(x3 => new TrackingSend()
						{
							ShippingDate = Common.Utilities.ParseDate(x3.Element(ns + "shippingDate").Value),
							ShippingDocumentNbr = x3.Element(ns + "shippingDocumentNbr")?.Value,
							SendingCompany = x3.Element(ns + "sendingCompany").Value,
							TrackingNumber = x3.Element(ns + "trackingNumber").Value
						}).FirstOrDefault(),

						MovementDeliver = x2.Descendants(ns + "movementDeliver").Select(x3 => new Movement()
						{
							Id = long.Parse(x3.Element(ns + "id").Value),
							Campaign = long.Parse(x3.Element(ns + "campaign").Value),
							Terminal = int.Parse(x3.Element(ns + "terminal").Value),
							LocalTime = Common.Utilities.ParseDate(x3.Element(ns + "localTime").Value),
						}).FirstOrDefault(),

						PollsDeliver = x2.Descendants(ns + "pollsDeliver").Select(x3 => new Poll()
						{
							Id = x3.Element(ns + "id").Value,
							Title = x3.Element(ns + "title").Value,
							Flags = x3.Descendants(ns + "flags").Select(x4 => new FlagsPoll()
							{
								IsEnabled = x4.Element(ns + "isEnabled")?.Value == "true" ? true : false,
								IsTrivia = x4.Element(ns + "isTrivia")?.Value == "true" ? true : false
							}).FirstOrDefault(),
							DateFrom = Common.Utilities.ParseDate(x3.Element(ns + "dateFrom")?.Value),
							DateTo = Common.Utilities.ParseDate(x3.Element(ns + "dateTo")?.Value),
							UrlImage = x3.Element(ns + "urlImage")?.Value,
							EffectiveDays = x3.Element(ns + "effectiveDays").Value,
							Questions = x3.Descendants(ns + "questions").Select(x4 => new Question ()
							{
								Id = int.Parse(x4.Element(ns + "id").Value),
								Description = x4.Element(ns + "description").Value,
								Kind = int.Parse(x4.Element(ns + "kind").Value),
								AppliedInCalculation = x4.Element(ns + "appliedInCalculation")?.Value == "true" ? true : false,
								OrderToShow = int.Parse(x4.Element(ns + "orderToShow").Value),

								Choices = x4.Elements(ns + "choices").Select(x5 => new Choice()
								{						
									Id = int.Parse(x5.Element(ns + "id").Value),
									Description = x5.Element(ns + "description").Value,

									Flags = x5.Descendants(ns + "flags").Select(x6 => new FlagsChoice()
									{
										IsCorrect = x6.Element(ns + "isCorrect")?.Value == "true" ? true : false,
									}).FirstOrDefault(),

									ChoiceByCategoryPoints = x5.Elements(ns + "choiceByCategoryPoints").Select(x6 => new CategoryChoice()
									{
										Id = x6.Element(ns + "id")?.Value,
										PointsGive = x6.Element(ns + "pointsGive")?.Value,
									}).FirstOrDefault(),
								}).ToList(),
							}).ToList(), 

							AnswerLinks = x3.Descendants(ns + "answerLinks").Select(x4 => new AnswerLinks()
							{
								MovementId = x4.Element(ns + "movementId").Value,
								ForeignId = int.Parse(x4.Element(ns + "foreignId").Value),
								Url = x4.Element(ns + "url").Value,
								Complete = x4.Element(ns + "complete")?.Value == "true" ? true : false,
							}).FirstOrDefault(),

							PointsGiveCompletePoll = x3.Descendants(ns + "pointsGiveCompletePoll").Select(x4 => new PointsGiveCompletePoll()
							{
								CategoryId = int.Parse(x4.Element(ns + "categoryId").Value),
								PointsGive = Common.Utilities.ConvertDouble(x4.Element(ns + "pointsGive").Value),
							}).FirstOrDefault(),
						}).FirstOrDefault(),
					}).ToList(),
				}).ToList(),
				Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
				{	
					InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
					RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
					RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
					ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
					TotalPages = int.Parse(x1.Element(ns + "totalPages").Value),
				}).First()
			}).First();
		}
	}
}
