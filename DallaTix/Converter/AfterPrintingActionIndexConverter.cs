/*
 * Maps PrintMode values to list indexes 0 to 3 and back, in the order MODE_TEAR_OFF,
 * MODE_PEEL_OFF, MODE_REWIND, MODE_CUTTER.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class AfterPrintingActionIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PrintMode printMode = (PrintMode)value;

            switch (printMode)
            {
                case PrintMode.MODE_TEAR_OFF:
                    return 0;
                case PrintMode.MODE_PEEL_OFF:
                    return 1;
                case PrintMode.MODE_REWIND:
                    return 2;
                case PrintMode.MODE_CUTTER:
                    return 3;                    
                // Any other PrintMode gives -1, an index outside the list.
                default:
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int selectIndex = (int)value;

            // Any index other than 1 to 3, including 0 and -1, falls back to MODE_TEAR_OFF, so a
            // mode that Convert maps to -1 comes back as tear-off.
            switch (selectIndex)
            {
                case 1:
                    return PrintMode.MODE_PEEL_OFF;
                case 2:
                    return PrintMode.MODE_REWIND;
                case 3:
                    return PrintMode.MODE_CUTTER;
                default:
                    return PrintMode.MODE_TEAR_OFF;
            }
        }
    }
}
