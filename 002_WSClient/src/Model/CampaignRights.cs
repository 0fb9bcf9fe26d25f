/*
 * Plain settable permission flags for a campaign, reached through CustomerCampaign.Rights; each
 * defaults to false, and the class applies none of them itself.
 */
namespace WSClient.Model
{
    public class CampaignRights
    {
        public bool CanModifyContactInformation { get; set; }
        public bool CanModifyPassword { get; set; }
        public bool CanChargePointsWithQRProducts { get; set; }
        public bool CanChargePointsWithScratchoff { get; set; }
        public bool CanExchangePrizes { get; set; }
        public bool CanChargePointsWithVoucher { get; set; }
    }
}
