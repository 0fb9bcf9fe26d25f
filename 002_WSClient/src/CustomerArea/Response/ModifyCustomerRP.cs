/*
 * Result of a customer modification, carrying the updated Customer next to the inherited members.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class ModifyCustomerRP : WSClient.Response
    {
        public Customer Customer { get; set; }
        public ModifyCustomerRP() : base(true)
        {
        }
    }
}
