/*
 * Frame that forces the inherited corner radius to zero and keeps a separate per-corner
 * CornerRadius value as its own bindable property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    [Preserve (AllMembers = true)]
    public class CustomFrame : Frame
    {

        public CustomFrame()
        {
            base.CornerRadius = 0;
        }

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CustomFrame", typeof(CornerRadius), typeof(CustomFrame), null, BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// The new keyword hides Frame's CornerRadius, so code typed as Frame still reads the base
        /// value 0.
        /// </summary>
        public new CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

    }
}
