/*
 * Response type carrying one terminal customer beside the base fields; it starts as successful.
 */
using WSClient.Model;

namespace WSClient.Terminal.Response
{
	public class GetInfoRP : WSClient.Response
	{
		public CustomerTerminal Customer { get; set; }

		public GetInfoRP () : base(true)
		{
		}
	}
}
