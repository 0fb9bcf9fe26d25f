/*
 * Models a redeemable prize for display, using its catalog data, the customer balance and the cart
 * to decide whether another unit can be redeemed and which texts to show. PointsTotal applies any
 * promotion to the base price. MaxToExchange caps how many units can be taken, and the redeem
 * label, message, flag and icon all branch on that cap. The image getters read the first entry of
 * OtherImages, a list of Realm-backed image records. Derived values are recomputed on every read;
 * only IsWishList raises a change notification.
 */
namespace TalbeNex.Models
{
    using Realms.Weaving;
    using System.Collections.Generic;
    using System.Linq;
    using TalbeNex.Models.Session;

    using Realms;
    using Realms.Schema;
    
    public class PrizeRO : BaseNotificationChangedModel
	{
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The image getters in this class read OtherImages, not this list.
        /// </summary>
        public List<string> ImageURLList { get; set; } = new List<string>();
        public string ImageURL
        {
            get
            {
                // Returns null when there are no images, whereas PathImageAbsolute below returns
                // an empty string for the same case.
                if (OtherImages.Count > 0)
                    return OtherImages[0].PathImageAbsolute;
                return null;
            }
        }
        public double Points { get; set; }
        public double MoneyValue { get; set; }
        public long Stock { get; set; }
        public string PrizeCode { get; set; }
        public WSClient.Model.PrizeCategory Category { get; set; }
        public bool OutstandingPrize { get; set; }
        public bool Seasson { get; set; }
        public bool HasPromotion { get; set; }
        public double Promotion { get; set; }
        public long ShopId { get; set; }
        public long CatalogId { get; set; }
        public string PathImageAbsolute { get { return OtherImages.Count > 0 ? OtherImages[0].PathImageAbsolute : ""; } }
        public int MaxExchange { get; set; }
        private long MaxToExchange { get
            {
                // A cart line for the same prize id takes precedence: its MaxAvailable is
                // returned, and the balance, stock and limit below are not checked. With no
                // matching line, DefaultIfEmpty(null) yields one null element, so First returns
                // null instead of throwing.
                var itemInCart = Cart.Current.Items.Where(it => it.Prize.Id == Id).DefaultIfEmpty(null)?.First();

                if (itemInCart != null)
                    return itemInCart.MaxAvailable;

                // Units affordable with the remaining balance, truncated; e.g. 2,500 available at
                // 1,000 points each gives 2. A free prize (PointsTotal 0) is not limited by the
                // balance.
                long max = PointsTotal > 0 ? (long) (AvailablePoints / PointsTotal) : long.MaxValue;
                
                // The smallest of the three limits wins. For example, 2 affordable units, stock 5
                // and MaxExchange 3 give 2. A Stock or MaxExchange of 0 makes the result 0
                // whatever the balance.
                return new List<long>() { max, Stock, MaxExchange }.Min();
            }
        }
        public double PointsTotal
        {
            get
            {
                if (HasPromotion)
                {
                    // A Promotion below 1 is a discount fraction, and a Promotion of 1 or more is
                    // the new price. For example, Points 1,000 with Promotion 0.25 gives 750, and
                    // with Promotion 800 gives 800.
                    if (Promotion < 1)
                        return Points - (Points * Promotion);
                    else
                        return Promotion;
                }
                else
                {
                    return Points;
                }
            }
        }

        /// <summary>
        /// The customer balance minus the points already committed in the cart, read fresh on each
        /// access.
        /// </summary>
        public double AvailablePoints => CustomerProfile.Instance.Points - Cart.Current.TotalPointsInKart;

        public long IdCatalog { get; set; }
        public bool IsGiftCard { get; set; }
        public bool IsRecharge { get; set; }
        public string RedeemLabel
        {
            get
            {
                // When another unit can still be added, the label is the resource text. Otherwise
                // the price is compared with the balance. If the balance covers the price, the cap
                // came from stock, the per-prize limit or the cart line, and the label reads NO
                // DISPONIBLE. If not, it shows the shortfall: a price of 1,000 with 400 available
                // gives Te faltan 600 puntos.
                if (MaxToExchange > 0)
                    return TalbeNex.Resx.AppResources.AlreadyRedeem;
                
                if (PointsTotal - AvailablePoints <= 0)
                    return "NO DISPONIBLE";
                
                return $"Te faltan {(PointsTotal - AvailablePoints):#,##0} puntos";

            }

        }
        public string RedeemMessage
        {
            get
            {
                // Follows the same three branches as RedeemLabel, and is empty when redemption is
                // possible.
                if (MaxToExchange > 0)
                    return "";

                if (PointsTotal - AvailablePoints <= 0)
                    return "No se puede agregar otra unidad de este incentivo al carrito.";
                
                return "Saldo insuficiente de puntos";

            }
        }
        public bool CanReedem
        {
            get
            {
                // Uses the same cap test as RedeemLabel and CanReedemImage, so the flag, the icon
                // name and the label agree.
                return MaxToExchange > 0;
            }
        }

