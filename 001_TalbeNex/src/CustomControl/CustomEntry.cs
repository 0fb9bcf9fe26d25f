/*
 * Entry subclass that holds corner radius, border thickness, padding and border color as bindable
 * properties, so styles and bindings can set them. No code in this class draws them. IsValid
 * raises a change notification on each set, so bindings and triggers update. IsRequired and
 * MinLength are plain values with no notification.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    [Preserve (AllMembers = true)]
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Backing field for IsValid; every entry starts out invalid.
        /// </summary>
        private bool isValid = false;

        public CustomEntry()
        {
            // Writes the same value as the property default.
            CornerRadius = 0;
        }

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(int), typeof(CustomEntry), 0, BindingMode.OneWay, null, null, null, null, null);
        public int CornerRadius
        {
            get
            {
                return (int)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create("BorderThickness", typeof(int), typeof(CustomEntry), 0, BindingMode.OneWay, null, null, null, null, null);
        public int BorderThickness
        {
            get
            {
                return (int)GetValue(BorderThicknessProperty);
            }
            set
            {
                SetValue(BorderThicknessProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 5 on every side.
        /// </summary>
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(CustomEntry), new Thickness(5), BindingMode.OneWay, null, null, null, null, null);
        public Thickness Padding
        {
            get
            {
                return (Thickness)GetValue(PaddingProperty);
            }
            set
            {
                SetValue(PaddingProperty, value);
            }
        }

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(CustomEntry), Color.Transparent, BindingMode.OneWay, null, null, null, null, null);
        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set
            {
                SetValue(BorderColorProperty, value);
            }
        }

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
                // The notification fires on each set, even when the value does not change.
                OnPropertyChanged("IsValid");
            }
        }
        /// <summary>
        /// These raise no notification, so later changes do not reach bindings.
        /// </summary>
        public bool IsRequired { get; set; }
        public int MinLength { get; set; }
    }
}
