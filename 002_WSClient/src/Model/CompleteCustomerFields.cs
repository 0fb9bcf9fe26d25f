/*
 * Holds three booleans per customer data field: whether it is shown, whether it is mandatory and
 * whether it is read-only. Every one defaults to false, so a new instance hides all fields. The
 * class keeps no rule linking the three, so a field can be mandatory yet hidden unless the code
 * that fills it prevents that.
 */
namespace WSClient.Model
{
	public class CompleteCustomerFields
    {
        /// <summary>
        /// Every group below uses the same Show, IsMandatory, IsReadOnly prefixes in that order, so
        /// a new field keeps the pattern only if all three properties are added together.
        /// </summary>
        public bool ShowName { get; set; }
        public bool IsMandatoryName { get; set; }
        public bool IsReadOnlyName { get; set; }

        public bool ShowSurname { get; set; }
        public bool IsMandatorySurname { get; set; }
        public bool IsReadOnlySurname { get; set; }

        public bool ShowBirthdate { get; set; }
        public bool IsMandatoryBirthdate { get; set; }
        public bool IsReadOnlyBirthdate { get; set; }

        public bool ShowAddress { get; set; }
        public bool IsMandatoryAddress { get; set; }
        public bool IsReadOnlyAddress { get; set; }

        public bool ShowAddressPrefix { get; set; }
        public bool IsMandatoryAddressPrefix { get; set; }
        public bool IsReadOnlyAddressPrefix { get; set; }

        public bool ShowZipCode { get; set; }
        public bool IsMandatoryZipCode { get; set; }
        public bool IsReadOnlyZipCode { get; set; }

        public bool ShowCountry { get; set; }
        public bool IsMandatoryCountry { get; set; }
        public bool IsReadOnlyCountry { get; set; }

        /// <summary>
        /// GeoLevels is a single triple, while CustomerPersonalInfo carries GeoLevel1 to GeoLevel5
        /// separately, so there is no per-level flag here.
        /// </summary>
        public bool ShowGeoLevels { get; set; }
        public bool IsMandatoryGeoLevels { get; set; }
        public bool IsReadOnlyGeoLevels { get; set; }

        public bool ShowDNI { get; set; }
        public bool IsMandatoryDNI { get; set; }
        public bool IsReadOnlyDNI { get; set; }

        public bool ShowDNIType { get; set; }
        public bool IsMandatoryDNIType { get; set; }
        public bool IsReadOnlyDNIType { get; set; }

        public bool ShowTelephone { get; set; }
        public bool IsMandatoryTelephone { get; set; }
        public bool IsReadOnlyTelephone { get; set; }

        public bool ShowFax { get; set; }
        public bool IsMandatoryFax { get; set; }
        public bool IsReadOnlyFax { get; set; }

        public bool ShowMobile { get; set; }
        public bool IsMandatoryMobile { get; set; }
        public bool IsReadOnlyMobile { get; set; }

        public bool ShowEmail { get; set; }
        public bool IsMandatoryEmail { get; set; }
        public bool IsReadOnlyEmail { get; set; }

        public bool ShowGender { get; set; }
        public bool IsMandatoryGender { get; set; }
        public bool IsReadOnlyGender { get; set; }

        public bool ShowNotes { get; set; }
        public bool IsMandatoryNotes { get; set; }
        public bool IsReadOnlyNotes { get; set; }

        /// <summary>
        /// The three CustomerDataCanBeUsed groups share their suffixes with the UsedForPromotions,
        /// UsedForStatistics and UsedByOthers values of PersonalInfoPrivacy; that class's other
        /// privacy values have no triple here.
        /// </summary>
        public bool ShowCustomerDataCanBeUsedForPromotions { get; set; }
        public bool IsMandatoryCustomerDataCanBeUsedForPromotions { get; set; }
        public bool IsReadOnlyCustomerDataCanBeUsedForPromotions { get; set; }

        public bool ShowCustomerDataCanBeUsedForStatistics { get; set; }
        public bool IsMandatoryCustomerDataCanBeUsedForStatistics { get; set; }
        public bool IsReadOnlyCustomerDataCanBeUsedForStatistics { get; set; }

        public bool ShowCustomerDataCanBeUsedByOthers { get; set; }
        public bool IsMandatoryCustomerDataCanBeUsedByOthers { get; set; }
        public bool IsReadOnlyCustomerDataCanBeUsedByOthers { get; set; }

        /// <summary>
        /// AccountNumber and FrequentFlyerNumber exist as properties on CustomerPersonalInfo but
        /// not on Customer or CustomerLogin.
        /// </summary>
        public bool ShowAccountNumber { get; set; }
        public bool IsMandatoryAccountNumber { get; set; }
        public bool IsReadOnlyAccountNumber { get; set; }

        public bool ShowFrequentFlyerNumber { get; set; }
        public bool IsMandatoryFrequentFlyerNumber { get; set; }
        public bool IsReadOnlyFrequentFlyerNumber { get; set; }
    }
}
