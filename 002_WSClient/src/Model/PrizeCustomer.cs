/*
 * Prize data with points, money value, stock, shipping costs, currency, a category, flags, extra
 * images and an optional promotion. Every list and nested object is null until assigned, and
 * nothing here computes one value from another.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
	public class PrizeCustomer
	{
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Points { get; set; }
        public double MoneyValue { get; set; }
        public long Stock { get; set; }
        public int MaxToExchange { get; set; }
        public string PrizeCode { get; set; }
        public PrizeCategory Category { get; set; }
        public CustomerPrizeFlag Flags { get; set; }

        /// <summary>
        /// PathImage and PathImageAbsolute are separate values; neither is built from the other
        /// here.
        /// </summary>
        public string PathImage { get; set; }

        public string PathImageAbsolute { get; set; }

        public DateTime IssueDate { get; set; }
        /// <summary>
        /// ForeignId is a double, unlike the long ids around it.
        /// </summary>
        public double ForeignId { get; set; }
        public long IdCatalog { get; set; }
        public double MinimunPointsEP { get; set; }
        public double ShippingCostLocal { get; set; }
        public double ShippingCostForeign { get; set; }
        public string Mark { get; set; }
        public double SuggestedRetailPrice { get; set; }
        public long CurrencyId { get; set; }
        public string CurrencySymbol { get; set; }
        public List<OtherImage> OtherImages { get; set; }
        public int CountSee { get; set; }
        public int CountRedention { get; set; }
        public string PathVideoAbsolute { get; set; }
        public PrizePromotion Promotion { get; set; }
    }
    /// <summary>
    /// PromotionValue is only stored; nothing in this class adjusts a prize's points or money by
    /// it.
    /// </summary>
    public class PrizePromotion
    {
		public long Id { get; set; }
        public double PromotionValue { get; set; }
    }

    public class CustomerPrizeFlag
    {
        public bool Enabled { get; set; }
        public bool MixedPayment { get; set; }
        public bool OnlyMoneyToPay { get; set; }
        public bool OutstandingPrize { get; set; }
        public bool Seasonal { get; set; }
    }

    public class OtherImage
    {
        /// <summary>
        /// OrderImage is an int, while Order is an untyped Object; the two are not linked here.
        /// </summary>
        public int OrderImage { get; set; }
        public string PathImage { get; set; }
        public string PathImageAbsolute { get; set; }
        public Object Order { get; set; }
    }
}
