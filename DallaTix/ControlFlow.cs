/*
 * Serial flow-control modes; the value 3 for Both equals Software plus Hardware.
 */
namespace DallaTix
{
    public enum ControlFlow
    {
        None = 0,
        Software = 1,
        Hardware = 2,
        Both = 3
    }
}
