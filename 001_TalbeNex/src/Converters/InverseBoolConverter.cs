using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalbeNex.Converters
{
    /// <summary>
    /// Convert throws on null or non-bool input. ConvertBack inverts it back, so a two-way binding
    /// round-trips.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
