/*
 * Paged result of a customer's prizes, given as a PrizeCustomer list with the Pagination data for
 * the page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPrizesByCustomerRP : WSClient.Response
    {
        public List<PrizeCustomer> PrizeList { get; set; }
        public Pagination Pagination { get; set; }
        public GetPrizesByCustomerRP() : base(true)
        {
        }
    }
}
