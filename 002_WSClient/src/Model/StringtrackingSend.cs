/*
 * Shipping tracking data: a ShippingDate plus three strings for document, company and tracking
 * number.
 */
using System;

namespace WSClient.Model
{
	public class StringtrackingSend
	{
		public DateTime ShippingDate { get; set; }
		public string ShippingDocumentNbr { get; set; }
		public string SendingCompany { get; set; }
		public string TrackingNumber { get; set; }
	}
}
