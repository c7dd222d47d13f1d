/*
 * Maps SimulatorRes values to list indexes 0 to 4 and back. Default_Simulator_Resolution is at 0,
 * followed by the four conversion entries in case order.
 */
using System;
using System.Windows.Data;

namespace DallaTix.Converter
{
    class SimulatorResolutionIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SimulatorRes simulatorRes = (SimulatorRes) value;
            
            switch (simulatorRes)
            {
                case SimulatorRes.Default_Simulator_Resolution:
                    return 0;
                case SimulatorRes.One_Hundred_DPI_AndHalf_To_Three_Hundred_DPI:
                    return 1;
                case SimulatorRes.One_Hundred_DPI_AndHalf_To_Six_Hundred_DPI:
                    return 2;
                case SimulatorRes.Two_Hundred_DPI_To_Six_Hundred_DPI:
                    return 3;
                case SimulatorRes.Three_Hundred_DPI_To_Six_Hundred_DPI:
                    return 4;
                // Other values give -1, an index outside the list.
                default:
                    return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int selectIndex = (int) value;

            // Indexes outside 1 to 4, including 0 and -1, give Default_Simulator_Resolution; e.g.
            // 3 gives Two_Hundred_DPI_To_Six_Hundred_DPI and 5 gives the default.
            switch (selectIndex)
            {
                case 1:
                    return SimulatorRes.One_Hundred_DPI_AndHalf_To_Three_Hundred_DPI;
                case 2:
                    return SimulatorRes.One_Hundred_DPI_AndHalf_To_Six_Hundred_DPI;
                case 3:
                    return SimulatorRes.Two_Hundred_DPI_To_Six_Hundred_DPI;
                case 4:
                    return SimulatorRes.Three_Hundred_DPI_To_Six_Hundred_DPI;
                default:
                    return SimulatorRes.Default_Simulator_Resolution;
            }
        }
    }
}
