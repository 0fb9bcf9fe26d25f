/*
 * Sends a customer's wishlist to the customer area. Body writes the session and customer ID, then
 * one prizes element per Prize with its id, code, catalog ID and status. HandleResonde reads back
 * only the answer code.
 */
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using WSClient.CustomerArea.Response;
using WSClient.Model;
namespace WSClient.CustomerArea.Request
{
    public class WishlistRQ: CustomerAreaRQ<WishlistRP>
    {
        public string CustomerId { get; set; }
        /// <summary>
        /// Must be set before Body runs: null makes the foreach throw, and an empty list sends a
        /// request with no prizes elements.
        /// </summary>
        public List<Prize> prizes;
        public WishlistRQ() : base() { }

        protected override string Body()
        {   
            // Built by concatenation in three steps: the header, one block per prize, then the
            // closing tags. Session and CustomerId are inserted as they are.
            string bodyInit = @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS + @"'>
                            <soapenv:Header/>
                            <soapenv:Body>  
                                <fid:WishlistRequest>   
                                    <fid:session>" + Session + @"</fid:session>    
                                    <fid:customerId>" + CustomerId + @"</fid:customerId>";

            foreach (Prize prize in prizes)
            {
                // Prize fields are written with string.Format's default text for each value, in
                // list order.
                bodyInit += string.Format(@"<fid:prizes>        
                                                        <fid:id>{0}</fid:id>         
                                                        <fid:code>{1}</fid:code>          
                                                        <fid:catalogId>{2}</fid:catalogId>
                                                        <fid:status>{3}</fid:status>
                                                    </fid:prizes>"
                                                    , prize.Id 
                                                    , prize.Code 
                                                    , prize.CatalogId
                                                    , prize.Status);
            }

            bodyInit += @"</fid:WishlistRequest>

                                    </soapenv:Body>
                                </soapenv:Envelope>";

            return bodyInit;

        }

        protected override WishlistRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
            // Parsed like VerifyEmailRQ: a missing answerCode makes int.Parse throw
            // ArgumentNullException.
            return (from c in doc.Descendants()
                    where c.Name.LocalName == "WishlistResponse"
                    select new WishlistRP() { AnswerCode = int.Parse(c.Element(ns + "answerCode")?.Value), }).First();
        }
    }
}
