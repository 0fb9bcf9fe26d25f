/*
 * Balance and counter snapshot nested in CustomerTerminal.BalanceData, held as plain settable
 * properties with no logic. Compared with Customer, Category is an int rather than a string, and
 * CardType is a short rather than an int.
 */
using System.ComponentModel;

namespace WSClient.Model
{
    public class CustomerBalanceTerminal
    {
        public int Category { get; set; }
        public short Status { get; set; }
        public short CardType { get; set; }
        public double PointsCharged { get; set; }
        public double PointsUsed { get; set; }
        public double CreditsCharged { get; set; }
        public double CreditsUsed { get; set; }
        public double CreditsGiftCharged { get; set; }
        public double CreditsGiftUsed { get; set; }
        public double RechargesCard { get; set; }
        public short UsesCard { get; set; }
        /// <summary>
        /// The three balances are stored values; nothing here checks that they equal charged minus
        /// used.
        /// </summary>
        public double Balance_points { get; set; }
        public double Balance_credits { get; set; }
        public double Balance_gift_credits { get; set; }
        public double Total_money_in_sale { get; set; }
        public double Paid_money_in_sale { get; set; }
        /// <summary>
        /// These counts are int, so they hold whole numbers only, unlike the double counts on
        /// Customer.
        /// </summary>
        public int PointsChargedCount { get; set; }
        public int PointsUsedCount { get; set; }
        public int creditsUsedCount { get; set; }
        public int creditsGiftUsedCount { get; set; }
        public double PointsToExpire { get; set; }
        public double ExpiredPoints { get; set; }
        public double PointsToMoney { get; set; }
    }
}
