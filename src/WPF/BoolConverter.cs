/*
 * Turns a nullable bool into a localized Yes, No or null label for display-only bindings.
 */
using System;
using System.Windows.Data;

namespace WPF
{
    [ValueConversion(typeof(bool?), typeof(string))]
    public class BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as-cast gives null both for null input and for any non-bool value, so both fall
            // through to the NULL label instead of throwing.
            bool? flag = value as bool?;

            if (flag == true)
                return TS.Properties.Resources.YES;

            if (flag == false)
                return TS.Properties.Resources.NO;

            return TS.Properties.Resources.NULL;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning UnsetValue tells the binding engine no value was produced, so the source
            // is never updated.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
