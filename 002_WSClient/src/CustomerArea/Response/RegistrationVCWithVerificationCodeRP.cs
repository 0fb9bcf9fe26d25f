/*
 * Result of RegistrationVCWithVerificationCode, which declares no members beyond the inherited
 * answer fields of Response.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class RegistrationVCWithVerificationCodeRP : WSClient.Response
    {
        public RegistrationVCWithVerificationCodeRP() : base(true)
        {
        }
    }
}
