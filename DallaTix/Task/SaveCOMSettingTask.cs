/*
 * Sends a settings command to a connected printer and, for a serial connection, also moves the
 * host side to the new serial parameters. Work connects, switches the printer to English, sends
 * the command and always disconnects at the end.
 */
using System.IO.Ports;
using DallaTix.PrinterOperator;

namespace DallaTix.Task
{
    class SaveCOMSettingTask : PrinterTask
    {
        private string _command;
        private BaudRate _baudRate;
        private Parity _parity;
        private byte _dataBits;
        private StopBits _stopBits;

        public SaveCOMSettingTask(IDevice device, string command, BaudRate baudRate, Parity parity, byte dataBits, StopBits stopBits)
            : base(device)
        {
            _command = command;
            _baudRate = baudRate;
            _parity = parity;
            _dataBits = dataBits;
            _stopBits = stopBits;
        }

        public override void Work()
        {
            Log.Debug(string.Format("To save printer setting ({0})",_command));
            try
            {
                this.ConnectPrinter();
                // The language is set before the command, so the reply status is in English when
                // VerifyResponseStatus checks it.
                this.SetLocalization(ENGLISH_LANGUAGE);
                if (Device.IsUSBPort() || Device.IsNetworkPort())
                {
                    // USB and network replies are awaited with SetConfigResponse and then checked
                    // for status.
                    string result = PrinterAccessor.ExecuteCommand(_command, Commands.SetConfigResponse);
                    ResponsePackage responseObj = new ResponsePackage(result);
                    VerifyResponseStatus(responseObj);
                }
                else
                {
                    ComPrinterAccessor comPrinterAccessor = PrinterAccessor as ComPrinterAccessor;
                    // On serial, the single-argument overload is used and the reply is not checked
                    // against SetConfigResponse.
                    comPrinterAccessor.ExecuteCommand(_command);
                    // After the printer takes the new parameters, the accessor and port are
                    // switched to match, with flow control set to None.
                    comPrinterAccessor.SetSerialInfo(_baudRate, _dataBits, _parity, _stopBits);
                    ComPortSetting comPortSetting = new ComPortSetting(comPrinterAccessor.ComPortName, _baudRate, _dataBits, _parity,
                        _stopBits, ControlFlow.None);
                    comPortSetting.WriteComSettingToPort();
                }
            }
            finally
            {
                // Runs even when a step throws, so the connection is always released.
                this.DisconnectPrinter();
            }
        }
    }
}
