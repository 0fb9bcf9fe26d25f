/*
 * Describes a campaign and nests its CampaignRights and OperativeFlagsDTO objects. Both stay null
 * until assigned, so readers have to check them before reading any flag.
 */
namespace WSClient.Model
{
    public class CustomerCampaign
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int AmountLastMovements { get; set; }
        public string PointsTag { get; set; }
        public string CreditsTag { get; set; }
        public int AmountPrizes { get; set; }
        public int AmountDayNewsPrizes { get; set; }
        public CampaignRights Rights { get; set; }
        public OperativeFlagsDTO OperativeFlagsDTO { get; set; }
    }
}
