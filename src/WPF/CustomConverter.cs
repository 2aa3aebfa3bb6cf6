/*
 * Shows an int flag as the localized Yes label when it equals 1, and as No otherwise.
 */
using System;
using System.Windows.Data;

namespace WPF
{
    [ValueConversion(typeof(int), typeof(string))]
    public class CustomConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws for null or non-int values such as a long or a bool.
            int flag = (int)value;

            // Only 1 maps to Yes; 0, 2 and -1 all give No.
            if (flag == 1)
                return TS.Properties.Resources.YES;

            return TS.Properties.Resources.NO;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
