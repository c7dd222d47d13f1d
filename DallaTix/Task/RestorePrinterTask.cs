/*
 * Resets a printer's network configuration, user files and other configuration to factory
 * defaults, then asks the user to reboot it. For a serial connection, both the accessor and the
 * stored port settings are then set to 115200 baud, 8 data bits, no parity, one stop bit and no
 * flow control. The printer is disconnected whether or not these steps succeed.
 */
using DallaTix.PrinterOperator;
using System;
using System.Windows;
using System.IO.Ports;

namespace DallaTix.Task
{
    class RestorePrinterTask:PrinterTask
    {
        public RestorePrinterTask(IDevice device):base(device)
        {
        }
        public override void Work()
        {
            string factoryDefaultOption = "<Option>NetworkConfiguration</Option>" +
                "<Option>UserFiles</Option>" +
                "<Option>OtherConfiguration</Option>";
            string factoryDefaultCommand = string.Format("<DevInfo Action=\"FactoryDefault\">{0}</DevInfo>\n", factoryDefaultOption);
            try
            {
                ConnectPrinter();
                SetLocalization(ENGLISH_LANGUAGE);
                this.PrinterAccessor.ExecuteCommand(factoryDefaultCommand, null, 5000);
                if (Device.IsCOMPort())
                {
                    // IsCOMPort is checked first, so the accessor is expected to be a
                    // ComPrinterAccessor here; for any other type, the as cast would give null.
                    var serialPrinterAccessor = (this.PrinterAccessor as ComPrinterAccessor);
                    serialPrinterAccessor.SetSerialInfo(BaudRate.BAUDRATE_115200, 8, Parity.None, StopBits.One);
                    ComPortSetting comPortSettings = new ComPortSetting(serialPrinterAccessor.ComPortName, BaudRate.BAUDRATE_115200, 8, Parity.None, StopBits.One, ControlFlow.None);
                    comPortSettings.WriteComSettingToPort();
                }
                // The dialog is modal and blocks this thread, so the printer stays connected until
                // the user dismisses it.
                MessageBox.Show(Properties.Resources.REBOOT_PRINTER, Properties.Resources.QUERY);
            }
            finally
            {
                DisconnectPrinter();
            }
        }
    }
}
