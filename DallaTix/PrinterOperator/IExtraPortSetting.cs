using DallaTix.Model;

namespace DallaTix.PrinterOperator
{
    /// <summary>
    ///
    ///	Настройки порта, использующиего СOM(или USB, виртуальный порт)
    /// </summary>

    internal interface IExtraPortSetting
    {
        /// <summary>
        /// Settings for a serial or virtual COM port.
        /// </summary>
        IComPortSetting ComPortSetting
        {
            get;
            set;
        }

        /// <summary>
        /// Settings for a network port.
        /// </summary>
        INetworkSetting NetworkSetting
        {
            get;
            set;
        }
    }
}
