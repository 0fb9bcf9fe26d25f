/*
 * Looks up customers by identity card within a campaign on the terminal service and maps the reply
 * into customer records, each with one balance record. Body sends the session, identity card and
 * campaign. HandleResonde reads the answer code from TERMINAL_AREA_NS and every customer field
 * from TERMINAL_AREA_NS2. Any missing element or unparseable number stops the whole mapping with
 * an exception, which faults the task returned by Send.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Model;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request
{
    public class GetCustomersByDNIRQ : TerminalRQ<GetCustomersByDNIRP>
    {
        public GetCustomersByDNIRQ()
        {
        }

        public string IdentityCard { get; set; }
        public long CampaignID { get; set; }

        #region implemented abstract members of Request

        /// <summary>
        /// SessionID and IdentityCard are escaped, and CampaignID is written as digits. No fid1
        /// prefix is declared, because the request uses only TERMINAL_AREA_NS.
        /// </summary>
        protected override string Body()
        {
            return 
                $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.TERMINAL_AREA_NS}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:GetCustomersByDNIRequest>
                                <fid:sessionID>{SecurityElement.Escape(SessionID)}</fid:sessionID>
                                <fid:identityCard>{SecurityElement.Escape(IdentityCard)}</fid:identityCard>
                                <fid:campaignID>{CampaignID}</fid:campaignID>
                            </fid:GetCustomersByDNIRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }

		protected override GetCustomersByDNIRP HandleResonde(string responseString)
		{
			// The whole raw reply is parsed here, after Send has already confirmed that the
			// success-code text is in it.
			XDocument xDoc = XDocument.Parse (responseString);
			// ns1 and ns2 are written as {namespace}, so ns1 + "answerCode" names the element
			// answerCode in that namespace.
			string ns1 = "{" + Settings.Shared.TERMINAL_AREA_NS + "}";
			string ns2 = "{" + Settings.Shared.TERMINAL_AREA_NS2 + "}";
            // The outer query yields one result per GetCustomersByDNIResponse element and First
            // keeps the first one; if there is none, First throws.
            return (
                from x in xDoc.Descendants()
                    where x.Name.LocalName == "GetCustomersByDNIResponse"
                    select new GetCustomersByDNIRP
                    {
                        // answerCode is read in TERMINAL_AREA_NS, unlike the customer fields
                        // below, which are in TERMINAL_AREA_NS2. Customers are collected from
                        // every descendant named customer at any depth, and none gives an empty
                        // CustomerList.
                        AnswerCode = int.Parse(x.Element(ns1 + "answerCode").Value),
                        CustomerList = (
                            from x1 in x.Descendants()
                                where x1.Name.LocalName == "customer"
                                select new CustomerTerminal
                                {
                                    Id = long.Parse(x1.Element(ns2 + "id").Value),
                                    CampaignId = long.Parse(x1.Element(ns2 + "campaignId").Value),
                                    Card = x1.Element(ns2 + "card").Value,
                                    GarrotorCode = x1.Element(ns2 + "garrotorCode").Value,
                                    ParentCustomerId = long.Parse(x1.Element(ns2 + "parentCustomerId").Value),
                                    MlmCustomerId = long.Parse(x1.Element(ns2 + "mlmCustomerId").Value),
                                    ZoneId = long.Parse(x1.Element(ns2 + "zoneId").Value),
                                    ZoneForeignId = long.Parse(x1.Element(ns2 + "zoneForeignId").Value),
                                    CustomerAreaStatus = int.Parse(x1.Element(ns2 + "customer_area_status").Value),
                                    TotalExchangedPrizes = int.Parse(x1.Element(ns2 + "totalExchangedPrizes").Value),
                                    TotalManualDischargedPoints = Convert.ToDouble(x1.Element(ns2 + "totalManualDischargedPoints").Value),
                                    TotalDischargedPointsInSale = Convert.ToDouble(x1.Element(ns2 + "totalDischargedPointsInSale").Value),
                                    TotalDischargedPointsInExchanged = Convert.ToDouble(x1.Element(ns2 + "totalDischargedPointsInExchanged").Value),
                                    TotalDischargedPointsInTransfer = Convert.ToDouble(x1.Element(ns2 + "totalDischargedPointsInTransfer").Value),
                                    BalanceData = (
                                        from x2 in x1.Descendants()
                                        where x2.Name.LocalName == "balanceData"
                                        select new CustomerBalanceTerminal
                                        {
                                            // Only the first balanceData element under each
                                            // customer is used, and a customer without one makes
                                            // First throw. status, cardType and usesCard are
                                            // parsed as short, so values outside -32768 to 32767
                                            // throw OverflowException.
                                            Category = int.Parse(x2.Element(ns2 + "category").Value),
                                            Status = short.Parse(x2.Element(ns2 + "status").Value),
                                            CardType = short.Parse(x2.Element(ns2 + "cardType").Value),
                                            PointsCharged = Convert.ToDouble(x2.Element(ns2 + "pointsCharged").Value),
                                            PointsUsed = Convert.ToDouble(x2.Element(ns2 + "pointsUsed").Value),
                                            CreditsCharged = Convert.ToDouble(x2.Element(ns2 + "creditsCharged").Value),
                                            CreditsUsed = Convert.ToDouble(x2.Element(ns2 + "creditsUsed").Value),
                                            CreditsGiftCharged = Convert.ToDouble(x2.Element(ns2 + "creditsGiftCharged").Value),
                                            CreditsGiftUsed = Convert.ToDouble(x2.Element(ns2 + "creditsGiftUsed").Value),
                                            RechargesCard = Convert.ToDouble(x2.Element(ns2 + "rechargesCard").Value),
                                            UsesCard = short.Parse(x2.Element(ns2 + "usesCard").Value),
                                            Balance_points = Convert.ToDouble(x2.Element(ns2 + "balance_points").Value),
                                            Balance_credits = Convert.ToDouble(x2.Element(ns2 + "balance_credits").Value),
                                            Balance_gift_credits = Convert.ToDouble(x2.Element(ns2 + "balance_gift_credits").Value),
                                            Total_money_in_sale = Convert.ToDouble(x2.Element(ns2 + "total_money_in_sale").Value),
                                            Paid_money_in_sale = Convert.ToDouble(x2.Element(ns2 + "paid_money_in_sale").Value),
                                            PointsChargedCount = int.Parse(x2.Element(ns2 + "pointsChargedCount").Value),
                                            PointsUsedCount = int.Parse(x2.Element(ns2 + "pointsUsedCount").Value),
                                            creditsUsedCount = int.Parse(x2.Element(ns2 + "creditsUsedCount").Value),
                                            creditsGiftUsedCount = int.Parse(x2.Element(ns2 + "creditsGiftUsedCount").Value),
                                            PointsToExpire = Convert.ToDouble(x2.Element(ns2 + "pointsToExpire").Value),
                                            ExpiredPoints = Convert.ToDouble(x2.Element(ns2 + "expiredPoints").Value),
                                            PointsToMoney = Convert.ToDouble(x2.Element(ns2 + "pointsToMoney").Value),
                                        }).First()
                                }).ToList()
                    }).First();
		}
		#endregion
	}
}
