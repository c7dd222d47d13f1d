/*
 * Exposes a printer's serial-port settings as typed .NET serial values, stored as numeric string
 * codes in the settings store inherited from SettingHelper. Each getter parses the stored code
 * with int.Parse, which throws on a non-numeric entry, and maps it to an enum value. Each setter
 * maps the value back to a code, and any code or value without its own case falls to a default.
 * The base is built without a config schema, so the device and display units are dots. ComPort is
 * the only member held on the object itself rather than in the store.
 */
using System.IO.Ports;


namespace DallaTix
{
    class ComSettingHelper 
        : SettingHelper, IComPortSetting
    {
        /// <summary>
        /// Kept only in this object; nothing here writes it to PrinterSetting.
        /// </summary>
        public string ComPort { get; set; }
        public BaudRate BaudRate
        {
            // The store holds the enum's integer value, so the cast succeeds for any number,
            // including one that names no BaudRate member.
            get { return (BaudRate)int.Parse(PrinterSetting[SettingsInfoType.BaudRate]); }
            set { PrinterSetting[SettingsInfoType.BaudRate] = ((int)value).ToString(); }
        }

        public int DataBits
        {
            get 
            {
                // Code 1 means 7 data bits and every other number reads as 8.
                int valueDataBits = int.Parse(PrinterSetting[SettingsInfoType.DataBits]);
                switch (valueDataBits)
                {
                    case 1:
                        return 7;
                    default:
                        return 8;
                }
            }
            set 
            {
                // Only 7 gets code "1"; any other value, such as 5 or 6, is stored as "2" and
                // reads back as 8.
                switch (value)
                {
                    case 7:
                        PrinterSetting[SettingsInfoType.DataBits] = "1";
                        break;
                    default:
                        PrinterSetting[SettingsInfoType.DataBits] = "2";
                        break;
                }
            }
        }

        public Parity Parity
        {
            get 
            {
                // Codes are 1 for Even and 2 for Odd; any other number reads as None.
                int valueParity = int.Parse(PrinterSetting[SettingsInfoType.Parity]);
                switch (valueParity)
                {
                    case 1: //"Even"
                        return Parity.Even;
                    case 2: //"Odd"
                        return Parity.Odd;
                    default: //"None"
                        return Parity.None;
                }
            }
            set 
            {
                // None is written as "3", which the getter's default maps back to None. Mark and
                // Space are also written as "3", so they read back as None.
                switch (value)
                {
                    case Parity.Even:
                        PrinterSetting[SettingsInfoType.Parity] = "1";
                        break;
                    case Parity.Odd:
                        PrinterSetting[SettingsInfoType.Parity] = "2";
                        break;
                    default:
                        PrinterSetting[SettingsInfoType.Parity] = "3";
                        break;
                }
            }
        }

        public StopBits StopBits
        {
            get
            {
                // Only code 2 gives two stop bits; any other number reads as One.
                int valueStopBits = int.Parse(PrinterSetting[SettingsInfoType.StopBits]);
                switch (valueStopBits)
                {
                    case 2:
                        return StopBits.Two;
                    default:
                        return StopBits.One;
                }
            }
            set
            {
                // OnePointFive and None are stored as "1", so they read back as One.
                switch (value)
                {
                    case StopBits.Two:
                        PrinterSetting[SettingsInfoType.StopBits] = "2";
                        break;
                    default:
                        PrinterSetting[SettingsInfoType.StopBits] = "1";
                        break;
                }
            }
        }

        public ControlFlow FlowControl
        {
            get
            {
                // A flag value of 2 means that kind of flow control is on.
                int valueHardware = int.Parse(PrinterSetting[SettingsInfoType.Hardware]);
                int.Parse(PrinterSetting[SettingsInfoType.EnqAck]);
                int valueXonXoffFrom = int.Parse(PrinterSetting[SettingsInfoType.XonXoffFrom]);
                int valueXonXoffTo = int.Parse(PrinterSetting[SettingsInfoType.XonXoffTo]);

                // Both must be tested first, because its flag set would also satisfy the Hardware
                // test. Software needs both XonXoff flags at 2, so with only one of them at 2 the
                // result is Hardware or None.
                if (valueHardware == 2 && valueXonXoffFrom == 2 && valueXonXoffTo == 2)
                {//"Both"
                    return ControlFlow.Both;
                }
                else if (valueHardware == 2)
                {//"Hardware"
                    return ControlFlow.Hardware;
                }
                else if (valueXonXoffFrom == 2 && valueXonXoffTo == 2)
                {//"Software"
                    return ControlFlow.Software;
                }
                else //"None"
                {
                    return ControlFlow.None;
                }
            }
            set
            {
                // Every case writes all three flags, so the getter returns the value just set.
                // EnqAck is never written here.
                switch (value)
                {
                    case ControlFlow.Both:
                        PrinterSetting[SettingsInfoType.XonXoffTo] = "2";
                        PrinterSetting[SettingsInfoType.XonXoffFrom] = "2";
                        PrinterSetting[SettingsInfoType.Hardware] = "2";
                        break;
                    case ControlFlow.Hardware:
                        PrinterSetting[SettingsInfoType.XonXoffTo] = "1";
                        PrinterSetting[SettingsInfoType.XonXoffFrom] = "1";
                        PrinterSetting[SettingsInfoType.Hardware] = "2";
                        break;
                    case ControlFlow.Software:
                        PrinterSetting[SettingsInfoType.XonXoffTo] = "2";
                        PrinterSetting[SettingsInfoType.XonXoffFrom] = "2";
                        PrinterSetting[SettingsInfoType.Hardware] = "1";
                        break;
                    default:
                        PrinterSetting[SettingsInfoType.XonXoffTo] = "1";
                        PrinterSetting[SettingsInfoType.XonXoffFrom] = "1";
                        PrinterSetting[SettingsInfoType.Hardware] = "1";
                        break;
                }
            }
        }

        /// ----------------------------------------------------------------
        /// Constructor
        /// ----------------------------------------------------------------
        public ComSettingHelper(SettingsInfo printerSetting)
            :base(printerSetting, null)
        {
        }
    }
}
