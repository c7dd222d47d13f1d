/*
 * Serial baud rates stored as codes 6 to 10, not as the rates themselves.
 */
namespace DallaTix
{
    enum BaudRate
    {
        BAUDRATE_9600 = 6,
        BAUDRATE_19200 = 7,
        BAUDRATE_38400 = 8,
        BAUDRATE_57600 = 9,
        BAUDRATE_115200 = 10

    }
}
