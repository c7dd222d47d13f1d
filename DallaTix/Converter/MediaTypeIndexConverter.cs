/*
 * Maps MediaType values to list indexes MEDIA_WITH_GAPS 0, BLACK_MARK 1, CONTINUOUS_FIX_LEN 2 and
 * CONTINUOUS_VAR_LEN 3, and back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class MediaTypeIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            MediaType mediaType = (MediaType)value;

            switch (mediaType)
            {
                case MediaType.MEDIA_WITH_GAPS:
                    return 0;
                case MediaType.BLACK_MARK:
                    return 1;
                case MediaType.CONTINUOUS_FIX_LEN:
                    return 2;
                case MediaType.CONTINUOUS_VAR_LEN:
                    return 3;
                // Other values give -1.
                default:
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int selectIndex = (int)value;

            // Indexes outside 1 to 3, including 0 and -1, fall back to MEDIA_WITH_GAPS, so an
            // unmapped type comes back as MEDIA_WITH_GAPS.
            switch (selectIndex)
            {
                case 1:
                    return MediaType.BLACK_MARK;
                case 2:
                    return MediaType.CONTINUOUS_FIX_LEN;
                case 3:
                    return MediaType.CONTINUOUS_VAR_LEN;
                default:
                    return MediaType.MEDIA_WITH_GAPS;                    
            }
        }
    }
}
