/*
 * Maps PowerUpAction values to list indexes NO_ACTION 0, FORMFEED 1 and LENGTH_CALIBRATION 2, and
 * back.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class PowerUpActionIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PowerUpAction powerUpAction = (PowerUpAction)value;

            switch (powerUpAction)
            {
                case PowerUpAction.NO_ACTION:
                    return 0;
                case PowerUpAction.FORMFEED:
                    return 1;
                case PowerUpAction.LENGTH_CALIBRATION:
                    return 2;
                // TESTFEED and any other value give -1.
                default:
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int selectIndex = (int)value;

            // Every index from 2 up, and also -1, becomes LENGTH_CALIBRATION; so TESTFEED converts
            // to -1 and comes back as LENGTH_CALIBRATION.
            switch (selectIndex)
            {
                case 0:
                    return PowerUpAction.NO_ACTION;
                case 1:
                    return PowerUpAction.FORMFEED;
                default:
                    return PowerUpAction.LENGTH_CALIBRATION; 
            }
        }
    }
}
