/*
 * Operator details with a Flag list and a Profile, both public fields rather than properties and
 * null until assigned.
 */
using System.Collections.Generic;

namespace WSClient.Model
{
    public class Operator
    {
        public long Id { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public short Language { get; set; }
        public List<Flag> Flags;
        public Profile Profile;
    }
}
