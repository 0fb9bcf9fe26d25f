/*
 * Asks the terminal service to cancel a movement. Body fills a SOAP envelope from the session,
 * movement, seller card, foreign ID and notes, and HandleResonde reads the answer code from the
 * reply.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request
{
	public class CancelTransactionByIdRQ : TerminalRQ<CancelTransactionByIdRP>
	{

		public long MovementID { get; set; }
		public string SellerCard { get; set; }
		public long ForeignId { get; set; }
		public string Notes { get; set; }

		/// <summary>
		/// String values pass through SecurityElement.Escape, which turns &lt;, &gt;, &amp;, quote
		/// and apostrophe into entities so they cannot break the markup. The numeric IDs are
		/// written as they are.
		/// </summary>
		protected override string Body()
		{
			return 
				$@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.TERMINAL_AREA_NS}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:CancelTransactionByIdRequest>
                                 <fid:sessionID>{SecurityElement.Escape(SessionID)}</fid:sessionID>
                                 <fid:movementID>{MovementID}</fid:movementID>
                                 <fid:sellerCard>{SecurityElement.Escape(SellerCard)}</fid:sellerCard>
                                 <fid:foreignId>{ForeignId}</fid:foreignId>
                                 <fid:notes>{SecurityElement.Escape(Notes)}</fid:notes>
                              </fid:CancelTransactionByIdRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
		}

		/// <summary>
		/// The response element is matched by local name in any namespace, but answerCode must be
		/// in TERMINAL_AREA_NS. If nothing matches, First throws and the task faults.
		/// </summary>
		protected override CancelTransactionByIdRP HandleResonde(string responseString)
		{
			XDocument xDoc = XDocument.Parse (responseString);
			string ns1 = "{" + Settings.Shared.TERMINAL_AREA_NS + "}";
			return (
				from x in xDoc.Descendants()
					where x.Name.LocalName == "CancelTransactionByIdResponse"
					select new CancelTransactionByIdRP 
					{ 
						AnswerCode = int.Parse(x.Element(ns1 + "answerCode").Value),						
					}
			).First();
		}
	}
}
