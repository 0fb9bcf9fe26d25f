/*
 * News item with text, image links, three dates and a NewsCategory; Seen and SeenCount are
 * independent values, and unset dates stay DateTime.MinValue.
 */
using System;

namespace WSClient.Model
{
	public class News
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string SummaryText { get; set; }
        public string FullText { get; set; }
        public string Image { get; set; }
        public string ImageHiperLink { get; set; }
        public DateTime IssuedDate { get; set; }
        public DateTime ViewDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public bool Seen { get; set; }
        public NewsCategory NewsCategory { get; set; }
        public int SeenCount { get; set; }
	}
}
