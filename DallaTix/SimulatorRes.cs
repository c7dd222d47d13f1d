/*
 * Simulator resolution choices coded 1, 3, 6, 8 and 12; the codes are not DPI values.
 */
namespace DallaTix
{
    public enum SimulatorRes
    {
        Default_Simulator_Resolution = 1,
        One_Hundred_DPI_AndHalf_To_Six_Hundred_DPI = 3,
        One_Hundred_DPI_AndHalf_To_Three_Hundred_DPI = 6,
        Two_Hundred_DPI_To_Six_Hundred_DPI = 8,
        Three_Hundred_DPI_To_Six_Hundred_DPI = 12
    }
}
