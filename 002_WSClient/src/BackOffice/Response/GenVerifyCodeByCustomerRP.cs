/*
 * Result of GenVerifyCodeByCustomerRQ, which fills only the inherited AnswerCode.
 */
namespace WSClient.BackOffice.Response
{
    public class GenVerifyCodeByCustomerRP : WSClient.Response
    {
        public GenVerifyCodeByCustomerRP() : base(true)
        {
        }
    }
}
