/*
 * Paged list of exchange codes. Pagination has an internal setter, so only code in this assembly
 * can assign it.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetExchangeCodesRP : WSClient.Response
    {
        public List<ExchangeCode> ExchangeCodeList { get; set; }
        public Pagination Pagination { get; internal set; }
        public GetExchangeCodesRP() : base(true)
        {
        }
    }
}
