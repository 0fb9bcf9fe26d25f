/*
 * Base for terminal requests: posts to TERMINAL_URL and treats 0 as success. On a 998 answer it
 * logs in once through SynchroAndLoginRQ, stores the new session and resends.
 */
using System;
using System.Threading.Tasks;
using WSClient.Terminal.Request;

namespace WSClient.Terminal
{
	public abstract class TerminalRQ<T> : Request<T> where T : WSClient.Response, new()
	{
		public string SessionID { get; set; }

		public TerminalRQ()
		{
		}

		protected override string Url()
		{
			return Settings.Shared.TERMINAL_URL;
		}

		protected override int SuccessCode()
		{
			return 0;
		}

		/// <summary>
		/// This method is declared with new, so the retry happens only when Send is called through
		/// a TerminalRQ-typed reference.
		/// </summary>
		public new async Task<T> Send()
		{
			T response = await base.Send ();
			if (response.AnswerCode == 998) 
			{
				this.SessionID = (await new SynchroAndLoginRQ().Send()).SessionID;
				response =  await base.Send ();
			}
			return response;
		}
	}
}
