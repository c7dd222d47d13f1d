/*
 * Classifies a Windows printer port as USB, serial, network or unsupported by the monitor that
 * owns it. The static constructor enumerates the installed ports once through the spooler's
 * EnumPorts at level 2 and caches the PORT_INFO_2 array. GetPortType only scans that cache, so
 * ports added after the class is first used are not seen. An enumeration error thrown during that
 * first use surfaces as a TypeInitializationException.
 */
using DallaTix.PrinterOperator;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DallaTix.Miscellaneous
{
    internal static class PrinterPortHelper
    {
        private static PORT_INFO_2[] _portsInfo;

        static PrinterPortHelper()
        {
            _portsInfo = GetInstalledPorts();
        }

        #region DLLImport

        /// <summary>
        /// A null server name asks for the local machine's ports. SetLastError lets
        /// Marshal.GetLastWin32Error read the failure code after the call.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool EnumPorts(
            string pName,
            uint level,
            IntPtr lpbPorts,
            uint cbBuf,
            ref uint pcbNeeded,
            ref uint pcReturned);

        #endregion

        #region PublicMethod

        /// <summary>
        /// Only the first entry whose name matches exactly (case-sensitive) is judged, and its
        /// monitor name decides the type. Under the local monitor, a port needs a "COM" name prefix
        /// to count as serial, so for example LPT1 on that monitor is UNSUPPORTED.
        /// </summary>
        public static ConnectionType GetPortType(string portName)
        {
            foreach (var info in _portsInfo)
            {
                if (info.pPortName == portName)
                {
                    if (info.pMonitorName == "Dynamic Print Monitor")
                    {
                        return ConnectionType.USB;
                    }
                    else if (info.pMonitorName == "Local Monitor" && info.pPortName.StartsWith("COM"))
                    {
                        return ConnectionType.COM;
                    }
                    else if (info.pMonitorName == "TCPMON.DLL")
                    {
                        return ConnectionType.NETWORK;
                    }
                    else
                    {
                        return ConnectionType.UNSUPPORTED;
                    }
                }
            }

            // A name with no matching entry is also UNSUPPORTED.
            return ConnectionType.UNSUPPORTED;
        }
        #endregion

        /// <summary>
        /// Uses the two-call pattern. The first call with no buffer must fail with
        /// ERROR_INSUFFICIENT_BUFFER so that pcbNeeded reports the byte count. The second call
        /// fills a buffer of that size.
        /// </summary>
        private static PORT_INFO_2[] GetInstalledPorts()
        {
            uint pcbNeeded = 0;
            uint pcReturned = 0;

            if (EnumPorts(null, 2, IntPtr.Zero, 0, ref pcbNeeded, ref pcReturned))
            {
                throw new Exception("EnumPorts should fail!");
            }

            int lastError = Marshal.GetLastWin32Error();
            if (lastError != 122)	// ERROR_INSUFFICIENT_BUFFER
            {
                throw new Win32Exception(lastError);
            }

            // The buffer stays allocated until every entry has been marshalled, because the
            // structures are read directly out of it.
            IntPtr pPorts = Marshal.AllocHGlobal((int)pcbNeeded);

            if (EnumPorts(null, 2, pPorts, pcbNeeded, ref pcbNeeded, ref pcReturned))
            {
                IntPtr pPort = pPorts;

                PORT_INFO_2[] portsInfo = new PORT_INFO_2[pcReturned];

                for (int i = 0; i < pcReturned; i++)
                {
                    portsInfo[i] = (PORT_INFO_2)Marshal.PtrToStructure(pPort, typeof(PORT_INFO_2));
                    // Entries lie back to back, so the pointer advances by the marshalled size of
                    // one PORT_INFO_2 per step.
                    pPort = new IntPtr(pPort.ToInt64() + Marshal.SizeOf(typeof(PORT_INFO_2)));
                }

                Marshal.FreeHGlobal(pPorts);

                return portsInfo;
            }
            else
            {
                // The error code is read before the buffer is freed, then rethrown as a
                // Win32Exception.
                int error = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(pPorts);
                throw new Win32Exception(error);
            }
        }
    }
}
