/*
 * Result of a prize exchange, holding the resulting Movement and ExchangeCode next to the
 * inherited answer members.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class ExchangePrizesRP : WSClient.Response
    {
        public Movement Movement { get; set; }
        public ExchangeCode ExchangeCode { get; set; }
        public ExchangePrizesRP() : base(true)
        {
        }
    }
}
