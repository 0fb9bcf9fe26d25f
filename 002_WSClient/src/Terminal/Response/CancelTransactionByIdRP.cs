/*
 * Result of cancelling a transaction, carrying only the base answer code and message.
 */
namespace WSClient.Terminal.Response
{
	public class CancelTransactionByIdRP : WSClient.Response
	{
		public CancelTransactionByIdRP() : base(true)
		{
		}
	}
}
