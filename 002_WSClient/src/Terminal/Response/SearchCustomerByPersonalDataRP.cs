/*
 * Response type holding terminal customers and a Pagination value beside the base fields, starting
 * as successful.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.Terminal.Response
{
	public class SearchCustomerByPersonalDataRP : WSClient.Response
	{
		public List<CustomerTerminal> CustomerList { get; set; }
		public Pagination Pagination { get; set; }

        public SearchCustomerByPersonalDataRP() : base(true)
		{
		}
	}
}
