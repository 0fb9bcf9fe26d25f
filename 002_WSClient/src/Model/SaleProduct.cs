/*
 * Sale line with code, price, amount and a SaleTicketId that may be null.
 */
namespace WSClient.Model
{
    public class SaleProduct
    {
        public string Code { get; set; }
        public double Price { get; set; }
        public double Amount { get; set; }
        public long? SaleTicketId { get; set; }
    }
}
