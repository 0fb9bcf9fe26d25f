/*
 * Result of ChangePasswordByRecovery, carrying only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class ChangePasswordByRecoveryRP : WSClient.Response
    {
        public ChangePasswordByRecoveryRP() : base(true)
        {
        }
    }
}
