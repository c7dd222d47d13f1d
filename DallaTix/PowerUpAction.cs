/*
 * Power-up actions coded 1 to 4, with 1 meaning no action.
 */
namespace DallaTix
{
    public enum PowerUpAction
    {
        NO_ACTION               = 1,
        FORMFEED                = 2,
        TESTFEED                = 3,
        LENGTH_CALIBRATION      = 4
    }
}