        public string CanReedemImage
        {
            get
            {
                return MaxToExchange > 0 ? "icon_point_ready" : "icon_points_insuficients";
            }
        }

        private bool isWishList;
        public bool IsWishList
	    {
            get { return isWishList; }
            set
            {
                isWishList = value;
                OnPropertyChanged(nameof(IsWishList));
            }
	    }

        public string PromotionQuantity
        {
            get
            {
                if (!HasPromotion)
                    return "";

                // A fractional promotion is shown as a truncated percentage, so 0.255 gives 25%.
                // An absolute one is shown as the price difference, so Promotion 800 on Points
                // 1,000 gives -200.
                if (Promotion < 1)
                    return $"{(int)(Promotion * 100)}%";
                else
                    return $"{(Promotion - Points)}";
            }
        }
        

        public string PromotionType
        {
            get
            { 
                if(!HasPromotion)
                    return "";

                if(Promotion < 1 )
                    return "PROMOCIÓN";
                else
                    return "PUNTOS";
            } 
        }

        public string PointsLabel
        {
            get
            {
                if (HasPromotion)
                {
                    // Repeats the PointsTotal arithmetic as text, with thousands separators and no
                    // decimals.
                    if (Promotion < 1)
                        return $"Ahora {Points - (Points * Promotion):#,##0} puntos";
                    else
                        return $"Ahora {Promotion:#,##0} puntos";
                }
                else
                {
                    return $"{Points:#,##0} puntos";
                }
            }
        }

        public string PromotionLabel
        {
            get
            {
                if (!HasPromotion)
                    return "";

              
                // Whenever any promotion exists, the undiscounted Points is shown as the earlier
                // price.
                return $"Antes {Points:#,##0} puntos";

            }
        }
        /// <summary>
        /// Created once and exposed without a setter, so callers fill the list in place; element 0
        /// serves as the main image.
        /// </summary>
        private List<OtherImageRO> _OtherImages = new List<OtherImageRO>();
        public List<OtherImageRO> OtherImages { get { return _OtherImages; } }

        /// <summary>
        /// Realm-backed image record of a prize, holding an order number plus relative and absolute
        /// paths, with the same managed and unmanaged accessor pattern as the other Realm models.
        /// </summary>
        [Realms.Preserve(AllMembers = true)]
        [Realms.WovenAttribute(typeof(PrizeRO.OtherImageRO.RealmHelper))]
        public class OtherImageRO : RealmObject
        {
            private int _OrderImage;
            private string _PathImage;
            private string _PathImageAbsolute;

            [Realms.Preserve]
            [WovenProperty]
            public int OrderImage
            {
                // Until the record is added to a realm, reads and writes use the backing field;
                // afterwards they go through the stored property of the same name.
                get { return IsManaged ? (int)GetValue("OrderImage") : _OrderImage; }
                set { if (IsManaged) SetValue("OrderImage", value); else { _OrderImage = value; RaisePropertyChanged("OrderImage"); } }
            }

            [Realms.Preserve]
            [WovenProperty]
            public string PathImage
            {
                get { return IsManaged ? (string)GetValue("PathImage") : _PathImage; }
                set { if (IsManaged) SetValue("PathImage", value); else { _PathImage = value; RaisePropertyChanged("PathImage"); } }
            }

            [Realms.Preserve]
            [WovenProperty]
            public string PathImageAbsolute
            {
                get { return IsManaged ? (string)GetValue("PathImageAbsolute") : _PathImageAbsolute; }
                set { if (IsManaged) SetValue("PathImageAbsolute", value); else { _PathImageAbsolute = value; RaisePropertyChanged("PathImageAbsolute"); } }
            }

            [Realms.Preserve]
            public OtherImageRO()
            {
            }

            private class RealmHelper : IRealmObjectHelper
            {
                public RealmObjectBase CreateInstance()
                {
                    return new PrizeRO.OtherImageRO();
                }

                [Realms.Preserve]
                public void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults)
                {
                    var image = (PrizeRO.OtherImageRO)instance;

                    // Copies the backing-field values into the realm through the setters, skipping
                    // values of 0 and null when skipDefaults is set.
                    if (!skipDefaults || image._OrderImage != 0)
                        image.OrderImage = image._OrderImage;

                    if (!skipDefaults || image._PathImage != null)
                        image.PathImage = image._PathImage;

                    if (!skipDefaults || image._PathImageAbsolute != null)
                        image.PathImageAbsolute = image._PathImageAbsolute;
                }

                [Realms.Preserve]
                public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
                {
                    // Reports that this record has no primary key value.
                    value = null;
                    return false;
                }

                [Realms.Preserve]
                public RealmHelper()
                {
                }
            }
        }
    }
}
