/*
 * Login result, holding the logged-in CustomerLogin and the CustomerCampaign it belongs to.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class LoginRP : WSClient.Response
    {
        public CustomerLogin Customer { get; set; }
        public CustomerCampaign Campaign { get; set; }
        public LoginRP() : base(true)
        {
        }
    }
}
