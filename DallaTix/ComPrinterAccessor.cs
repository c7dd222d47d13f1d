using System.IO.Ports;

namespace DallaTix
{
    /// <summary>
    /// Talks to a printer on a serial port, opening the port afresh for each command.
    /// </summary>
    internal class ComPrinterAccessor : PrinterAccessor
    {
        ComPortSetting _comPortSetting;
        string _comPortName;
        SerialPort _serialPort;

        /// <summary>
        /// The port name the commands go to, for example "COM3".
        /// </summary>
        public string ComPortName
        {
            get { return _comPortName; }
        }

        public void SetSerialInfo(BaudRate baudRate, int dataBits, Parity parity, StopBits stopBits)
        {
            if (_comPortSetting == null)
            {
                _comPortSetting = new ComPortSetting();
            }
            _comPortSetting.BaudRate = baudRate;
            _comPortSetting.DataBits = dataBits;
            _comPortSetting.Parity = parity;
            _comPortSetting.StopBits = stopBits;
        }

        public void SetComPortName(string comPortName)
        {
            _comPortName = comPortName;
        }

        /// <summary>
        /// Sends the command without waiting for a reply.
        /// </summary>
        public void ExecuteCommand(string command)
        {
            ExecuteCommand(command, null);
        }

        public override string ExecuteCommand(byte[] command, string responsePattern, int sendTimeOut, int responseTimeOut, int responseIntervalTimeOut)
        {
            // Without explicit settings, the port is the device's symbolic link and the serial
            // settings are its registry entry.
            if (_comPortName == null)
            {
                _comPortName = Device.SymbolicLink;
            }
            if (_comPortSetting == null)
            {
                _comPortSetting = new ComPortSetting(Device.Port);
            }

            _serialPort = new SerialPort(_comPortName, _comPortSetting.BaudRate.GetBaudRateValue(),
                _comPortSetting.Parity, _comPortSetting.DataBits, _comPortSetting.StopBits);
            _serialPort.WriteTimeout = sendTimeOut;
            _serialPort.Open();
            try
            {
                SendCommand(command);
                if (string.IsNullOrEmpty(responsePattern))
                {
                    return null;
                }
                return ReadResponse(responsePattern, responseTimeOut, responseIntervalTimeOut);
            }
            finally
            {
                _serialPort.Close();
            }
        }

        /// <summary>
        /// SerialPort.Read throws TimeoutException when no byte arrives within the timeout.
        /// </summary>
        protected override int ReadResponse(int timeout)
        {
            _serialPort.ReadTimeout = timeout;
            return _serialPort.Read(_readBuffer, 0, _readBuffer.Length);
        }

        private void SendCommand(byte[] command)
        {
            _serialPort.Write(command, 0, command.Length);
            _log.Info("Finish sending");
        }
    }
}
