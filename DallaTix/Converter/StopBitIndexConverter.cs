/*
 * WPF converter between StopBits and a two-item list index: Two is index 1 and every other value
 * is index 0.
 */
using System;
using System.Windows.Data;
using System.IO.Ports;
using System.Globalization;

namespace DallaTix.Converter
{
    class StopBitIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // OnePointFive and None also give 0, so after a round trip they come back as One.
            StopBits bits = (StopBits)value;

            switch (bits)
            {
                case StopBits.Two:
                    return 1;
                default:
                    return 0; 
            }   
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;

            switch (index)
            {
                case 1:
                    return StopBits.Two;
                default:
                    return StopBits.One;
            }       
        }
    }
}
