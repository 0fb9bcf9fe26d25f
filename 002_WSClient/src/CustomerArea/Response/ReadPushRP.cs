/*
 * Result of ReadPush, carrying only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class ReadPushRP : WSClient.Response
    {
        public ReadPushRP() : base(true)
        {
        }
    }
}
