/*
 * Lets a group of checkable controls bind to one unit type, where each control's parameter holds
 * the number of the unit it stands for.
 */
using System;
using System.Windows.Data;

namespace  DallaTix.Converter
{
    class UnitTypeBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is true when the bound integer equals the parameter parsed as int. For
            // example, value 2 with parameter "2" checks that control.
            return ((int)value) == int.Parse(parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isChecked = (bool)value;
            // An unchecked control yields null. Only the checked control returns its parsed
            // parameter as a UnitType.
            if (!isChecked) return null;
            return (UnitType)Int32.Parse(parameter.ToString());
        }
    }
}
