/*
 * Result of ExchangeExternalTransfer. Customer is filled from the reply's customer element, and
 * the parser throws if that element is absent.
 */
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class ExchangeExternalTransferRP : WSClient.Response
    {
        public CustomerLogin Customer { get; set; }
        public ExchangeExternalTransferRP() : base(true)
        {
        }
    }
}
