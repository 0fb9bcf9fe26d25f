/*
 * Result of GenerateRecoveryCode, with only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class GenerateRecoveryCodeRP : WSClient.Response
    {
        public GenerateRecoveryCodeRP() : base(true)
        {
        }
    }
}
