/*
 * Paged list of exchange prizes. Pagination can be set only from inside this assembly because its
 * setter is internal.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetExchangePrizesRP : WSClient.Response
    {
        public List<ExchangePrize> Prizes { get; set; }
        public Pagination Pagination { get; internal set; }
        public GetExchangePrizesRP() : base(true)
        {
        }
    }
}
