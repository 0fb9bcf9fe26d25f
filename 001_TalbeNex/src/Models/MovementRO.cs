/*
 * Realm-persisted record pairing a movement Id with a campaign and a terminal number.
 */
using Realms;
using TalbeNex.ViewModels;

namespace TalbeNex.Models
{
    public class MovementRO:RealmObject
    {
        public long Id { get; set; }
        public long Campaign { get; set; }
        public int Terminal { get; set; }
    }
}
