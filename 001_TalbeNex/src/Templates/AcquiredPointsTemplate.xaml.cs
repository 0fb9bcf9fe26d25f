/*
 * A reusable view that shows a name, a formatted points figure and an optional expander indicator.
 * Each bindable property has a change callback that writes the new value straight into a named
 * child element: name, points or expanderIndicator.
 */
using Xamarin.Forms;

namespace TalbeNex.Templates
{
    public partial class AcquiredPointsTemplate : ContentView
    {
        public AcquiredPointsTemplate()
        {
            // Creates the named child elements that every change callback below writes to.
            InitializeComponent();
        }

        public static BindableProperty NameProperty = BindableProperty.Create(propertyName: "Text", returnType: typeof(string), declaringType: typeof(AcquiredPointsTemplate), propertyChanged: NamePropertyChanged);

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        private static void NamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((AcquiredPointsTemplate)bindable).name.Text = (string)newValue;
        }

        public static BindableProperty PointsProperty = BindableProperty.Create(propertyName: nameof(Points), returnType: typeof(string), declaringType: typeof(AcquiredPointsTemplate), propertyChanged: PointsPropertyChanged);

        public string Points
        {
            get { return (string)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>
        /// For example, "12500" parses and shows as "12,500 puntos", with the separator set by the
        /// current culture. "abc" fails to parse and shows as "abc puntos". Null shows as "
        /// puntos".
        /// </summary>
        private static void PointsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The pattern applies to a number only, so numeric text is parsed first.
            ((AcquiredPointsTemplate)bindable).points.Text = string.Format("{0:#,##0} puntos", double.TryParse((string)newValue, out double points) ? (object)points : newValue);
        }

        public static BindableProperty ShowExpanderProperty = BindableProperty.Create(propertyName: nameof(ShowExpander), returnType: typeof(bool), declaringType: typeof(AcquiredPointsTemplate), defaultValue: false, propertyChanged: ShowExpanderPropertyChanged);

        public bool ShowExpander
        {
            get { return (bool)GetValue(ShowExpanderProperty); }
            set { SetValue(ShowExpanderProperty, value); }
        }

        /// <summary>
        /// Runs only when the value changes, so the indicator is left untouched until ShowExpander
        /// is first set to true.
        /// </summary>
        private static void ShowExpanderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((AcquiredPointsTemplate)bindable).expanderIndicator.IsVisible = (bool)newValue;
        }
    }
}
