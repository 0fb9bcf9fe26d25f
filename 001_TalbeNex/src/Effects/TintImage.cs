/*
 * A routing effect resolved by the id "TalbeNex.TintImage", which carries the TintColor it is
 * given.
 */
using Xamarin.Forms;

namespace TalbeNex.Effects
{
    public partial class TintImage: RoutingEffect
    {
        public Color TintColor { get; set; }

        public TintImage(Color color) : base("TalbeNex.TintImage")
        {
            this.TintColor = color;
        }
    }
}
