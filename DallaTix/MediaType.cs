/*
 * Media kinds coded 1 to 4; ESimInfo's Q commands handle 2 and 3.
 */
namespace DallaTix
{
    public enum MediaType
    {
        BLACK_MARK              = 1,
        CONTINUOUS_FIX_LEN      = 2,
        CONTINUOUS_VAR_LEN      = 3,
        MEDIA_WITH_GAPS         = 4
    }
}
