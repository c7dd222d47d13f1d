/*
 * WPF converter that lets a tab control's selected index bind to a SelectPrinterOperationType,
 * mapping SelectPrinter to tab 0 and SelectPort to tab 1.
 */
using System;
using System.Windows.Data;
using DallaTix.Controller;
using System.Globalization;

namespace DallaTix.Converter
{
    class SelectPrinterOperationTypeTabIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or is not this enum.
            SelectPrinterOperationType operationType = (SelectPrinterOperationType)value;

            switch (operationType)
            {
                case SelectPrinterOperationType.SelectPrinter:
                    return 0;  // In order to select Printer Tab
                case SelectPrinterOperationType.SelectPort:
                    return 1;  // In order to select Port Tab
                default:
                    return -1; // In order to do nothing
            }
        }

        /// <summary>
        /// Any index other than 1, including -1 for no selection, maps back to SelectPrinter, so an
        /// unknown type that became -1 comes back as SelectPrinter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;

            switch (index)
            {
                case 1:
                    return SelectPrinterOperationType.SelectPort;
                default:
                    return SelectPrinterOperationType.SelectPrinter;
            }
        }
    }
}
