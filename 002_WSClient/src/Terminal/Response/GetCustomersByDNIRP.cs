/*
 * Result of an identity-card lookup: the base fields plus the customers found.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.Terminal.Response
{
	public class GetCustomersByDNIRP : WSClient.Response
	{
		public List<CustomerTerminal> CustomerList { get; set; }

		public GetCustomersByDNIRP() : base(true)
		{
		}
	}
}
