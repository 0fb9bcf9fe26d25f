/*
 * Realm-persisted prize exchange that links by reference to a delivery movement record and a
 * delivery poll record.
 */
using Realms;
using TalbeNex.ViewModels;

namespace TalbeNex.Models
{
    public class PrizeExchangePrizeRO:RealmObject
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public MovementRO MovementDeliver { get; set; }
        public PollRO PollsDeliver { get; set; }
    }
}
