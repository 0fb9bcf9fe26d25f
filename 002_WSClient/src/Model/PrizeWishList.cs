/*
 * Extends Prize; its own PathImage hides Prize.PathImage, so a Prize-typed reference reads a
 * separate value.
 */
namespace WSClient.Model
{
    public class PrizeWishList: Prize
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string PathImage { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }
    }
}
