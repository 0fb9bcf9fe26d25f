/*
 * Result of ModifyContactInfo, with only inherited members such as AnswerCode.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class ModifyContactInfoRP : WSClient.Response
    {
        public ModifyContactInfoRP() : base(true)
        {
        }
    }
}
