/*
 * Formats a non-negative double with one decimal for display and treats a negative value as a
 * marker for a not applicable entry.
 */
using System;
using System.Windows.Data;

namespace WPF
{
    [ValueConversion(typeof(double), typeof(string))]
    public class DoubleToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast requires a boxed double; an int or null throws.
            double number = (double)value;

            // For example, 12.34 gives "12.3" and 0 gives "0.0", with the decimal separator of the
            // current culture; NaN fails the comparison and shows the not applicable label, like a
            // negative number.
            if (number >= 0)
                return number.ToString("#0.0");

            return TS.Properties.Resources.NOT_APPLICABLE;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
