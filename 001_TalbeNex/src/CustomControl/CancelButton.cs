using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    /// <summary>
    /// Secondary action beside an OkayButton: transparent fill with a Gray border and text.
    /// </summary>
    [Preserve (AllMembers = true)]
    public class CancelButton : OkayButton
    {
        public CancelButton()
        {
            BackgroundColor = Color.Transparent;
            Application.Current.Resources.TryGetValue("Gray", out object grayObjectColor);
            BorderColor = (Color)grayObjectColor;
        }
    }
}
