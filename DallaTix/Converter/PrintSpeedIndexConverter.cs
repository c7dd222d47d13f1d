/*
 * Converts between a PrintSpeed value and the position of a list item, and back. Index 2 stands
 * for 100 mm/s, and any unmatched value or index falls back to it in both directions.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DallaTix.Converter
{
    class PrintSpeedIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the bound value is not a boxed PrintSpeed.
            PrintSpeed speed = (PrintSpeed) value;
            switch (speed)
            {
                case PrintSpeed._50mmPerSec:
                    return 0;
                case PrintSpeed._75mmPerSec:
                    return 1;
                case PrintSpeed._125mmPerSec:
                    return 3;
                case PrintSpeed._150mmPerSec:
                    return 4;
                // _100mmPerSec and any other PrintSpeed value land here and map to index 2. That
                // is why index 2 has no case of its own above.
                default:
                    return 2;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            switch (index)
            {
                case 0:
                    return PrintSpeed._50mmPerSec;
                case 1:
                    return PrintSpeed._75mmPerSec;
                case 3:
                    return PrintSpeed._125mmPerSec;
                case 4:
                    return PrintSpeed._150mmPerSec;
                // Index 2 and any other index, such as -1 or 5, map back to 100 mm/s.
                default:
                    return PrintSpeed._100mmPerSec;
            }
        }
    }
}
