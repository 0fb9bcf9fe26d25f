/*
 * Sends a SendPlayerIdRequest carrying a player id, device type and status along with the
 * inherited Session. It reads the answer code from SendPlayerIdResponse.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Extensions;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    public class SendPlayerIdRQ : CustomerAreaRQ<SendPlayerIdRP>
    {
        public SendPlayerIdRQ()
        {
        }

        public string PlayerId { get; set; }
        /// <summary>
        /// Sent as the enum's underlying integer, not its name, because Body casts it to int.
        /// </summary>
        public WSClient.Model.Enum.DeviceType DeviceType { get; set; }
        /// <summary>
        /// Written as given; the default 0 is sent when it is unset.
        /// </summary>
        public int Status { get; set; }

        protected override string Body()
        {
            // Only PlayerId is escaped. A null PlayerId yields an empty playerId element.
            return string.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                <soapenv:Header/> 
                    <soapenv:Body>
                    <fid:SendPlayerIdRequest>
                        <fid:session>{1}</fid:session>
                        <fid:playerId>{2}</fid:playerId>
                        <fid:device>{3}</fid:device>
                        <fid:status>{4}</fid:status>
                    </fid:SendPlayerIdRequest>       
                </soapenv:Body>
             </soapenv:Envelope>", Settings.Shared.CUSTOMER_AREA_NS,
                                    this.Session, SecurityElement.Escape(this.PlayerId), (int)this.DeviceType, this.Status);
        }

        protected override SendPlayerIdRP HandleResonde(string responseString)
        {
            var doc = XDocument.Parse(responseString);
            string ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            // First throws if no SendPlayerIdResponse element exists. A missing answerCode reaches
            // int.Parse as null and throws.
            return doc.Descendants().Where(x => x.Name.LocalName == "SendPlayerIdResponse").Select(x => new SendPlayerIdRP
            {
                AnswerCode = int.Parse(x.Element(ns + "answerCode")?.Value)


            }).First();
        }
    }
}
