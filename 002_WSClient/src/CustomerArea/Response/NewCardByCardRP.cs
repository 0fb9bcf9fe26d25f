/*
 * Result of NewCardByCard, carrying only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class NewCardByCardRP : WSClient.Response
    {
        public NewCardByCardRP() : base(true)
        {
        }
    }
}
