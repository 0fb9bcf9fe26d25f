/*
 * Realm-stored record of one wish-list prize, holding its catalog identity, display text and
 * image, point and money values, and the ShowInModal and EnoughPoints flags.
 */
using Realms;

namespace TalbeNex.Models
{
    [Preserve(AllMembers = true)]
    public class PrizeWishListRO : RealmObject
    {
        #region PROPERTIES

        public long Id { get; set; }
        public string Code { get; set; }
        public long CatalogId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string PathImage { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }

        public bool ShowInModal { get; set; }
        public bool EnoughPoints { get; set; }

        #endregion
    }
}
