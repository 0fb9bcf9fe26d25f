/*
 * Product line with code, points, integer Quantity and Price; no totals are computed.
 */
namespace WSClient.Model
{
	public class ProductMovement
	{
        public string Code { get; set; }
        public double Points { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
	}
}
