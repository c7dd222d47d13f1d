/*
 * Maps the two PowerUpAction values TESTFEED and LENGTH_CALIBRATION to list indexes 0 and 1, and
 * back.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class HoldButtonActionIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PowerUpAction holdButtonAction = (PowerUpAction)value;

            switch (holdButtonAction)
            {
                case PowerUpAction.TESTFEED:
                    return 0;                    
                case PowerUpAction.LENGTH_CALIBRATION:
                    return 1;
                // NO_ACTION and every other value give -1.
                default:
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int selectIndex = (int)value;

            // Any other index, including -1, becomes NO_ACTION, so NO_ACTION survives a round trip
            // through -1.
            switch (selectIndex)
            {
                case 0:
                    return PowerUpAction.TESTFEED;                    
                case 1:
                    return PowerUpAction.LENGTH_CALIBRATION;                   
                default:
                    return PowerUpAction.NO_ACTION;
            }
        }
    }
}
