/*
 * Reply type for customer code checks, adding nothing to the inherited response members.
 */
namespace WSClient.BackOffice.Response
{
    public class VerifyCodeByCustomerRP : WSClient.Response
    {
        public VerifyCodeByCustomerRP() : base(true)
        {
        }
    }
}
