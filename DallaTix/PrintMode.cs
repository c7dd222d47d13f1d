/*
 * Media handling modes coded 1 to 4.
 */
namespace DallaTix
{
    public enum PrintMode
    {
        MODE_TEAR_OFF       = 1,
        MODE_PEEL_OFF       = 2,
        MODE_REWIND         = 3,
        MODE_CUTTER         = 4
    }
}
