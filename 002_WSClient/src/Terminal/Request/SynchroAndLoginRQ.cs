/*
 * Builds the SOAP login request for the terminal from the credentials held in Settings.Shared,
 * then parses the reply into an answer code, a session ID and the logged-in operator with its
 * flags and profile rights. Body reads only the shared settings and the optional ForeignID, and
 * HandleResonde reads only the reply text, so the two methods share no state. A missing element or
 * an unparsable number in the reply throws instead of giving a partial result.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Xml.Linq;
using WSClient.Model;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request {
    /// <summary>
    /// The body carries no session ID; it sends the serial number, user name and password instead.
    /// </summary>
    public class SynchroAndLoginRQ : TerminalRQ<SynchroAndLoginRP>{
        /// <summary>
        /// Optional: null leaves the foreignID element out, while an empty string sends an empty
        /// element.
        /// </summary>
        public String ForeignID { get; set; }

        public SynchroAndLoginRQ() {

        }

        /// <summary>
        /// Writes the envelope with only the fid prefix declared, bound to TERMINAL_AREA_NS. Each
        /// credential passes through SecurityElement.Escape, so a password such as a&lt;b&amp;c is
        /// sent as a&amp;lt;b&amp;amp;c.
        /// </summary>
        protected override String Body() {
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.TERMINAL_AREA_NS + "'>\n" +
                       @"                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:SynchroAndLoginRequest>
                             <fid:serialNumber>" + SecurityElement.Escape(Settings.Shared.TerminalSerialNumber) + @"</fid:serialNumber>
                             <fid:username>" + SecurityElement.Escape(Settings.Shared.TerminalUserName) + @"</fid:username>
                             <fid:password>" + SecurityElement.Escape(Settings.Shared.TerminalPassword) + @"</fid:password>
                             " + (this.ForeignID != null ? "<fid:foreignID>" + SecurityElement.Escape(this.ForeignID) + "</fid:foreignID>" : "") + @"
                          </fid:SynchroAndLoginRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }

        /// <summary>
        /// Parses the reply. The first SynchroAndLoginResponse, found by local name at any depth,
        /// is used, and First throws when there is none. The answer code and session ID come from
        /// the first namespace, and the operator details come from the second.
        /// </summary>
        protected override SynchroAndLoginRP HandleResonde(String responseString) {
            // XDocument.Parse throws on malformed text, so a reply that is not XML surfaces as an
            // exception here.
            XDocument response = XDocument.Parse(responseString);
            // The braced namespace strings let concatenation with a local name form an XName in
            // that namespace.
            String TERMINAL_NS1 = "{" + Settings.Shared.TERMINAL_AREA_NS + "}";
            String TERMINAL_NS2 = "{" + Settings.Shared.TERMINAL_AREA_NS2 + "}";
            return (from x in response.Descendants()
                                        where x.Name.LocalName == "SynchroAndLoginResponse"
                                        select new SynchroAndLoginRP() {
                // SessionID is taken as raw text with no check, so an empty element yields an
                // empty string rather than an error.
                AnswerCode = int.Parse(x.Element(TERMINAL_NS1 + "answerCode").Value),
                SessionID = x.Element(TERMINAL_NS1 + "sessionID").Value,

                Operator = (from x1 in x.Descendants()
                            where x1.Name.LocalName == "operator"
                            select new Operator() {
                                // Only the first operator element is read; id must fit an int and
                                // language must fit a short, or parsing throws.
                                Id = int.Parse(x1.Element(TERMINAL_NS2 + "id").Value),
                                Username = x1.Element(TERMINAL_NS2 + "username").Value,
                                Name = x1.Element(TERMINAL_NS2 + "name").Value,

                                Surname =  x1.Element(TERMINAL_NS2 + "surname").Value,
                                Language = short.Parse(x1.Element(TERMINAL_NS2 + "language").Value),
                                 Flags = (from x2 in x1.Descendants(TERMINAL_NS1 + "flags")
                                           select new Flag() {
                                               // Outer flags elements are matched by full name in
                                               // the first namespace, and each one yields a Flag
                                               // whose number comes from its inner flags child in
                                               // the second namespace. isEnabled is true only for
                                               // the exact text "true", and finding no outer flags
                                               // gives an empty list.
                                               Flags = short.Parse(x2.Element(TERMINAL_NS2 + "flags").Value),
                                               IsEnabled = x2.Element(TERMINAL_NS2 + "isEnabled").Value == "true" ? true : false
                                           }).ToList(),

                                 Profile = (from x2 in x1.Descendants()
                                            where x2.Name.LocalName == "profile"
                                            select new Model.Profile() {
                                                // Reads the first profile under the operator, and
                                                // First throws if there is none. Rights is parsed as
                                                // a long, and each Can permission is true only when
                                                // its text is exactly "true", so "True" or "1"
                                                // grants nothing.
                                                Rights = long.Parse(x2.Element(TERMINAL_NS2 + "rights").Value),
                                                CanDoNewCard = x2.Element(TERMINAL_NS2 + "canDoNewCard").Value == "true" ? true : false,
                                                CanChargeCredits =x2.Element(TERMINAL_NS2 + "canChargeCredits").Value == "true" ? true : false,
                                                CanDischargeCredits = x2.Element(TERMINAL_NS2 + "canDischargeCredits").Value == "true" ? true : false,
                                                CanChargePoints = x2.Element(TERMINAL_NS2 + "canChargePoints").Value == "true" ? true : false,
                                                CanDischargePoints = x2.Element(TERMINAL_NS2 + "canDischargePoints").Value == "true" ? true : false,
                                                CanDoSale = x2.Element(TERMINAL_NS2 + "canDoSale").Value == "true" ? true : false,
                                                CanApplyDiscount = x2.Element(TERMINAL_NS2 + "canApplyDiscount").Value == "true" ? true : false,
                                                CanAcceptVouchers = x2.Element(TERMINAL_NS2 + "canAcceptVouchers").Value == "true" ? true : false,
                                                CanDeliverPromotions = x2.Element(TERMINAL_NS2 + "canDeliverPromotions").Value == "true" ? true : false,

                                                CanLockCard = x2.Element(TERMINAL_NS2 + "canLockCard").Value == "true" ? true : false,
                                                CanUnlockCard = x2.Element(TERMINAL_NS2 + "canUnlockCard").Value == "true" ? true : false,
                                                CanReplaceCard = x2.Element(TERMINAL_NS2 + "canReplaceCard").Value == "true" ? true : false,

                                                CanSearchCustomer = x2.Element(TERMINAL_NS2 + "canSearchCustomer").Value == "true" ? true : false,
                                                CanExchangePrizes = x2.Element(TERMINAL_NS2 + "canExchangePrizes").Value == "true" ? true : false,
                                                CanDeliverPrizes = x2.Element(TERMINAL_NS2 + "canDeliverPrizes").Value == "true" ? true : false,
                                                CanExtendExpirationDate = x2.Element(TERMINAL_NS2 + "canExtendExpirationDate").Value == "true" ? true : false,
                                                CanModifyCategory = x2.Element(TERMINAL_NS2 + "canModifyCategory").Value == "true" ? true : false,
                                                CanDeliverStatusPoints = x2.Element(TERMINAL_NS2 + "canDeliverStatusPoints").Value == "true" ? true : false,
                                                CanRequestPoints = x2.Element(TERMINAL_NS2 + "canRequestPoints").Value == "true" ? true : false,
                                                CanCancelTransaction = x2.Element(TERMINAL_NS2 + "canCancelTransaction").Value == "true" ? true : false,
                                                CanTransferPoints = x2.Element(TERMINAL_NS2 + "canTransferPoints").Value == "true" ? true : false,
                                                CanCancelOtherTerminalTransactions = x2.Element(TERMINAL_NS2 + "canCancelOtherTerminalTransactions").Value == "true" ? true : false,
                                                CanCancelTransactionById = x2.Element(TERMINAL_NS2+ "canCancelTransactionById").Value == "true" ? true : false,
                                                CanLockCustomers = x2.Element(TERMINAL_NS2+ "canLockCustomers").Value == "true" ? true : false,
                                                CanUnlockCustomers = x2.Element(TERMINAL_NS2+ "canUnlockCustomers").Value == "true" ? true : false,
                                                CanModifyCustomer = x2.Element(TERMINAL_NS2 + "canModifyCustomer").Value == "true" ? true : false,
                                                CanDoCheckIn = x2.Element(TERMINAL_NS2 + "canDoCheckIn").Value == "true" ? true : false,
                                                CanDoCheckOut =x2.Element(TERMINAL_NS2 + "canDoCheckOut").Value == "true" ? true : false

                                            }).First()


                            }).First(),

            }).First();
        }
    }
}
