/*
 * A raw Flags string beside five booleans; no code here derives the booleans from the string.
 */
using System;

namespace WSClient.Model
{
	public class BehaviorFlags
    {
        public string Flags { get; set; }
        public bool IsEnabled { get; set; }
        public bool UseOperator { get; set; }
        public bool Visible { get; set; }
        public bool LockedByDailyLimit { get; set; }
        public bool LockedByTimeslotLimit { get; set; }
    }
}
