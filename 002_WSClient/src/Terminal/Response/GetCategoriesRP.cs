/*
 * Result of a category request: the base fields plus the list of categories read from the reply.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.Terminal.Response
{
	public class GetCategoriesRP : WSClient.Response
	{
		public List<Category> CategoryList { get; set; }

        public GetCategoriesRP() : base(true)
		{
		}
	}
}
