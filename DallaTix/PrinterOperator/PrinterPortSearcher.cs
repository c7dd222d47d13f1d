/*
 * Builds the fixed list of connection choices offered for a printer: one USB, one network and one
 * serial entry, each named and addressed by a resource string. Only the network entry receives the
 * network settings, and only the serial entry receives the serial port settings. AddComPorts reads
 * serial port names from the registry's SERIALCOMM device map and adds one entry per port.
 */
using DallaTix.Model;
using DallaTix.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;

namespace DallaTix.PrinterOperator
{
    class PrinterPortSearcher
    {
        public static List<IDevice> GetPrinterPorts(IComPortSetting comPortSetting, INetworkSetting networkSetting)
        {
            return new List<IDevice>
                       {
                           new PrinterPort(Resources.USB, Resources.USB),
                           new PrinterPort(Resources.NETWORK, Resources.NETWORK, null, networkSetting),
                           new PrinterPort(Resources.COM, Resources.COM, comPortSetting, null)
                       };
        }

        /// <summary>
        /// The private constructor keeps the class static-only.
        /// </summary>
        private PrinterPortSearcher()
        {
        }

        /// <summary>
        /// If the SERIALCOMM key is missing, nothing is added and the collection is left unchanged.
        /// </summary>
        private static void AddComPorts(ICollection<IDevice> printerPorts, IComPortSetting comPortSetting)
        {
            using (var regKey = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            {
                if (regKey == null)
                {
                    return;
                }

                foreach (var name in regKey.GetValueNames())
                {
                    // Only string values whose names start with \Device\ count. Each value becomes
                    // both the entry name and, with a colon appended, its address; for example
                    // "COM3" and "COM3:".
                    if (name.StartsWith(@"\Device\") && regKey.GetValueKind(name) == RegistryValueKind.String)
                    {
                        var comPort = regKey.GetValue(name) as string;
                        printerPorts.Add(
                            new PrinterPort(
                            comPort,
                            comPort + ":",
                            comPortSetting,
                            null));
                    }
                }
            }
        }
    }
}
