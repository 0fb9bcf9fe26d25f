/*
 * Result of CancelTransactionByIdRQ, which fills only the inherited AnswerCode.
 */
namespace WSClient.BackOffice.Response
{
    public class CancelTransactionByIdRP: WSClient.Response
    {
        public CancelTransactionByIdRP() : base(true)
        {
        }
    }

}
