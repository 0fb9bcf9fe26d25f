/*
 * Realm-persisted prize cart entry with name, points, money value, stock and image, plus the
 * chosen quantity and its shop and catalog.
 */
using Realms;
using TalbeNex.ViewModels;

namespace TalbeNex.Models
{
    public class PrizeCartRO:RealmObject
    {
        public long Id { get; set; } 
        public string Name { get; set; } 
        public double Points { get; set; } 
        public double MoneyValue { get; set;}
        public int Stock { get; set; }
        public string PathImageAbsolute { get; set; }

        public string PrizeCode { get; set; }
        /// <summary>
        /// Quantity, ShopId and CatalogId are zero until set.
        /// </summary>
        public int Quantity { get; set; } = 0;
        public long ShopId { get; set; } = 0;
        public long CatalogId { get; set; } = 0;
    }
}
