/*
 * Extends CustomEntry with four bindable double values, two point limits and the PV points and
 * units, plus two plain notifying properties, ValueReceive and IsLess. The class only stores these
 * values for bindings and other code; nothing in it reads them or relates them to each other.
 */
using Xamarin.Forms;

namespace TalbeNex.CustomControl
{
    public class PointsEntry : CustomEntry
    {
        public static readonly BindableProperty MaxPointLimitProperty = BindableProperty.Create(nameof(MaxPointLimit), typeof(double), typeof(PointsEntry));
        public static readonly BindableProperty MinPointLimitProperty = BindableProperty.Create(nameof(MinPointLimit), typeof(double), typeof(PointsEntry));
        public static readonly BindableProperty PvPointsProperty = BindableProperty.Create(nameof(PvPoints), typeof(double), typeof(PointsEntry));
        public static readonly BindableProperty PvUnitsProperty = BindableProperty.Create(nameof(PvUnits), typeof(double), typeof(PointsEntry));

        /// <summary>
        /// These are plain backing fields, not bindable properties; their setters raise
        /// OnPropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        string valueReceive;
        bool isLess;

        public string ValueReceive
        {
            get { return valueReceive; }
            set { valueReceive = value; OnPropertyChanged(nameof(ValueReceive)); }
        }

        public bool IsLess
        {
            get { return isLess; }
            set { isLess = value; OnPropertyChanged(nameof(IsLess)); }
        }

        /// <summary>
        /// The getter casts the stored object to double; neither limit is checked against the
        /// other.
        /// </summary>
        public double MaxPointLimit
        {
            get { return (double)GetValue(MaxPointLimitProperty); }
            set => SetValue(MaxPointLimitProperty, value);
        }

        public double MinPointLimit
        {
            get { return (double)GetValue(MinPointLimitProperty); }
            set => SetValue(MinPointLimitProperty, value);
        }

        public double PvPoints
        {
            get { return (double)GetValue(PvPointsProperty); }
            set => SetValue(PvPointsProperty, value);
        }
        public double PvUnits
        {
            get { return (double)GetValue(PvUnitsProperty); }
            set => SetValue(PvUnitsProperty, value);
        }
    }

}
