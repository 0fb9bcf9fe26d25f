/*
 * Result of SaleByCard, with only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class SaleByCardRP : WSClient.Response
    {
        public SaleByCardRP() : base(true)
        {
        }
    }
}
