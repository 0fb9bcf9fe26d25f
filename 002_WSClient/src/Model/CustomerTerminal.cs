/*
 * Combines customer identity, registration, zone and totals with three nested objects:
 * BalanceData, PersonalInfo and CustomerAreaFlags, each null until assigned. Some values also
 * exist inside those objects, such as contact data in PersonalInfo and PointsToExpire in
 * BalanceData. The class keeps no link between the copies.
 */
namespace WSClient.Model
{
    public class CustomerTerminal
    {
        public long Id { get; set; }
        public long CampaignId { get; set; }
        public string Card { get; set; }
        public short Status { get; set; }
        public string GarrotorCode { get; set; }
        public string FidelyCode { get; set; }
        public long ParentCustomerId { get; set; }
        public long MlmCustomerId { get; set; }
        public string MlmCustomerCard { get; set; }
        public int TotalMlmChildren { get; set; }
        /// <summary>
        /// The Registration ids are long here but int on CustomerLogin.
        /// </summary>
        public long Registration_shop_id { get; set; }
        public long Registration_net_id { get; set; }
        public long Registration_shop_foreign_id { get; set; }
        public long Registration_net_foreign_id { get; set; }
        public long ZoneId { get; set; }
        public long ZoneForeignId { get; set; }
        /// <summary>
        /// This is an int here, while CustomerLogin stores it as a short named
        /// Customer_area_status.
        /// </summary>
        public int CustomerAreaStatus { get; set; }
        public int TotalExchangedPrizes { get; set; }
        /// <summary>
        /// IssuedDate is a string, not a DateTime, so any date handling needs parsing by the
        /// caller.
        /// </summary>
        public string IssuedDate { get; set; }
        public string MailContactData { get; set; }
        public string MobileContactData { get; set; }
        public string FaxContactData { get; set; }
        public string TelephoneContactData { get; set; }
        public double TotalMoneyInSale { get; set; }
        public double PaidMoneyInSale { get; set; }
        public double TotalManualDischargedPoints { get; set; }
        public double TotalDischargedPointsInSale { get; set; }
        public double TotalDischargedPointsInExchanged { get; set; }
        public double TotalDischargedPointsInTransfer { get; set; }
        public double PointsToExpire { get; set; }
        public double ExpiredPoints { get; set; }
        public CustomerBalanceTerminal BalanceData { get; set; }
        public CustomerPersonalInfo PersonalInfo { get; set; }
        public CustomerAreaFlags CustomerAreaFlags { get; set; }
    }
}
