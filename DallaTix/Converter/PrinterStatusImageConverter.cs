/*
 * Turns a printer status string into the pack URI of a status icon for WPF binding. Each
 * recognised status has an English and a Chinese constant, and both map to the same image; any
 * other string gets the caution icon.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class PrinterStatusImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value throws InvalidCastException; null passes through and reaches the
            // default case.
            string status = (string)value;
            switch (status)
            {
                // English and Chinese constants fall through to one shared return, so the icon
                // does not depend on the printer's language.
                case StringConstants.PrinterStatus.READY_ENG:
                case StringConstants.PrinterStatus.READY_CHN:
                    return new Uri("pack://application:,,,/Images/checkmark.png", UriKind.Absolute);
                case StringConstants.PrinterStatus.PRINTHEAD_LIFT_ENG:
                case StringConstants.PrinterStatus.PRINTHEAD_LIFT_CHN:
                    return new Uri("pack://application:,,,/Images/printhead_lifted.png", UriKind.Absolute);
                case StringConstants.PrinterStatus.MEDIA_OUT_ENG:
                case StringConstants.PrinterStatus.MEDIA_OUT_CHN:
                    return new Uri("pack://application:,,,/Images/media_out.png", UriKind.Absolute);
                case StringConstants.PrinterStatus.NEXT_LABEL_NOT_FOUND_ENG:
                case StringConstants.PrinterStatus.NEXT_LABEL_NOT_FOUND_CHN:
                    return new Uri("pack://application:,,,/Images/next_label_not_found.png", UriKind.Absolute);
                case StringConstants.PrinterStatus.PRINTHEAD_TOO_HOT_ENG:
                case StringConstants.PrinterStatus.PRINTHEAD_TOO_HOT_CHN:
                    return new Uri("pack://application:,,,/Images/printhead_hot.png", UriKind.Absolute);
                
                // Unknown text and null both end here.
                default:
                    return new Uri("pack://application:,,,/Images/caution.png", UriKind.Absolute); 
            }
        }

        /// <summary>
        /// Returning null means a two-way binding cannot write an image back to a status.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
