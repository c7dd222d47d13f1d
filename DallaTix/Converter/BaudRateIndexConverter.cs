/*
 * Maps a BaudRate value to a zero-based list position for WPF binding and maps the position back,
 * so a selector's index can drive the baud rate setting.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class BaudRateIndexConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a BaudRate or the cast throws. Any enum value not listed returns -1,
        /// the index that means nothing is selected.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((BaudRate)value)
            {
                case BaudRate.BAUDRATE_9600:
                    return 0;
                case BaudRate.BAUDRATE_19200:
                    return 1;
                case BaudRate.BAUDRATE_38400:
                    return 2;
                case BaudRate.BAUDRATE_57600:
                    return 3;
                case BaudRate.BAUDRATE_115200:
                    return 4;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Any index outside 0–3 falls through to 115200 instead of failing. For example 4 →
        /// 115200, and also -1 (from Convert) or 7 → 115200, so a round trip of an unknown rate
        /// comes back as 115200.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((int)value)
            {
                case 0:
                    return BaudRate.BAUDRATE_9600;
                case 1:
                    return BaudRate.BAUDRATE_19200;
                case 2:
                    return BaudRate.BAUDRATE_38400;
                case 3:
                    return BaudRate.BAUDRATE_57600;
                default:
                    return BaudRate.BAUDRATE_115200;
            }
        }
    }
}
