/*
 * Prize category data with IdFather, an integer Order and an image file, plus a PrizeCategoryFlag
 * holding two booleans; Flags is null until assigned.
 */
using System;

namespace WSClient.Model
{
    public class PrizeCategory
    {
        public long Id { get; set; }
        public string Description { get; set; }
		public long IdFather { get; set; }
		public int Order { get; set; }
        public string ImageFile { get; set; }
        public PrizeCategoryFlag Flags { get; set; }
    }

    public class PrizeCategoryFlag
    {
        public bool Enabled { get; set; }
        public bool OutstandingPrizeCategory { get; set; }
    }
}
