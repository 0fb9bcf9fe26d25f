/*
 * Response type carrying a session ID and an Operator; after a re-login, TerminalRQ takes its
 * SessionID.
 */
using WSClient.Model;
using WSClient.Terminal.Request;

namespace WSClient.Terminal.Response
{
	public class SynchroAndLoginRP : WSClient.Response
	{
		public string SessionID { get; set; }
        public Operator Operator { get; set; }

        public SynchroAndLoginRP() : base(true)
		{
		}
	}
}
