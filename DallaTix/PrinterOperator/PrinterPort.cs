/*
 * Represents a printer connection and, for USB, locates the attached printer's device link at
 * Connect time. The port type follows from which optional setting was supplied. For USB, Connect
 * fills SymbolicLink by enumerating present USBPRINT devices through the Win32 SetupAPI. It takes
 * the first device whose hardware ID contains a fixed pattern.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using DallaTix.Model;
using log4net;

namespace DallaTix.PrinterOperator
{
    class PrinterPort :Device, IExtraPortSetting
    {

        private const string MATCHED_HARDWARE_ID_PATTERN = @"USBPRINT\Obvinex_DM800d-203-";

        private ILog _log = LogManager.GetLogger(typeof(PrinterPort));
        public IComPortSetting ComPortSetting { get; set; }

        public INetworkSetting NetworkSetting { get; set; }

        /// <summary>
        /// COM wins when both settings are set; with neither, the port is USB.
        /// </summary>
        public override ConnectionType PortType
        {
            get
            {
                if (ComPortSetting != null)
                {
                    return ConnectionType.COM;
                }

                if (NetworkSetting != null)
                {
                    return ConnectionType.NETWORK;
                }

                return ConnectionType.USB;
            }
        }

        public PrinterPort(string name, string port) : this(name, port, null, null)
        {

        }

        public PrinterPort(string name, string port, IComPortSetting comPortSetting, INetworkSetting networkSetting) : base(name, port)
        {
            _log.Info(string.Format("Instantiate PrinterPort {0}", name));
            ComPortSetting = comPortSetting;
            NetworkSetting = networkSetting;
        }

        public override string ToString()
        {

            return Name;
        }

        public override void Connect()
        {
            // A link already found is reused, so the device search runs only while a USB port has
            // none; a failed search leaves it null, and the search runs again on the next Connect.
            if (NeedSearchUsbPrinter())
            {
                SymbolicLink = GetUsbPortSymbolLinkName();
            }
            else if (PortType == ConnectionType.COM)
            {
                // COM ports clear the link; network ports keep whatever link they have.
                SymbolicLink = null;
            }    
        }

        public override void Disconnect()
        {
            base.Disconnect();
        }

        private bool NeedSearchUsbPrinter()
        {
            return PortType == ConnectionType.USB && SymbolicLink == null;
        }

        private string GetUsbPortSymbolLinkName()
        {
            string printerSymbolicLink = null;

            // Only devices plugged in now are listed.
            IntPtr hDevInfo = Win32File.SetupDiGetClassDevs(IntPtr.Zero, "USBPRINT", IntPtr.Zero,
                Win32File.DIGCF_ALLCLASSES | Win32File.DIGCF_PRESENT);

            // An invalid handle throws before the try, so there is no list to destroy.
            if (hDevInfo == Win32File.INVALID_HANDLE_VALUE)
            {
                throw new Exception("Failed to get device information");
            }

            try
            {
                int deviceInfoIndex = 0;
                // Walks indexes from 0 until SetupDiEnumDeviceInfo fails, which marks the end of
                // the list.
                while (true)
                {
                    bool isSuccessful;
                    var deviceInfoData = new Win32File.SP_DEVINFO_DATA();
                    // cbSize must equal the structure size before each call, or the SetupAPI
                    // rejects the structure.
                    deviceInfoData.cbSize = Marshal.SizeOf(typeof (Win32File.SP_DEVINFO_DATA));


                    isSuccessful = Win32File.SetupDiEnumDeviceInfo(hDevInfo, deviceInfoIndex, ref deviceInfoData);

                    if (!isSuccessful)
                    {
                        break;
                    }

                    // Room for 0x200 characters of hardware ID text.
                    var registryProperty = new StringBuilder(0x200);

                    uint requiredSize;
                    uint propertyRegDataType;

                    isSuccessful = Win32File.SetupDiGetDeviceRegistryProperty(
                        hDevInfo,
                        ref deviceInfoData,
                        Win32File.SPDRP_HARDWAREID,
                        out propertyRegDataType,
                        registryProperty,
                        (uint) registryProperty.Capacity,
                        out requiredSize);
                    string matchingSubstring = registryProperty.ToString();
                    // The first device whose hardware ID contains the pattern wins; its DevInst is
                    // used to look up the link, and the loop stops.
                    if (matchingSubstring.IndexOf(MATCHED_HARDWARE_ID_PATTERN) != -1)
                    {
                        string parentInstanceId = GetParentDeviceInstanceId((IntPtr)deviceInfoData.DevInst);
                        printerSymbolicLink = GetUsbDevSymbolicLink(parentInstanceId);
                        break;
                    }

                    deviceInfoIndex++;
                }

            }
            finally
            {
                // The device information list is released on every path, including exceptions from
                // the lookup.
                Win32File.SetupDiDestroyDeviceInfoList(hDevInfo);
            }

            // Null when no present device matched.
            return printerSymbolicLink;
        }
    }
}
