/*
 * Reply type for customer changes, adding nothing to the inherited response members.
 */
namespace WSClient.BackOffice.Response
{
    public class ModifyCustomerRP : WSClient.Response
    {
        public ModifyCustomerRP() : base(true)
        {
        }
    }
}
