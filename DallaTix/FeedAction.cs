/*
 * Feed actions coded 0 to 2: none, feed or calibrate.
 */
namespace DallaTix
{
    public enum FeedAction
    {
        NO_ACTION           = 0,
        FEED                = 1,
        CALIBRATE           = 2
    }
}
