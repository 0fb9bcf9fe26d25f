/*
 * An id and name pair for a news category.
 */
namespace WSClient.Model
{
	public class NewsCategory
	{
		public long Id { get; set; }
		public string Name { get; set; }
	}
}
