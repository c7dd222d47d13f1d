/*
 * Abstract base for printer devices that holds a name and port and answers port-kind questions
 * from the subclass's PortType. Connect and Disconnect do nothing here, so subclasses supply real
 * connection work. The protected helpers wrap Windows Configuration Manager, SetupAPI and registry
 * calls: one finds a device node's parent instance ID, one maps a USB device instance ID to its
 * interface device path, and one reads a named value from a device's registry key. Each helper
 * releases the native handle it opened before returning.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DallaTix.PrinterOperator
{
    internal abstract class Device : IDevice
    {
        public string Name { get; private set; }
        public string Port { get; protected set; }
        public string SymbolicLink { get; protected set; }

        public abstract ConnectionType PortType { get; }

        /// <summary>
        /// Firmware upgrade is offered only when PortType is USB, unless a subclass overrides this.
        /// </summary>
        public virtual bool CanUpgradeFirmware
        {
            get { return IsUSBPort(); }
        }

        protected Device(string name, string port)
        {
            Name = name;
            Port = port;
        }

        #region IDevice Members

        public virtual bool IsUSBPort()
        {
            return PortType == ConnectionType.USB;
        }

        public virtual bool IsCOMPort()
        {
            return PortType == ConnectionType.COM;
        }

        public virtual bool IsNetworkPort()
        {
            return PortType == ConnectionType.NETWORK;
        }

        /// <summary>
        /// Empty defaults; callers can invoke them on any device without effect unless a subclass
        /// overrides them.
        /// </summary>
        public virtual void Connect()
        {
        }

        public virtual void Disconnect()
        {
        }

        #endregion

        /// <summary>
        /// Asks CM_Get_Parent for the parent node of devInst, then reads that parent's device ID
        /// into a 512-character buffer; a nonzero return code from either call throws with the code
        /// in hex.
        /// </summary>
        protected string GetParentDeviceInstanceId(IntPtr devInst)
        {
            int ret;
            IntPtr pDevInst;
            StringBuilder id = new StringBuilder(512);

            ret = Win32File.CM_Get_Parent(out pDevInst, devInst, 0);
            if (ret != 0)
            {
                throw new Exception(string.Format("Can't get device instance of USB printer's parent(0x{0:x})", ret));
            }
            ret = Win32File.CM_Get_Device_ID(pDevInst, id, id.Capacity, 0);
            if (ret != 0)
            {
                throw new Exception(string.Format("Can't device id(0x{0:x})", ret));
            }

            return id.ToString();
        }

        /// <summary>
        /// Walks the present USB device interfaces and returns the device path of the one whose
        /// instance ID equals usbDevInstId, or null when none matches or a lookup fails.
        /// </summary>
        protected string GetUsbDevSymbolicLink(string usbDevInstId)
        {
            Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("{a5dcbf10-6530-11d2-901f-00c04fb951ed}");
            string symbolicLink = null;

            // 0x12 is DIGCF_PRESENT | DIGCF_DEVICEINTERFACE.
            IntPtr hDevInfo = Win32File.SetupDiGetClassDevs(ref GUID_DEVINTERFACE_USB_DEVICE, IntPtr.Zero, IntPtr.Zero, 0x12);
            if (hDevInfo == Win32File.INVALID_HANDLE_VALUE)
            {
                throw new Exception("Failed to get device information");
            }

            try
            {
                // The position that matched in the device list is also used as the member index
                // for SetupDiEnumDeviceInterfaces.
                int index = 0;
                while (true)
                {
                    Win32File.SP_DEVINFO_DATA devInfoData = new Win32File.SP_DEVINFO_DATA();
                    StringBuilder id = new StringBuilder(512);

                    devInfoData.cbSize = Marshal.SizeOf(typeof(Win32File.SP_DEVINFO_DATA));

                    bool isEnumOk = Win32File.SetupDiEnumDeviceInfo(hDevInfo, index, ref devInfoData);
                    // A false return, which includes running past the last device, ends the search
                    // with symbolicLink still null.
                    if (!isEnumOk)
                    {
                        break;
                    }

                    uint returnedLength;
                    bool isGetIdOk = Win32File.SetupDiGetDeviceInstanceId(hDevInfo, ref devInfoData, id, id.Capacity, out returnedLength);
                    // Instance IDs are compared with case-sensitive string equality; a failed ID
                    // read just moves on to the next index.
                    if (isGetIdOk && id.ToString() == usbDevInstId)
                    {
                        Win32File.SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new Win32File.SP_DEVICE_INTERFACE_DATA();
                        deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);

                        // Failing to get the interface or its detail stops the search and returns
                        // null rather than trying later devices.
                        if (!Win32File.SetupDiEnumDeviceInterfaces(hDevInfo, IntPtr.Zero, ref GUID_DEVINTERFACE_USB_DEVICE, (uint)index, ref deviceInterfaceData))
                        {
                            break;
                        }

                        Win32File.SP_DEVINFO_DATA deviceInfoData = new Win32File.SP_DEVINFO_DATA();
                        deviceInfoData.cbSize = Marshal.SizeOf(deviceInfoData);

                        Win32File.SP_DEVICE_INTERFACE_DETAIL_DATA detailData = new Win32File.SP_DEVICE_INTERFACE_DETAIL_DATA();
                        // The detail struct's cbSize is the fixed header size (a 4-byte size field
                        // plus one character, padded to 8 bytes in a 64-bit process), not the
                        // whole buffer.
                        detailData.cbSize = IntPtr.Size == 8 ? 8 : 4 + Marshal.SystemDefaultCharSize;

                        uint requiredSize = 0;
                        uint size = 1024;
                        if (!Win32File.SetupDiGetDeviceInterfaceDetail(hDevInfo, ref deviceInterfaceData, ref detailData, size, ref requiredSize, ref deviceInfoData))
                        {
                            break;
                        }

                        symbolicLink = detailData.DevicePath;
                        break;
                    }

                    ++index;
                }
            }
            finally
            {
                // The device information set is destroyed on every exit path, including an
                // exception from inside the loop.
                Win32File.SetupDiDestroyDeviceInfoList(hDevInfo);
            }

            return symbolicLink;
        }

        /// <summary>
        /// Opens the device's registry key and reads keyName into a 512-character buffer. An
        /// invalid key handle throws, but a failed query is caught here, its stack trace written to
        /// the console, and the buffer's contents returned anyway.
        /// </summary>
        protected string GetDeviceRegValue(IntPtr pDevInfoSet, Win32File.SP_DEVINFO_DATA deviceInfoData, string keyName)
        {
            IntPtr regKey = Win32File.SetupDiOpenDevRegKey(pDevInfoSet, ref deviceInfoData, 1, 0, 1, 1);
            if (regKey == Win32File.INVALID_HANDLE_VALUE)
            {
                throw new Exception("Can't open device's registry key.");
            }

            StringBuilder value = new StringBuilder(512);
            try
            {
                uint type;
                uint size = (uint)value.Capacity;
                int status = Win32File.RegQueryValueEx(regKey, keyName, 0, out type, value, ref size);
                if (status != 0)
                {
                    throw new Exception("Can't query device's registry key value");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
            finally
            {
                // The key is closed whether or not the query succeeded.
                Win32File.RegCloseKey(regKey);
            }

            return value.ToString();
        }
    }
}
