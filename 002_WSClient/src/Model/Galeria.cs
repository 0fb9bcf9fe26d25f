/*
 * Data holder for a Galeria with two size values and a Banners list that stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace WSClient.Model
{
	public class Galeria
	{
		public long IdGaleria { get; set; }
		public string NombreGaleria { get; set; }
		public double Ancho { get; set; }
		public double Alto { get; set; }
        public List<BannerItem> Banners { get; set; }
	}
}
