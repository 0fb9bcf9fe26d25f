/*
 * Asks the terminal service to deliver a prize to a customer card within a campaign, sending the
 * prize ID, exchange code and notes with the session, and reads back only the answer code.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request
{
	public class DeliverPrizesRQ : TerminalRQ<DeliverPrizesRP>
	{
		public string Card { get; set; }
		public long CampaignID { get; set; }
		public string CustomerID { get; set; }
		public long PrizeID { get; set; }
		public string ExchangeCode { get; set; }
		public string Notes { get; set; }
		
		/// <summary>
		/// SessionID, CustomerID, Card, ExchangeCode and Notes are escaped. CampaignID and PrizeID
		/// are numbers and go in unescaped.
		/// </summary>
		protected override string Body()
		{
			return 
				$@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.TERMINAL_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:DeliverPrizesRequest>
                                 <fid:sessionID>{SecurityElement.Escape(SessionID)}</fid:sessionID>
                                 <fid:campaignID>{CampaignID}</fid:campaignID>
                                 <fid:customerID>{SecurityElement.Escape(CustomerID)}</fid:customerID>
                                 <fid:card>{SecurityElement.Escape(Card)}</fid:card>
                                 <fid:prizeID>{PrizeID}</fid:prizeID>
                                 <fid:exchangeCode>{SecurityElement.Escape(ExchangeCode)}</fid:exchangeCode>
                                 <fid:notes>{SecurityElement.Escape(Notes)}</fid:notes>
                              </fid:DeliverPrizesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
		}

		/// <summary>
		/// Send calls this only when answerCode&gt;0&lt; is present, so the parsed code is normally
		/// 0 and Success stays true from the DeliverPrizesRP constructor.
		/// </summary>
		protected override DeliverPrizesRP HandleResonde(string responseString)
		{
			XDocument xDoc = XDocument.Parse(responseString);
            string ns1 = "{" + Settings.Shared.TERMINAL_AREA_NS + "}";
            return 
				(from x in xDoc.Descendants()
				 where x.Name.LocalName == "DeliverPrizesResponse"
				 select new DeliverPrizesRP
				 {AnswerCode = int.Parse(x.Element(ns1 + "answerCode").Value)}).First();
		}
	}
}
