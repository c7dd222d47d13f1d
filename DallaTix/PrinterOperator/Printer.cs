/*
 * Represents a locally installed Windows printer. The constructor finds the WMI Win32_Printer
 * entry whose DeviceID equals the name, stores its port and derives SymbolicLink from the port
 * type. USB ports go through a SetupAPI search of USBPRINT devices. COM ports drop the last
 * character of the port name, and network ports use the port name as it stands. For COM printers,
 * Connect repoints the Windows queue to "FILE:" through the stored WMI object and Disconnect puts
 * the saved port back, so Disconnect must follow every Connect.
 */
using System;
using DallaTix.Miscellaneous;
using System.Management;
using log4net;

namespace DallaTix.PrinterOperator
{
    class Printer : Device
    {
        /// <summary>
        /// The WMI printer object kept by Initialize. SwitchPortToFile and RestorePort write the
        /// port through it.
        /// </summary>
        private ManagementObject _object;
        private ILog _log = LogManager.GetLogger(typeof(Printer));

        public Printer(string name, string port)
            : base(name, port)
        {
            _log.Info(string.Format("Instantiate printer {0}",
                name));
            // Initialize throws when the printer is missing or its port type is unsupported, so
            // the constructor fails as well.
            Initialize();
        }

        public override ConnectionType PortType
        {
            // The type is derived from Port on each read, so it follows whatever Initialize
            // stored.
            get { return PrinterPortHelper.GetPortType(Port); }
        }

        public override string ToString()
        {
            string portStr = Port;

            if (IsCOMPort())
            {
                // Drops the last character, so a port named "COM1:" shows as "COM1".
                portStr = portStr.Substring(0, portStr.Length - 1);
            }
            else if (IsUSBPort())
            {
                // Every USB port shows as plain "USB", whatever its real name.
                portStr = "USB";
            }

            return string.Format("{0} - {1}", Name, portStr);
        }

        public override void Connect()
        {
            if (NeedSwitchPortToFile())
            {
                SwitchPortToFile();
            }
        }

        public override void Disconnect()
        {
            if (NeedSwitchPortToFile())
            {
                RestorePort();
            }
        }

        private void Initialize()
        {
            ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Printer");

            foreach (ManagementObject printer in searcher.Get())
            {
                string deviceId = printer["DeviceID"].ToString();
                string portName = printer["PortName"].ToString();
                // WorkOffLine may be null.
                // refer to http://support.microsoft.com/kb/969760
                string offLine = Convert.ToString(printer["WorkOffLine"]);

                // Only the entry whose DeviceID equals the printer name is used. The loop stops at
                // the first match.
                if (Name == deviceId)
                {
                    _object = printer;
                    Port = portName;
                    _log.Info(string.Format("Printer {0} are using port name {1}", Name, Port));

                    if (IsUSBPort())
                    {
                        SymbolicLink = GetUsbPortSymbolicLink(portName);
                    }
                    else if (IsCOMPort())
                    {
                        // Same trim as in ToString: "COM1:" gives "COM1".
                        SymbolicLink = Port.Substring(0, Port.Length - 1);
                    }
                    else if (IsNetworkPort())
                    {
                        SymbolicLink = Port;
                    }
                    else
                    {
                        throw new Exception(string.Format("Printer {0} is using unsupported " +
                                                                    "printer port {1}", deviceId, portName));
                    }
                    break;
                }
            }

            // Also reached when no printer matched, or when the USB lookup returned null.
            if (string.IsNullOrEmpty(SymbolicLink))
            {
                throw new Exception(string.Format("Can't find printer {0}", Name));
            }

            _log.Info(string.Format("Printer {0} has symbolic link {1}", Name, SymbolicLink));
        }

        private string GetUsbPortSymbolicLink(string portName)
        {
            string result = null;
            // Lists the present USBPRINT devices of every setup class.
            IntPtr pDeviceInfoSet = Win32File.SetupDiGetClassDevs(IntPtr.Zero,
                "USBPRINT", IntPtr.Zero,
                Win32File.DIGCF_ALLCLASSES | Win32File.DIGCF_PRESENT);

            if (pDeviceInfoSet == Win32File.INVALID_HANDLE_VALUE)
            {
                throw new Exception("Failed to get device information");
            }

            try
            {
                // Devices are visited by index until SetupDiEnumDeviceInfo reports that none are
                // left.
                int deviceInfoIndex = 0;
                do
                {
                    Win32File.SP_DEVINFO_DATA deviceInfoData = new Win32File.SP_DEVINFO_DATA();
                    // SetupAPI needs cbSize set to the structure's size before the call.
                    deviceInfoData.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(
                        typeof(Win32File.SP_DEVINFO_DATA));

                    bool enumDeviceInfo = Win32File.SetupDiEnumDeviceInfo(pDeviceInfoSet,
                        deviceInfoIndex, ref deviceInfoData);

                    if (!enumDeviceInfo)
                    {
                        break;
                    }

                    // Each device's PortName value is compared with the printer's port name.
                    string portNameInReg = GetDeviceRegValue(pDeviceInfoSet, deviceInfoData, "PortName");

                    if (portName == portNameInReg)
                    {
                        // The parent instance id of the matching device is what
                        // GetUsbDevSymbolicLink resolves into the link.
                        string parentInstanceId = GetParentDeviceInstanceId(
                            (IntPtr)deviceInfoData.DevInst);
                        result = GetUsbDevSymbolicLink(parentInstanceId);
                        break;
                    }

                    deviceInfoIndex++;

                } while (true);
            }
            finally
            {
                // The device information list is freed even when a lookup throws.
                Win32File.SetupDiDestroyDeviceInfoList(pDeviceInfoSet);
            }

            // Null when no device matched. Initialize then throws "Can't find printer".
            return result;
        }

        private bool NeedSwitchPortToFile()
        {
            // Only COM printers get the FILE: port switch.
            return PortType == ConnectionType.COM;
        }
        private void SwitchPortToFile()
        {
            // Put commits the changed PortName to WMI. Without it the change has no effect.
            _object.SetPropertyValue("PortName", "FILE:");
            _object.Put();
        }

        private void RestorePort()
        {
            // Restores the real port name that Initialize saved in Port.
            _object.SetPropertyValue("PortName", Port);
            _object.Put();
        }
    }
}
