/*
 * Print methods: direct thermal is 1 and thermal transfer is 2.
 */
namespace DallaTix
{
    public enum PrintMethod
    {
        DIRECT_THERMAL          = 1,
        THERMAL_TRANSFER        = 2
    }
}
