/*
 * Displays a promotion's quantity and type. Each of the two bindable string properties has a
 * change callback that copies its new value straight into the Text of a matching child element,
 * which InitializeComponent creates from the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionLabel : ContentView
    {
        public PromotionLabel()
        {
            // This must run first, because it creates the quantity and promotionType children that
            // both change callbacks write to.
            InitializeComponent();
        }

        public static BindableProperty QuantityProperty = BindableProperty.Create("Quantity", typeof(string), typeof(PromotionLabel),
                                                                                       propertyChanged: PromotionLabel.QuantityPropertyChanged);
        public string Quantity
        {
            get { return (string)GetValue(QuantityProperty); }
            set { SetValue(QuantityProperty, value); }
        }
        /// <summary>
        /// Runs when the bound Quantity value changes. It casts the sender back to PromotionLabel
        /// and mirrors the string into the quantity child. A null value passes through as null
        /// Text.
        /// </summary>
        static void QuantityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PromotionLabel)bindable).quantity.Text = (string)newValue;
        }

        public static BindableProperty PromotionTypeProperty = BindableProperty.Create("PromotionType", typeof(string), typeof(PromotionLabel),
                                                                                       propertyChanged: PromotionLabel.PromotionTypePropertyChanged);
        public string PromotionType
        {
            get { return (string)GetValue(PromotionTypeProperty); }
            set { SetValue(PromotionTypeProperty, value); }
        }
        /// <summary>
        /// Follows the same pattern as Quantity, pushing the new PromotionType string into the
        /// promotionType child's Text.
        /// </summary>
        static void PromotionTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PromotionLabel)bindable).promotionType.Text = (string)newValue;
        }
    }
}
