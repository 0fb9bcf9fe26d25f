/*
 * Shipping details held only as strings, including VisitHour and ForeignShipping, so no format or
 * presence is checked here.
 */
using WSClient.Model;

namespace WSClient.Model
{
	public class ShippingInformation
	{
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string Address3 { get; set; }
		public string Zip { get; set; }
		public string ContactTelephone { get; set; }
		public string ContactName { get; set; }
		public string VisitHour { get; set; }
		public string Note { get; set; }
		public string ForeignShipping { get; set; }
	}
}
