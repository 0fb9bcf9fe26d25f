/*
 * Reply type for username and password changes, adding nothing to the inherited members.
 */
namespace WSClient.BackOffice.Response
{
    public class ModifyUsernameAndPasswordRP : WSClient.Response
    {
        public ModifyUsernameAndPasswordRP() : base(true)
        {
        }
    }
}
