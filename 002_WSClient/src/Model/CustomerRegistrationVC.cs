/*
 * Only RegistrationShopId is nullable, and PersonalInfo stays null until assigned.
 */
namespace WSClient.Model
{
    public class CustomerRegistrationVC
    {
        public long CampaignId { get; set; }
        public long CategoryId { get; set; }
        public long? RegistrationShopId { get; set; }
        public CustomerPersonalInfo PersonalInfo { get; set; }
    }
}
