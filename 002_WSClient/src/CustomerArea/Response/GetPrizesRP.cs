/*
 * Paged prize list using PrizeCustomer entries, the same shape as GetPrizesByCustomerRP, with the
 * Pagination data for the page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPrizesRP : WSClient.Response
    {
        public List<PrizeCustomer> PrizeList { get; set; }
        public Pagination Pagination { get; set; }
        public GetPrizesRP() : base(true)
        {
        }
    }
}
