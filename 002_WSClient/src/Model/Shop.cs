/*
 * Shop record with ids, location numbers, contact data, categories and a nested ShopFlag holding a
 * raw Flags string beside IsVisible.
 */
using System;

namespace WSClient.Model
{
	public class Shop
	{
		public long Id { get; set; }
		public Int64 ForeignId { get; set; }
		public Int64 FatherId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string CompanyName { get; set; }
		/// <summary>
		/// Country and GeoLevel1 to GeoLevel5 are plain numbers; no GeoLevel object or name is
		/// attached here.
		/// </summary>
		public Int64 Country { get; set; }
		public Int64 GeoLevel1 { get; set; }
		public Int64 GeoLevel2 { get; set; }
		public Int64 GeoLevel3 { get; set; }
		public Int64 GeoLevel4 { get; set; }
		public Int64 GeoLevel5 { get; set; }
		public string Address { get; set; }
		/// <summary>
		/// GeoLat and GeoLong default to 0 when unset, which is a valid coordinate, so an unset
		/// value and a zero look the same.
		/// </summary>
		public double GeoLat { get; set; }
		public double GeoLong { get; set; }
		public string ContactName { get; set; }
		public int LocalCurrency { get; set; }
		public string AddressNumber { get; set; }
        public string Zip { get; set; }
        public string TaxNumber { get; set; }
		public string Telephone { get; set; }
		public string ContactTelephone { get; set; }
		public string Mail { get; set; }
		public int shopCategory1 { get; set; }
		public int shopCategory2 { get; set; }
		public string ShopType { get; set; }
		public string Website { get; set; }
        public string ImageURL { get; set; }
        public ShopFlag Flags { get; set; }

        /// <summary>
        /// IsVisible is not derived from the Flags string; each must be set on its own.
        /// </summary>
        public class ShopFlag
        {
            public string Flags { get; set; }
            public bool IsVisible { get; set; }
        }
    }
}
