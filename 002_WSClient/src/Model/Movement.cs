/*
 * Flat record of one movement: identifiers, separate Charged and Discharged amounts, money totals,
 * and nested Shop, Flags, Prizes and Product objects that stay null until assigned. Nothing here
 * computes a balance or checks that the amounts agree.
 */
using System;

namespace WSClient.Model
{
	public class Movement
	{
		public long Id { get; set; }
		public long Campaign { get; set; }
		public int Terminal { get; set; }
		public string Card { get; set; }
		public string CardOld { get; set; }
		public int Kind { get; set; }
        public string Customer { get; set; }
		public int Operator { get; set; }
		public DateTime DateTime { get; set; }
        public DateTime LocalTime { get; set; }
        /// <summary>
        /// Each Charged value has a matching Discharged value; both are stored as given and never
        /// netted against each other.
        /// </summary>
        public double ChargedCredits { get; set; }
        public double DischargedCredits { get; set; }
        public double ChargedGiftCredits { get; set; }
        public double DischargedGiftCredits { get; set; }
        public double ChargedPoints { get; set; }
        public double DischargedPoints { get; set; }
        public double ChargedPointsStatus { get; set; }
        public double DischargedPointsStatus { get; set; }
        public double CurrencyConversion { get; set; }
        public double ProfitMoneyLocal { get; set; }
        public double TotalMoney { get; set; }
        public double TotalBenefits { get; set; }
        public string Notes { get; set; }
        public double Discount { get; set; }
        public string MovementDescription { get; set; }
        /// <summary>
        /// Shop and ShopId are set independently, so ShopId can disagree with Shop.Id when only one
        /// is filled.
        /// </summary>
        public ShopMovement Shop { get; set; }
        public long ShopId { get; set; }
        public int KindCharge { get; set; }
        public FlagMovement Flags { get; set; }
        public PrizeMovement Prizes { get; set; }
        public ProductMovement Product { get; set; }
        public int PromotionErrorCode { get; set; }
        public long SellerId { get; set; }
        public double PointsBenefits { get; set; }
        public double DiscountBenefits { get; set; }

        public string ForeignPeriodId { get; set; }
	}
}
