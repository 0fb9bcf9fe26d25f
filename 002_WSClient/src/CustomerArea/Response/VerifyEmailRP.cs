/*
 * Result of VerifyEmail, with only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class VerifyEmailRP : WSClient.Response
    {
        public VerifyEmailRP() : base(true)
        {
        }
    }
}
