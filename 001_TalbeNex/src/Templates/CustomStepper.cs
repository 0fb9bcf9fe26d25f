/*
 * A numeric stepper view that holds an integer Counter, shows it in CounterLabel, and lets taps on
 * minus and plus controls lower or raise it within MinValue and MaxValue. Tap handlers change
 * Counter through its property setter, so the bindable-property change callback updates the label
 * and the two-way binding passes the new value back to the bound source. TextColor is pushed onto
 * the label and the plus button whenever it changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomStepper : ContentView {

        #region Counter

        /// <summary>
        /// Two-way by default, so taps on the stepper write back to whatever Counter is bound to.
        /// </summary>
        public static readonly BindableProperty CounterProperty =
            BindableProperty.Create(
                propertyName: "Counter",
                returnType: typeof(int),
                declaringType: typeof(CustomStepper),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: CounterPropertyChanged);

        public int Counter {
            get { return (int)GetValue(CounterProperty); }
            set { SetValue(CounterProperty, value); }
        }

        /// <summary>
        /// Runs for every change, whether from the binding source or from a tap, keeping the label
        /// text equal to the current value.
        /// </summary>
        static void CounterPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            var control = (CustomStepper)bindable;
            control.Counter = (int)newValue;
            control.CounterLabel.Text = newValue.ToString();
        }

        #endregion Counter

        #region MinValue

        /// <summary>
        /// A plain property rather than a bindable one, so it cannot take a binding. It defaults to
        /// 0 and is read only by the minus handler.
        /// </summary>
        public int MinValue {
            get; set;
            
        }

        #endregion MinValue

        #region MaxValue

        /// <summary>
        /// Defaults to 0, so with Counter at 0 the plus tap does nothing until MaxValue is set
        /// higher.
        /// </summary>
        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(
                propertyName: "MaxValue",
                returnType: typeof(int),
                declaringType: typeof(CustomStepper));

        public int MaxValue {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        #endregion MaxValue


        public CustomStepper() {
            InitializeComponent();
        }

        #region Color

        #region BorderColor

        public static readonly BindableProperty BorderColorProperty =
                BindableProperty.Create(
                    propertyName: "BorderColor",
                    returnType: typeof(Color),
                    declaringType: typeof(CustomStepper),
                    propertyChanged: BorderColorPropertyChanged);

        public Color BorderColor {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        static void BorderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            
        }

        #endregion BorderColor

        #region TextColor

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(
                propertyName: "TextColor",
                returnType: typeof(Color),
                declaringType: typeof(CustomStepper),
                propertyChanged: TextColorPropertyChanged);
        public Color TextColor {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Casts the new value to Color and copies it onto the label and the plus button's text.
        /// </summary>
        static void TextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            var control = (CustomStepper)bindable;
            control.CounterLabel.TextColor = (Color)newValue;
            control.plusButton.TextColor = (Color)newValue;
            
        }

        #endregion TextColor

        #endregion Color

        /// <summary>
        /// The lower bound is inclusive: with Counter 3 and MinValue 3, 2 &lt; 3 returns early;
        /// with Counter 4 it drops to 3.
        /// </summary>
        void TapGestureRecognizer_Minus(object sender, EventArgs args) {
            if (this.Counter - 1 < this.MinValue)
                return;
            this.Counter--;
        }

        /// <summary>
        /// The upper bound is inclusive: with Counter 5 and MaxValue 5, 6 &gt; 5 returns early, and
        /// the value stays at 5.
        /// </summary>
        void TapGestureRecognizer_Plus(object sender, EventArgs args) {
            if (this.Counter + 1 > MaxValue)
                return;
            this.Counter++;
        }

    }

}
