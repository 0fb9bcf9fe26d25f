/*
 * Carries the customer record in a second shape beside Customer, with many of the same names but
 * different types. Id is a string here and a long on Customer. Country, the GeoLevels and the
 * coordinates are non-nullable, so an absent value reads as zero instead of null. Copying between
 * the two therefore needs explicit conversions and a decision about what zero stands for.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class CustomerLogin
    {
        /// <summary>
        /// This is a string rather than the long Id of Customer, so any numeric use has to parse
        /// it.
        /// </summary>
        public string Id { get; set; }
        public string Card { get; set; }
        public string GarrotorCode { get; set; }
        public string IdentityCard { get; set; }
        public string Category { get; set; }
        public short Status { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Gender { get; set; }
        public string UserName { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// Expiration and LastMovement are non-nullable, so unset values are DateTime.MinValue;
        /// only Birthdate can be null.
        /// </summary>
        public DateTime Expiration { get; set; }
        public DateTime? Birthdate { get; set; }
        public string Notes { get; set; }
        public CustomerLoginFlags Flags { get; set; }
        public CustomerLoginPrivacy Privacy { get; set; }
        public int CardType { get; set; }
        public long LanguageId { get; set; }
        public double PointsCharged { get; set; }
        public double PointsChargedCount { get; set; }
        public double PointsUsed { get; set; }
        public double PointsUsedCount { get; set; }
        public double PointsStatusCharged { get; set; }
        public double PointsStatusUsed { get; set; }
        public double PointsMLMCharged { get; set; }
        public double PointsMLMUsed { get; set; }
        public double CreditsCharged { get; set; }
        public double CreditsUsed { get; set; }
        public double CreditsGiftCharged { get; set; }
        /// <summary>
        /// RechargesCard and UsesCard are int here, but double and short in
        /// CustomerBalanceTerminal.
        /// </summary>
        public int RechargesCard { get; set; }
        public int UsesCard { get; set; }
        public DateTime LastMovement { get; set; }
        public string MailContactData { get; set; }
        public string MobileContactData { get; set; }
        public string TelephoneContactData { get; set; }
        public string FaxContactData { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string AddressPrefix { get; set; }
        public string Zip { get; set; }
        public long ParentCustomerId { get; set; }
        /// <summary>
        /// The two Percentaje values are plain doubles with no range check, so nothing here limits
        /// them to any scale.
        /// </summary>
        public double PercentajePointsParentCustomer { get; set; }
        public double PercentajeCreditsParentCustomer { get; set; }
        public long MlmCustomerId { get; set; }
        /// <summary>
        /// Geo_lat and Geo_long are non-nullable and spelled with underscores, while Customer uses
        /// nullable GeoLat and GeoLong.
        /// </summary>
        public double Geo_lat { get; set; }
        public double Geo_long { get; set; }
        /// <summary>
        /// These are non-nullable, so a customer without a country or geo level reads as 0 here but
        /// as null on Customer and CustomerPersonalInfo.
        /// </summary>
        public long Country { get; set; }
        public long GeoLevel1 { get; set; }
        public long GeoLevel2 { get; set; }
        public long GeoLevel3 { get; set; }
        public long GeoLevel4 { get; set; }
        public long GeoLevel5 { get; set; }
        public double BalancePoints { get; set; }
        public double Balance_credits { get; set; }
        public double Balance_status_points { get; set; }
        public double PointsToExpire { get; set; }
        public double ExpiredPoints { get; set; }
        public long ZoneId { get; set; }

        public short Customer_area_status { get; set; }
        public int TotalExchangedPrizes { get; set; }
        public double TotalMoneyInSale { get; set; }
        public double PaidMoneyInSale { get; set; }
        public int TotalMlmChildren { get; set; }
        public double TotalManualDischargedPoints { get; set; }
        public double TotalDischargedPointsInSale { get; set; }
        public double TotalDischargedPointsInExchanged { get; set; }
        public double TotalDischargedPointsInTransfer { get; set; }
        /// <summary>
        /// Unlike Customer.DynamicFields, this list has no initializer and is null until set. Its
        /// items use string Ids, where PersonalInfoDynamicField uses long.
        /// </summary>
        public List<CustomerLoginDynamicFields> CustomerDynamicFields { get; set; }
        public int Registration_shop_id { get; set; }
        public int Registration_net_id { get; set; }
        public int Registration_shop_foreign_id { get; set; }
        public int Registration_net_foreign_id { get; set; }
        public CustomerInformationToExpired CustomerInformationToExpired { get; set; }
    }
}
