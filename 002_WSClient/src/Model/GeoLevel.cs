/*
 * An id and name pair with no behaviour.
 */
namespace WSClient.Model
{
	public class GeoLevel
	{
        public long Id { get; set; }
		public string Name { get; set; }
	}
}
