/*
 * Converts between the BaudRate enum and its numeric rate in both directions.
 */
using System;

namespace DallaTix
{
    static class BaudRateExtension
    {
        /// <summary>
        /// The four listed members map to their own rates, e.g. BAUDRATE_38400 returns 38400.
        /// Everything else falls to the default, so BAUDRATE_115200 and any undefined value both
        /// yield 115200.
        /// </summary>
        public static int GetBaudRateValue(this BaudRate baudRate)
        {
            switch (baudRate)
            {
                case BaudRate.BAUDRATE_9600:
                    return 9600;
                case BaudRate.BAUDRATE_19200:
                    return 19200;
                case BaudRate.BAUDRATE_38400:
                    return 38400;
                case BaudRate.BAUDRATE_57600:
                    return 57600;
                default:
                    return 115200;
            }
        }

        /// <summary>
        /// Returns the enum value of the rate; rates other than 9600, 19200, 38400, 57600 and
        /// 115200 throw ArgumentException.
        /// </summary>
        public static BaudRate SetBaudRateValue(this BaudRate baudRate, int baudRateValue)
        {
            // The incoming baudRate is ignored and overwritten, so the result depends only on
            // baudRateValue; default(BaudRate).SetBaudRateValue(38400) returns BAUDRATE_38400.
            switch (baudRateValue)
            {
                case 9600:
                    baudRate = BaudRate.BAUDRATE_9600;
                    break;
                case 19200:
                    baudRate = BaudRate.BAUDRATE_19200;
                    break;
                case 38400:
                    baudRate = BaudRate.BAUDRATE_38400;
                    break;
                case 57600:
                    baudRate = BaudRate.BAUDRATE_57600;
                    break;
                case 115200:
                    baudRate = BaudRate.BAUDRATE_115200;                                        
                    break;
                default: 
                    throw new ArgumentException(string.Format("Invalid baud rate value {0}", baudRateValue));                
            }
            return baudRate;
        }
    }
}
