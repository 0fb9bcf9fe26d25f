/*
 * Holds a customer's personal and contact data, with almost every value nullable or a reference,
 * so an unset field stays null rather than taking a default. PersonalInfoPrivacy,
 * PersonalInfoInterestArea and PersonalInfoDynamicField are the nested parts. The two lists start
 * empty, while Privacy stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class CustomerPersonalInfo
    {
        /// <summary>
        /// ForeignId is an int?, narrower than the long ids used elsewhere in these models.
        /// </summary>
        public int? ForeignId { get; set; }
        public string IdentityCard { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Gender { get; set; }
        public DateTime? Birthdate { get; set; }
        public string Notes { get; set; }
        public string UserName { get; set; }
        public PersonalInfoPrivacy Privacy { get; set; }
        public string MailContactData { get; set; }
        public string MobileContactData { get; set; }
        public string TelephoneContactData { get; set; }
        public string FaxContactData { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string AddressPrefix { get; set; }
        public string Zip { get; set; }
        public long? Country { get; set; }
        public long? GeoLevel1 { get; set; }
        public long? GeoLevel2 { get; set; }
        public long? GeoLevel3 { get; set; }
        public long? GeoLevel4 { get; set; }
        public long? GeoLevel5 { get; set; }
        public string FacebookId { get; set; }
        public string TwitterId { get; set; }
        public string InstagramId { get; set; }
        public string YoutubeId { get; set; }
        public string AccountNumber { get; set; }
        public string FrequentFlyerNumber { get; set; }

        public List<PersonalInfoInterestArea> InterestArea { get; set; } = new List<PersonalInfoInterestArea>();
        public List<PersonalInfoDynamicField> DynamicFieldList { get; set; } = new List<PersonalInfoDynamicField>();
    }

    public class PersonalInfoPrivacy
    {
        /// <summary>
        /// Every member is nullable, including the booleans, so each consent can be unknown as well
        /// as true or false. Flags is a short, and nothing here derives the booleans from it.
        /// </summary>
        public short? Flags { get; set; }
        public bool? UsedForPromotions { get; set; }
        public bool? UsedForStatistics { get; set; }
        public bool? UsedByOthers { get; set; }
        public bool? CanGetCurrentLocation { get; set; }
        public bool? CanComunicaVerification { get; set; }
        public DateTime? ExpDateUsedProm { get; set; }
        public DateTime? ExpDateUsedStatis { get; set; }
        public DateTime? ExpDateUsedOthers { get; set; }
        public DateTime? ExpDateUsedGen { get; set; }

    }

    public class PersonalInfoInterestArea
    {
        public long Id { get; set; }
        public bool Active { get; set; }
    }

    /// <summary>
    /// Same Id and Value shape as CustomerLoginDynamicFields but with a long Id; it is the item
    /// type of Customer.DynamicFields.
    /// </summary>
    public class PersonalInfoDynamicField
    {
        public long Id { get; set; }
        public string Value { get; set; }
    }
}
