/*
 * Converts a PrintMethod to a selector index and back for WPF binding, with DIRECT_THERMAL as 0
 * and THERMAL_TRANSFER as 1. The two directions differ on unknown input: an unknown method becomes
 * -1, and any index other than 1 converts back to DIRECT_THERMAL.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class PrintMethodIndexConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or is not a PrintMethod.
            PrintMethod valuePrintMethod = (PrintMethod)value;
            switch(valuePrintMethod)
            {
                case PrintMethod.DIRECT_THERMAL:
                    return 0;
                case PrintMethod.THERMAL_TRANSFER:
                    return 1;
                default:
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int index = (int)value;
            switch(index)
            {
                case 1:
                    return PrintMethod.THERMAL_TRANSFER;
                case 0:
                default:
                    return PrintMethod.DIRECT_THERMAL;
            }
        }
    }
}
