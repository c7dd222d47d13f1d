/*
 * Holds one serial port's settings and moves them between Windows and the program. The registry
 * constructor parses the comma-separated string Windows keeps for a port, such as "115200,n,8,1",
 * with an optional fifth flow-control letter. WriteComSettingToPort builds a string of the same
 * form from the properties and hands it to ConfigCOMPort.exe, which it starts elevated from the
 * program's own folder. ToString renders the settings as readable lines.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using Microsoft.Win32;
using System.Diagnostics;
using System.Globalization;

namespace DallaTix
{
    interface IComPortSetting
    {
        string ComPort { get; set; }
        BaudRate BaudRate { get; set; }
        int DataBits { get; set; }
        Parity Parity { get; set; }
        StopBits StopBits { get; set; }
        ControlFlow FlowControl { get; set; }
    }

    class ComPortSetting : IComPortSetting
    {
        public string ComPort { get; set; }
        public BaudRate BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public ControlFlow FlowControl { get; set; }

        /// <summary>
        /// Defaults are 115200 baud, 8 data bits, no parity, one stop bit and no flow control;
        /// ComPort stays null until it is assigned.
        /// </summary>
        public ComPortSetting() 
        {
            ComPort = null; 
            BaudRate = BaudRate.BAUDRATE_115200; 
            DataBits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            FlowControl = ControlFlow.None;
        }

        public ComPortSetting(string port, BaudRate baudrate, int dataBits, Parity parity, StopBits stopBits, ControlFlow flowControl)
        {
            ComPort = port;
            BaudRate = baudrate;
            DataBits = dataBits;
            StopBits = stopBits;
            Parity = parity;
            FlowControl = flowControl;
        }

        public ComPortSetting(string comPort)
        {
            
            // The port name is a value name under the Ports key; when that value is missing, the
            // default string is returned and parsing still succeeds with 115200,n,8,1.
            string comString = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Ports", comPort, "115200,n,8,1");
            string[] subStrings = comString.Split(',');

            // Four fields are required; the fifth, flow control, may be absent.
            if(subStrings.Length < 4)
            {
                throw new Exception("COM port's setting in registry is invalid");
            }
            
            ComPort = comPort;
            // int.Parse throws FormatException on a non-numeric rate; SetBaudRateValue turns the
            // rate into a BaudRate code.
            BaudRate = BaudRate.SetBaudRateValue(int.Parse(subStrings[0]));
            Parity = Parity.None;

            // Only lowercase "e" and "o" are recognised; "n" and any other letter leave Parity as
            // None.
            switch (subStrings[1])
            {
                case "e":
                    Parity = Parity.Even;
                    break;
                case "o":
                    Parity = Parity.Odd;
                    break;
                default:
                    break;
            }

            DataBits = int.Parse(subStrings[2]);

            // The registry keeps a decimal point, so "1.5" is read the same in every culture.
            double temp = double.Parse(subStrings[3], CultureInfo.InvariantCulture);
            
            StopBits = StopBits.One;
            // The comparison is exact: "1.5" gives OnePointFive and "2" gives Two, while "1" or
            // any other number leaves One.
            if (temp == 1.5)
            {
                StopBits = StopBits.OnePointFive;
            }
            else if(temp == 2)
            {
                StopBits = StopBits.Two;
            }
            
            string control = "";
            
            if (subStrings.Length >= 5)
            {
                control = subStrings[4];
            }
            
            FlowControl = ControlFlow.None;
            // "x" selects Software and "p" selects Hardware; an empty or unknown field leaves
            // None, so Both is never read from the registry.
            switch(control)
            {
                case "x":
                    FlowControl = ControlFlow.Software;
                    break;
                case "p":
                    FlowControl = ControlFlow.Hardware;
                    break;
                default:
                    break;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Stop bits are printed as the enum's integer, so OnePointFive shows as 3, not 1.5;
            // the port value is printed after a literal "COM".
            sb.Append(String.Format("COM port: COM{0}\n", this.ComPort));
            sb.Append(String.Format("Baud rate: {0}\n", this.BaudRate));
            sb.Append(String.Format("Data bits: {0}\n", this.DataBits));
            sb.Append(String.Format("Stop bits: {0}\n", (int)this.StopBits));
            sb.Append(String.Format("Parity: {0}\n", this.Parity));
            sb.Append(String.Format("Flow control: {0}\n", this.FlowControl));

            return sb.ToString();
        }

        /// <summary>
        /// Reverses the registry parsing: when GetBaudRateValue returns 115200 and the other
        /// settings are no parity, 8 data bits, one stop bit and no flow control, the string is
        /// "115200,n,8,1,". The trailing comma appears because an empty flow field is still
        /// written.
        /// </summary>
        public void WriteComSettingToPort()
        {
            string parityString;
            switch (this.Parity)
            {
                case Parity.Even:
                    parityString = "e";
                    break;
                case Parity.Odd:
                    parityString = "o";
                    break;
                default:
                    parityString = "n";
                    break;
            }

            string stopBitsString;
            switch (this.StopBits)
            {
                case StopBits.OnePointFive:
                    stopBitsString = "1.5";
                    break;
                case StopBits.Two:
                    stopBitsString = "2";
                    break;
                default:
                    stopBitsString = "1";
                    break;
            }

            string flowControlString;
            // Both and None are each written as an empty field, so Both reads back as None.
            switch (this.FlowControl)
            {
                case ControlFlow.Software:
                    flowControlString = "x";
                    break;
                case ControlFlow.Hardware:
                    flowControlString = "p";
                    break;
                default:
                    flowControlString = "";
                    break;
            }

            string baudrateSetting = String.Format("{0},{1},{2},{3},{4}", 
                                                   this.BaudRate.GetBaudRateValue(),
                                                   parityString,
                                                   this.DataBits,
                                                   stopBitsString,
                                                   flowControlString);

            // ConfigCOMPort.exe has to sit in the same folder as the running executable.
            string path = Process.GetCurrentProcess().MainModule.FileName;
            path = System.IO.Path.GetDirectoryName(path);
            path = System.IO.Path.Combine(path, "ConfigCOMPort.exe");

            string arguments = String.Format("{0}: {1}", this.ComPort, baudrateSetting);
            // The arguments are the ComPort value, a colon and a space, then the settings string;
            // the runas verb asks Windows for elevation.
            ProcessStartInfo pInfo = new ProcessStartInfo(){
                Arguments = arguments,
                ErrorDialog = true,
                FileName = path,
                Verb = "runas"
            };

            try
            {
                // Process.Start does not wait for the helper to finish, so the registry may not
                // yet hold the new settings when this method returns. A refused elevation prompt
                // or a missing helper is shown in a message box rather than thrown.
                Process.Start(pInfo);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
