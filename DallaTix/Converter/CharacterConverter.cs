/*
 * Turns a character code into display text for one-way binding; ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DallaTix.Converter
{

    class CharacterConverter : IValueConverter
    {
        /// <summary>
        /// Indexed by code: entries 0 to 0x20 name the control characters and the space, so 0x0D
        /// shows "&lt;CR&gt;" and 0x20 shows "&lt;Space&gt;".
        /// </summary>
        private string[] ASCII_TAB = { "NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL", "BS",
										 "HT", "LF", "VT", "FF", "CR", "SO", "SI", "DLE", "DC1",
										 "DC2", "DC3", "DC4", "NAK", "SYN", "ETB", "CAN", "EM",
										 "SUB", "ESC", "FS", "GS", "RS", "US", "Space" };
        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            byte characterCode = (byte)(int)value;

            if (characterCode <= 0x20)
            {
                return string.Format("<{0}>", ASCII_TAB[characterCode]);
            }
            else if (characterCode >= 0x7F)
            {
                // Codes 0x7F and above show as uppercase hex without padding, e.g. 200 gives
                // "0xC8".
                return string.Format("0x{0:X}", characterCode);
            }
            else
            {
                // Printable codes show as the character itself, e.g. 0x41 gives "A".
                return string.Format("{0}", (char)characterCode);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
