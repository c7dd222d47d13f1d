/*
 * WPF value converter mapping an integer to that integer minus 7, and back by adding 7, so the two
 * directions invert each other.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DallaTix.Converter
{
    internal class DataBitIndexConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: 8 converts to 1, and 1 converts back to 8.
            return (int)value - 7;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value + 7;
        }

        #endregion
    }
}
