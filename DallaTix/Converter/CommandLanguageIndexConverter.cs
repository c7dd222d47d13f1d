/*
 * Maps CommandLanguage values to list indexes ESIM 0, ZSIM 1 and AUTO_SENSE 2, and back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class CommandLanguageIndexConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            CommandLanguage commandLanguage = (CommandLanguage)value;

            switch (commandLanguage)
            {
                case CommandLanguage.ESIM:
                    return 0;
                case CommandLanguage.ZSIM:
                    return 1;
                case CommandLanguage.AUTO_SENSE:
                    return 2;
                default:
                    // Other values give -1, an index outside the list.
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int selectIndex = (int)value;

            // Every index outside 0 to 2, including -1, falls back to AUTO_SENSE, so an unmapped
            // language round-trips to AUTO_SENSE.
            switch (selectIndex)
            {
                case 0:
                    return CommandLanguage.ESIM;
                case 1:
                    return CommandLanguage.ZSIM;
                case 2:
                    return CommandLanguage.AUTO_SENSE;
                default:
                    return CommandLanguage.AUTO_SENSE;
            }
        }
    }
}
