using System;
using System.Net;

namespace DallaTix.Model
{
    /// <summary>
    /// Интерфейс, шлюз между моделью и адаптером сетевого порта
    /// </summary>
    internal interface INetworkSetting
    {
        /// <summary>
        /// IP-адрес принтера
        /// </summary>
        IPAddress IPAddress { get; set; }

        /// <summary>
        /// Port number used together with IPAddress to reach the printer.
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Raised when IPAddress is replaced.
        /// </summary>
        event EventHandler IPAddressChanged;
    }

}
