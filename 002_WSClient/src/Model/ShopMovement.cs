/*
 * Shop summary carried in a Movement, with currency details and a BehaviorFlags object that is
 * null until assigned.
 */
namespace WSClient.Model
{
	public class ShopMovement
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public long CampaignIDByDefault { get; set; }
		public long CurrencyID { get; set; }
		public string CurrencySymbol { get; set; }
		public BehaviorFlags Behavior { get; set; }
	}
}
