/*
 * Prize exchange entry with a date, points, a name, a PrizeExchangeFlag and the nested Prize, each
 * object null until assigned.
 */
using System;

namespace WSClient.Model
{
	public class PrizeMovement
	{
		public long Id { get; set; }
        public DateTime ExchangeDate { get; set; }
        public PrizeExchangeFlag Flags { get; set; }
		public double Points { get; set; }
		public string Name { get; set; }
        public Prize Prize { get; set; }
	}
}
