/*
 * Four non-nullable consent booleans; unlike PersonalInfoPrivacy, an unset value reads as false
 * rather than null.
 */
namespace WSClient.Model
{
    public class CustomerLoginPrivacy
    {
        public bool UsedForPromotions { get; set; }
        public bool UsedForStatistics { get; set; }
        public bool UsedByOthers { get; set; }
        public bool UsedByGral { get; set; }
    }
}
