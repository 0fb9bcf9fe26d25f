/*
 * Result of ChangePassword. It adds a Card, which ChangePasswordRQ's parser leaves unset.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class ChangePasswordRP : WSClient.Response
    {
        public Card Card { get; set; }

        public ChangePasswordRP() : base(true)
        {
        }
    }

}
