namespace DallaTix.PrinterOperator
{
    /// <summary>
    /// UNSUPPORTED covers ports that are none of USB, COM or network.
    /// </summary>
    internal enum ConnectionType
    {
        USB,
        COM,
        NETWORK,
        UNSUPPORTED
    }

    /// <summary>
    ///	Интерфейс реализуется классом оборудования. Используется для работы в абстрактном контексте классов, не знающих
    /// деталей реализации
    /// </summary>
    internal interface IDevice
    {
        /// <summary>
        /// Название принтера
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Порт принтера имя
        /// </summary>
        string Port { get; }

        string SymbolicLink { get; }

        /// <summary>
        /// Marks whether this device accepts firmware upgrades.
        /// </summary>
        bool CanUpgradeFirmware { get; }

        ConnectionType PortType { get; }

        bool IsCOMPort();

        bool IsUSBPort();

        bool IsNetworkPort();

        /// <summary>
        /// Connect and Disconnect open and close the link to the device on its port.
        /// </summary>
        void Connect();

        void Disconnect();
    }
}
