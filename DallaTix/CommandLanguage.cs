/*
 * Printer command languages by numeric code; codes 4 and 9 are unassigned, so the values are not
 * contiguous.
 */
namespace DallaTix
{
    public enum CommandLanguage
    {
        FINGERPRINT          = 1,
        DIRECTPROTOCOL       = 2,
        IPL                  = 3,
        ESIM                 = 5,
        ZSIM                 = 6,
        DSIM                 = 7,
        DEVMODE              = 8,
        AUTO_SENSE           = 10
    }
}
