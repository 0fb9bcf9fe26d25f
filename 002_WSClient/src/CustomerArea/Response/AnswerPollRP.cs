/*
 * Result of an AnswerPoll call, with no members beyond the inherited ones such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class AnswerPollRP : WSClient.Response
    {
        public AnswerPollRP() : base(true)
        {
        }
    }
}
