using Xamarin.Forms;

namespace TalbeNex.Effects
{
    /// <summary>
    /// Pads the element inside the device's safe area; the platform projects supply the effect.
    /// </summary>
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaPaddingEffect() : base("TalbeNex.SafeAreaPaddingEffect")
        {
        }
    }
}
