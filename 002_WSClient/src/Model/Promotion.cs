/*
 * Promotion text plus an image URL.
 */
namespace WSClient.Model
{
	public class Promotion
	{
		private string _urlImage;
		public long Id { get; set; }
		public string Description { get; set; }
		public string SummaryText { get; set; }
		public string FullText { get; set; }
		public string UrlImage
		{
			get { return this._urlImage; }
			// Null becomes "img_promo_home_2.png", but the getter returns null until the setter
			// first runs.
			set { this._urlImage = value ?? "img_promo_home_2.png"; }
		}
	}
}
