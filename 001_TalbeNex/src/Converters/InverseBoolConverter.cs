using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalbeNex.Converters
{
    /// <summary>
    /// Convert throws on null or non-bool input. ConvertBack returns the value without inverting
    /// it, so a two-way binding does not round-trip.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
