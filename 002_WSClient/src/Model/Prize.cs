/*
 * Prize record with ids, code, image path and an integer Status.
 */
namespace WSClient.Model
{
	public class Prize
	{
		public long Id { get; set; }
		public string Code { get; set; }
        public long CatalogId { get; set; }
        public string PathImage { get; set; }
        public int Status { get; set; }
	}
}
