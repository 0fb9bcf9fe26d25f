/*
 * Response type holding a list of terminal customers and a Pagination value beside the base
 * fields.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.Terminal.Response
{
	public class SearchCustomerByCardRP : WSClient.Response
	{
		public List<CustomerTerminal> CustomerList { get; set; }
		public Pagination Pagination { get; set; }

		public SearchCustomerByCardRP() : base(true)
		{
		}
	}
}
