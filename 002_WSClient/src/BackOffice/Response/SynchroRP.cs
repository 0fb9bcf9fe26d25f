/*
 * Synchro reply; BackOfficeRQ.Send logs in with its SessionID and then adopts it.
 */
namespace WSClient.BackOffice.Response
{
    public class SynchroRP: WSClient.Response
    {
        public string SessionID { get; set; }
        public SynchroRP() : base(true)
        {
        }
    }
}
