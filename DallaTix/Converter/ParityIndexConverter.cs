/*
 * WPF value converter between the serial-port Parity enum and an integer index: None is 0, Odd is
 * 1 and Even is 2.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.IO.Ports;

namespace DallaTix.Converter
{
    internal class ParityIndexConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Parity parity = (Parity)value;
            switch (parity)
            {
                case Parity.Odd:
                    return 1;

                case Parity.Even:
                    return 2;

                // Mark, Space and None all fall here and become 0, so Mark and Space come back as
                // None.
                default:
                    return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int parity = (int)value;
            switch (parity)
            {
                case 1:
                    return Parity.Odd;

                case 2:
                    return Parity.Even;

                // Any index other than 1 or 2, including negatives, maps to Parity.None.
                default:
                    return Parity.None;
            }
        }

        #endregion
    }
}
