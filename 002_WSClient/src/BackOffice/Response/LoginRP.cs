/*
 * Login reply type that adds an Operator to the inherited response members.
 */
using WSClient.Model;

namespace WSClient.BackOffice.Response
{
    public class LoginRP: WSClient.Response
    {
        public Operator Operator { get; set; }

        public LoginRP() : base(true) { }
    }
}
