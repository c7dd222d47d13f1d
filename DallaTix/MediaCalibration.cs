/*
 * Media calibration speed, coded 1 for fast and 2 for slow.
 */
namespace DallaTix
{
    public enum MediaCalibration
    {
        MEDIA_CALIBRATION_FAST       = 1,
        MEDIA_CALIBRATION_SLOW       = 2
    }
}
