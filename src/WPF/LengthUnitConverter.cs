/*
 * Converts a length and its unit, supplied as two bound values, into text in the unit chosen for
 * the vehicle dialog display. The length is scaled by a factor from CUnitConverter between the
 * profile unit and the display unit, then rounded to a number of decimals chosen by the display
 * unit code.
 */
using System;
using System.Windows.Data;

namespace WPF
{
    [ValueConversion(typeof(double), typeof(string))]
    public class LengthUnitConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Read on every conversion, so a changed setting applies the next time the binding
                // refreshes.
                int mainWndUnits  = WPF.Properties.Settings.Default.VehicleDialogDisplayUnit;

                // While either binding is unresolved it yields UnsetValue, and an empty string is
                // shown instead of casting.
                if (value[0] == System.Windows.DependencyProperty.UnsetValue || value[1] == System.Windows.DependencyProperty.UnsetValue)
                    return String.Empty;

                // value[0] must be a boxed double and value[1] a boxed int; other types throw and
                // land in the catch.
                int profileUnit = ((int)value[1]);
                double lengthM   = (double)value[0];

                // Negative lengths mean not applicable and are not scaled.
                if (lengthM < 0)
                {
                    return TS.Properties.Resources.NOT_APPLICABLE;
                
                }
    
                double scalingFactor = 1;

                AtRevitGuiWrapper.CUnitConverter unitConverter = new AtRevitGuiWrapper.CUnitConverter(profileUnit, mainWndUnits);

                scalingFactor = unitConverter.GetScalingFactor();

                double length = lengthM * scalingFactor;

                // For example, a scaled 3.14159 shows "3.1" for codes 0 and 4, "3" for code 1 and
                // "3.14" for any other code.
                if (mainWndUnits == 0 || mainWndUnits == 4)
                {
                    return length.ToString("#0.0");
                }
                else if (mainWndUnits == 1)
                {

                    return length.ToString("#0");

                }
                else
                {

                    return length.ToString("#0.00");
                }
            }
            catch (Exception exception)
            {
                // Any failure, including a value array shorter than two, is shown in a message
                // box, and the field displays empty.
                System.Windows.MessageBox.Show(exception.Message, "Length Unit Converter", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                return string.Empty;
            }
        }

        public object[] ConvertBack(object value,Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings using this converter must be one-way, because a write-back throws.
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
