/*
 * Chooses how each prize item is shown: an item whose Utils.Dump text contains "youtube" gets the
 * video view, and every other item gets the image view.
 */
using Xamarin.Forms;
using TalbeNex.Utility;

namespace TalbeNex.Templates.Prizes
{
    public class PrizeTemplateSelector : DataTemplateSelector
    {

        public DataTemplate ImageTemplate { get; set; }
        public DataTemplate VideoTemplate { get; set; }

        public PrizeTemplateSelector()
        {
            ImageTemplate = new DataTemplate(typeof(ImagePrizeTemplate));
            VideoTemplate = new DataTemplate(typeof(VideoPrizeTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var dump = Utils.Dump(item);

            // string.Contains compares ordinally and is case-sensitive, so only the lowercase
            // "youtube" in the dump selects the video template.
            if (dump.Contains("youtube"))
            {
                return VideoTemplate;
            }
            return ImageTemplate;
        }
    }
}
