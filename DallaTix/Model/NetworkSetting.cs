/*
 * Holds the address and port of a network printer and raises IPAddressChanged each time the
 * address is assigned. The port-name constructor looks up the Standard TCP/IP port monitor in the
 * registry. It uses the entry for that port, parses HostName as an IP literal or else resolves it
 * through DNS, and reads PortNumber. When no entry matches, IPAddress stays null and Port stays 0,
 * not 9100.
 */
using System;
using System.Net;
using Microsoft.Win32;

namespace DallaTix.Model
{
    class NetworkSetting : INetworkSetting
    {
        private IPAddress _ipAddress;
        public IPAddress IPAddress
        {
            get { return _ipAddress; }
            // The event fires on every assignment, even when the value is the same.
            set
            {
                _ipAddress = value; 
                OnIPAddressChanged();
            }
        }

        public int Port
        {
            get;
            set;
        }

        public event EventHandler IPAddressChanged;

        public NetworkSetting()
        {
            IPAddress = null;
            // 9100 is used when no port is known.
            Port = 9100;
        }

        public NetworkSetting(string portName)
        {
            RegistryKey monitorsKey =
                Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports");

            foreach (var keyName in monitorsKey.GetSubKeyNames())
            {
                if (keyName == portName)
                {
                    RegistryKey portKey = monitorsKey.OpenSubKey(keyName);
                    try
                    {
                        string hostName = portKey.GetValue("HostName") as string;

                        try
                        {
                            // IPAddress.Parse throws FormatException for a host name such as
                            // "printer01", which sends control to DNS resolution.
                            IPAddress = IPAddress.Parse(hostName);
                        }
                        catch (FormatException)
                        {
                            // Only the first resolved address is kept.
                            IPAddress = Dns.GetHostEntry(hostName).AddressList[0];
                        }

                        // PortNumber is cast straight to int, as a registry DWORD comes back boxed
                        // as int.
                        Port = (int)portKey.GetValue("PortNumber");
                    }
                    finally
                    {
                        if (portKey != null) portKey.Dispose();
                    }

                    // Stops at the first matching subkey, since port names are unique keys.
                    break;
                }
            }
        }

        private void OnIPAddressChanged()
        {
            if (IPAddressChanged != null)
                IPAddressChanged.Invoke(this, new EventArgs());
        }
    }
}
