using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    /// <summary>
    /// Used to map between combox index and code page id.
    /// </summary>
    class CodePageIndexConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Convert code page id to combox index.
        /// </summary>
        /// <param name="value">Code page id</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Combox index</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The code page enum value itself is used as the combo box index, so the enum must be
            // numbered 0..n in the order of the combo items.
            return (int)(CodePage)value;
        }

        /// <summary>
        /// Convert combox index to code page id.
        /// </summary>
        /// <param name="value">Combox index</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Code page id</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Casting any int succeeds, even one with no matching CodePage member.
            return (CodePage)(int)value;
        }

        #endregion
    }
}
