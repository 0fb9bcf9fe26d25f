/*
 * Campaign lookup result, adding a single Campaign to the inherited answer members.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetCampaignRP : WSClient.Response
    {
        public Campaign Campaign { get; set; }

        public GetCampaignRP() : base(true)
        {
        }
    }
}
