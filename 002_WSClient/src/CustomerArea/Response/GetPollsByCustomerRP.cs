/*
 * Paged result of the polls available to a customer, holding the Poll list and the Pagination data
 * for the page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetPollsByCustomerRP : WSClient.Response
    {
        public List<Poll> Polls { get; set; }
        public Pagination Pagination { get; set; }
        public GetPollsByCustomerRP() : base(true)
        {
        }
    }
}
