/*
 * Measurement units numbered implicitly: Dot 0, mm 1, Inch 2.
 */
namespace DallaTix
{
    enum UnitType
    {
        Dot = 0,
        mm,
        Inch
    }
}
