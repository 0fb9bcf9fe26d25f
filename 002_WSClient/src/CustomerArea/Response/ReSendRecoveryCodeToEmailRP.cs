/*
 * Result of ReSendRecoveryCodeToEmail, with only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class ReSendRecoveryCodeToEmailRP : WSClient.Response
    {
        public ReSendRecoveryCodeToEmailRP() : base(true)
        {
        }
    }
}
