/*
 * Maps MediaCalibration values to list indexes, MEDIA_CALIBRATION_SLOW 0 and
 * MEDIA_CALIBRATION_FAST 1, and back.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class MediaCalibrationIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            MediaCalibration mediaCalibration = (MediaCalibration)value;

            switch (mediaCalibration)
            {
                case MediaCalibration.MEDIA_CALIBRATION_SLOW:
                    return 0;
                case MediaCalibration.MEDIA_CALIBRATION_FAST:
                    return 1;
                default:
                    // Other values give -1.
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int selectIndex = (int)value;

            // Only index 1 selects FAST; 0, -1 and any other index give SLOW, so an unmapped
            // calibration round-trips to SLOW.
            if (selectIndex == 1)
            {
                return MediaCalibration.MEDIA_CALIBRATION_FAST;
            }

            return MediaCalibration.MEDIA_CALIBRATION_SLOW;
        }
    }
}
