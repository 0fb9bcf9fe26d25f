/*
 * Result of SendPlayerId, carrying only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class SendPlayerIdRP : WSClient.Response
    {
        public SendPlayerIdRP() : base(true)
        {
        }
    }
}
