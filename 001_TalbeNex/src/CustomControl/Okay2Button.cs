/*
 * Outlined form of OkayButton: transparent background, border in the app's Primary color.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    [Preserve (AllMembers = true)]
    public class Okay2Button : OkayButton
    {
        public Okay2Button()
        {
            BackgroundColor = Color.Transparent;
            // Application.Current must hold a Color under Primary, or the cast below fails.
            Application.Current.Resources.TryGetValue("Primary", out object primaryObjectColor);
            BorderColor = (Color)primaryObjectColor;
        }
    }

}
