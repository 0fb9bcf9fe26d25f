/*
 * Holds one customer's card, status, point and credit counters, contact data, address and
 * geographic levels as settable properties with no logic. Optional values use nullable types
 * (Birthdate, GeoLat, GeoLong, Country and the five GeoLevels), so null means not set, while the
 * non-nullable numbers read as zero when unset. Flags, Privacy and CustomerInformationToExpired
 * are nested objects that stay null until assigned; of the reference-typed members, only
 * DynamicFields starts non-null.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class Customer
    {
        public long Id { get; set; }
        public string Card { get; set; }
        public string GarrotorCode { get; set; }
        public string Category { get; set; }
        public short Status { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// Expiration is a non-nullable DateTime, so when never set it holds DateTime.MinValue
        /// rather than null, unlike Birthdate below.
        /// </summary>
        public DateTime Expiration { get; set; }
        public string UserName { get; set; }
        public CustomerLoginFlags Flags { get; set; }
        public int CardType { get; set; }
        public long LanguageId { get; set; }
        public double PointsCharged { get; set; }
        /// <summary>
        /// The Count properties are double here, whereas CustomerBalanceTerminal stores its
        /// PointsChargedCount and PointsUsedCount as int.
        /// </summary>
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
        public string IdentityCard { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Gender { get; set; }
        public DateTime? Birthdate { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// The balance values are stored as given; the class does not derive them from the charged
        /// and used totals above.
        /// </summary>
        public double BalancePoints { get; set; }
        public double Balance_credits { get; set; }
        public double Balance_status_points { get; set; }
        public double PointsToExpire { get; set; }
        public double ExpiredPoints { get; set; }
        public CustomerLoginPrivacy Privacy { get; set; }
        public string MailContactData { get; set; }
        public string MobileContactData { get; set; }
        public string ContactNameContactData { get; set; }
        public string TelephoneContactData { get; set; }
        public string FaxContactData { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string AddressPrefix { get; set; }
        public string Zip { get; set; }
        public double? GeoLat { get; set; }
        public double? GeoLong { get; set; }
        public int TotalExchangedPrizes { get; set; }
        public long? Country { get; set; }
        public long? GeoLevel1 { get; set; }
        public long? GeoLevel2 { get; set; }
        public long? GeoLevel3 { get; set; }
        public long? GeoLevel4 { get; set; }
        public long? GeoLevel5 { get; set; }
        public double TotalManualDischargedPoints { get; set; }
        public double TotalDischargedPointsInSale { get; set; }
        public double TotalDischargedPointsInExchanged { get; set; }
        public double TotalDischargedPointsInTransfer { get; set; }
        public CustomerInformationToExpired CustomerInformationToExpired { get; set; }
        public string FacebookId { get; set; }
        public string TwitterId { get; set; }
        public string InstagramId { get; set; }
        public string YoutubeId { get; set; }
        /// <summary>
        /// Starts as an empty list so items can be added at once, but the setter still accepts
        /// null, so an assigned value may replace it with null.
        /// </summary>
        public List<PersonalInfoDynamicField> DynamicFields { get; set; } = new List<PersonalInfoDynamicField>();
    }
}
