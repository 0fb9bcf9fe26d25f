/*
 * Requests the push messages sent to the current session, optionally filtered by a date range and
 * paged, and maps the reply into a GetMessageSendPushRP. Body adds each optional element only when
 * it has a value. HandleResonde loads the reply with character checking turned off, then reads
 * every messageSend entry and the pagination block.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WSClient.Common;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
	public class GetMessageSendPushRQ : CustomerAreaRQ<GetMessageSendPushRP>
	{
		/// <summary>
		/// DateFrom and DateTo are independent: either, both or neither may be sent, each formatted
		/// by Utilities.DateFormat.
		/// </summary>
		public DateTime? DateFrom;
		public DateTime? DateTo;
		public Pagination Pagination;

		public GetMessageSendPushRQ()
		{}

		protected override string Body()
		{
			// Unlike the other customer-area requests, this operation takes the session in
			// fid:sessionID rather than fid:session.
			return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.Shared.CUSTOMER_AREA_NS + @"'>
                            <soapenv:Header/> 
                            <soapenv:Body>  
                                <fid:GetMessageSendPushRequest>   
                                    <fid:sessionID>" + Session + @"</fid:sessionID>    
                                    " + (DateFrom.HasValue ? "<fid:dateFrom>" + Utilities.DateFormat(DateFrom.Value) + "</fid:dateFrom>" : "") + @"    
                                    " + (DateTo.HasValue ? "<fid:dateTo>" + Utilities.DateFormat(DateTo.Value) + "</fid:dateTo>" : "") + @"      
                                    " + (Pagination != null ? Pagination.toXMLString() : "") + @"
                                </fid:GetMessageSendPushRequest>                    
                       </soapenv:Body>
                     </soapenv:Envelope> ";
		}

		protected override GetMessageSendPushRP HandleResonde(string responseString)
		{
			XDocument doc;
			// With CheckCharacters off, characters outside the XML range in the reply no longer
			// raise an XmlException. An example is a control-character reference inside a message
			// body, which XDocument.Parse would reject.
			XmlReaderSettings settings = new XmlReaderSettings { CheckCharacters = false };

			// The nested using blocks dispose the reader and string reader only after
			// XDocument.Load has read the whole input, so doc stays usable afterwards.
			using (StringReader sreader = new StringReader(responseString))
			using (XmlReader reader = XmlReader.Create(sreader, settings))
				doc = XDocument.Load(reader);
			var ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
			// Only direct messageSend children of the response are read. Status is parsed as a
			// short, so a value above 32767 throws OverflowException. The response and pagination
			// elements are both required by their First() calls.
			return doc.Descendants().Where(x => x.Name.LocalName == "GetMessageSendPushResponse").Select(x => new GetMessageSendPushRP()
			{
				AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
				MessageSendList = x.Elements(ns + "messageSend").Select(x1 => new MessageSend
				{
					Id = long.Parse(x1.Element(ns + "id").Value),
					Subject = x1.Element(ns + "subject").Value,
					Body = x1.Element(ns + "body").Value,
					PromotionId = long.Parse(x1.Element(ns + "promotionId").Value),
					NewId = long.Parse(x1.Element(ns + "newId").Value),
					Status = short.Parse(x1.Element(ns + "status").Value),
					SendingDate = Utilities.ParseDate(x1.Element(ns + "sendingDate").Value),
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
