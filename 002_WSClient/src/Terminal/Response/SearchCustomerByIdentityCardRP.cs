/*
 * Response type holding a list of terminal customers and a Pagination value beside the base
 * fields, starting as successful.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.Terminal.Response
{
    public class SearchCustomerByIdentityCardRP : WSClient.Response
    {
        public List<CustomerTerminal> CustomerList { get; set; }
        public Pagination Pagination { get; set; }

        public SearchCustomerByIdentityCardRP() : base(true)
        {
        }
    }
}
