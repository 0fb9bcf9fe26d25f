/*
 * A long Flags value with three booleans this class never derives from it.
 */
using System;

namespace WSClient.Model
{
	public class FlagMovement
	{
		public long Flags { get; set; }
		public bool Canceled { get; set; }
		public bool WinPromo { get; set; }
		public bool WinDiscount { get; set; }
	}
}
