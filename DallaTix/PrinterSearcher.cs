/*
 * Lists installed Windows printers through a WMI Win32_Printer query and keeps only those whose
 * driver name contains DM-800D, whose port has a supported type, and which are not set to work
 * offline. Each kept entry becomes a Printer, and the result is sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Management;
using DallaTix.Miscellaneous;
using DallaTix.PrinterOperator;

namespace DallaTix
{
    internal class PrinterSearcher
    {
        #region Public Methods (1)

        public static List<IDevice> GetAllPrinters()
        {
            List<IDevice> printers = new List<IDevice>();
            ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            foreach (ManagementObject mo in mos.Get())
            {
                string name = mo.Properties["Name"].Value.ToString();
                string port = mo.Properties["PortName"].Value.ToString();
                string driverName = mo.Properties["DriverName"].Value.ToString();
                string isWorkOffline = mo.Properties["WorkOffline"].Value.ToString();

                // WorkOffline is a boolean whose string form is "False" when the printer is
                // online.
                if (IsOurPrinter(driverName) && PrinterPortHelper.GetPortType(port) != ConnectionType.UNSUPPORTED && isWorkOffline == "False")
                {
                    try
                    {
                        Printer aPrinter = new Printer(name, port);
                        printers.Add(aPrinter);
                    }
                    catch (Exception)
                    {
                        // A printer whose constructor throws is left out of the list without any
                        // report.
                        ;
                    }
                }
            }
            printers.Sort(ComparePrinterByName);
            return printers;
        }

        #endregion Public Methods

        #region Private Methods (2)

        private PrinterSearcher()
        {
        }

        private static bool IsOurPrinter(string driverName)
        {
            return driverName.IndexOf("DM-800D") >= 0;
        }

        /// <summary>
        /// Null entries sort before non-null ones; names are ordered with string.CompareTo.
        /// </summary>
        private static int ComparePrinterByName(IDevice x, IDevice y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            return y == null ? 1 : x.Name.CompareTo(y.Name);
        }

        #endregion Private Methods
    }
}
