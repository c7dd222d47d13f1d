/*
 * Maps true to index 0 and false to index 1; going back, only index 0 gives true, so -1 or 2 give
 * false.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class BooleanIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)value ? 0 : 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value == 0;
        }
    }
}
