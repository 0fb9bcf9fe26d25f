/*
 * A column name with a Criterial boolean, written into XML by Pagination.
 */
namespace WSClient.Model
{
	public class Order
	{
		public string ColumnName { get; set; }
		public bool Criterial { get; set; }
	}
}
