/*
 * Customer lookup result, adding one Customer to the inherited answer members.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetCustomerRP : WSClient.Response
    {
        public Customer Customer { get; set; }
        public GetCustomerRP() : base(true)
        {
        }
    }
}
