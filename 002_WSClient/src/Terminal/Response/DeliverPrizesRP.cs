/*
 * Result of a prize delivery, carrying only the base answer code and message.
 */
namespace WSClient.Terminal.Response
{
    public class DeliverPrizesRP : WSClient.Response
	{
        public DeliverPrizesRP() : base(true)
		{
		}
	}
}
