/*
 * Realm-persisted gift card record: ids, point and unit values, and the lower and upper points
 * limits, stored as a RealmObject.
 */
using TalbeNex.Services;
using TalbeNex.Utility;
using Realms;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;

namespace TalbeNex.Models
{
    public class GiftCardRO : RealmObject
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public double PvPoints { get; set; }
        public double PvUnits { get; set; }
        public double LowerPointsLimit { get; set; }
        public double UpperPointsLimit { get; set; }
    }
}
