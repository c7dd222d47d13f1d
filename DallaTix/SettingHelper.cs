/*
 * Base for printer setting helpers, holding the shared settings store and the unit logic. Stored
 * sizes are kept in the device unit, chosen once from the config schema, and shown in a display
 * unit that can change later. GetUnitValue and SetUnitValue always convert through whole dots, at
 * 8 dots per mm and 203 per inch, so any device and display unit can be paired. Changing
 * DisplayUnit raises PropertyChanged for each unit-dependent property, so bound views read their
 * values again in the new unit.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO.Ports;

namespace DallaTix
{
    class SettingHelper : INotifyPropertyChanged
    {
        /// ----------------------------------------------------------------
        /// Unit constant
        /// ----------------------------------------------------------------
        public const int MIN_DARKNESS = 1;
        /// <summary>
        /// These bounds are not checked here; SetUnitValue uses the minDot and maxDot its caller
        /// passes.
        /// </summary>
        public const int MAX_DARKNESS = 100;

        public const int MIN_MEDIA_WIDTH = 0;
        public const int MAX_MEDIA_WIDTH = 864;
        public const int MIN_MEDIA_LENGTH = 0;
        public const int MAX_MEDIA_LENGTH = 7920;
        public const int MIN_LENGTH_SLOW_MODE = 0;
        public const int MAX_LENGTH_SLOW_MODE = 4800;

        public const int MIN_LABEL_ADJUST = -9999;
        public const int MAX_LABEL_ADJUST = 9999;

        public const int MIN_CHARACTER = 0;
        public const int MAX_CHARACTER = 255;

        /// ----------------------------------------------------------------
        /// Property value
        /// ----------------------------------------------------------------
        private UnitType _displayUnit;

        /// ----------------------------------------------------------------
        /// Property definition
        /// ----------------------------------------------------------------
        protected SettingsInfo PrinterSetting { get; private set; }

        public UnitType DisplayUnit
        {
            get { return _displayUnit; }
            set
            {
                // Events are raised even when the new unit equals the old one.
                _displayUnit = value;  
                /// Notify update of measurement
                Notify("DisplayUnit");  
                Notify("MediaLength");
                Notify("MediaWidth");
                Notify("MediaXMargin");
                Notify("LengthSlowMode");
                Notify("StartAdjust");
                Notify("StopAdjust");
            }
        }

        /// <summary>
        /// The unit in which the store holds size values; GetUnitValue and SetUnitValue read and
        /// write in it.
        /// </summary>
        public UnitType DeviceUnit { get; set; }

        /// ----------------------------------------------------------------
        /// Constructor
        /// ----------------------------------------------------------------
        public SettingHelper(SettingsInfo printerSetting, ConfigSchema configSchema)
        {
            this.PrinterSetting = printerSetting;
            /// Decide current size unit by configSchema
            if (configSchema != null)
            {
                // "mm" and "in." are matched exactly, and any other string, like a missing schema,
                // means dots.
                switch (configSchema.GetUnit())
                {
                    case "mm":
                        this.DeviceUnit = UnitType.mm;
                        break;
                    case "in.":
                        this.DeviceUnit = UnitType.Inch;
                        break;
                    default:
                        this.DeviceUnit = UnitType.Dot;
                        break;
                }
            }
            else
            {
                this.DeviceUnit = UnitType.Dot;
            }

            // This setter also raises its events, but no handler can be attached while the
            // constructor runs.
            this.DisplayUnit = this.DeviceUnit;
        }

        /// <summary>
        /// Uses 8 dots per mm. The added 5 and the subtracted 0.005 cancel, so 81 dots gives about
        /// 10.125.
        /// </summary>
        public static double DotsToMM(int dots)
        {
            /// DPI:203
            double mm = (dots * 1000.0 / 8.0 + 5.0) / 1000.0 - 0.005;

            return mm;
        }

        /// <summary>
        /// At 203 dots per inch, 80 dots gives 80000/203 = 394.09, then 399.09, then 0.39909, then
        /// about 0.394.
        /// </summary>
        public static double DotsToInch(int dots)
        {
            /// DPI:203
            double inch = (dots * 1000.0 / 203.0 + 5.0) / 1000.000 - 0.005;

            return inch;
        }

        /// <summary>
        /// Goes through dots so any device/display pair works. A stored "10" in mm is 80 dots and
        /// shows as "0.39" in inches. The value is rounded to whole dots before display. The stored
        /// value is read with a decimal point whatever the culture, and a non-numeric one throws.
        /// </summary>
        protected string GetUnitValue(SettingsInfoType type)
        {
            /// Convert stored value to unit dot
            int dots;
            switch (DeviceUnit)
            {
                case UnitType.mm:
                    dots = MMToDots(double.Parse(PrinterSetting[type], CultureInfo.InvariantCulture));
                    break;
                case UnitType.Inch:
                    dots = InchToDots(double.Parse(PrinterSetting[type], CultureInfo.InvariantCulture));
                    break;
                default:
                    // Dot values are parsed as whole numbers in the current culture, so a stored
                    // "10.5" throws.
                    dots = int.Parse(PrinterSetting[type]);
                    break;
            }


            /// Convert unit dot to displayed unit value;
            switch (DisplayUnit)
            {
                case UnitType.Dot:
                    return dots.ToString();
                case UnitType.mm:
                    // "f2" formats in the current culture, so the decimal separator can differ
                    // from the invariant one used in the store.
                    return DotsToMM(dots).ToString("f2");
                case UnitType.Inch:
                    return DotsToInch(dots).ToString("f2");
                default:
                    return dots.ToString();
            }
        }

        /// <summary>
        /// Unlike stored values, the displayed value is parsed in the current culture. It is
        /// range-checked in dots, with both bounds inclusive: with maxDot 864, "108" mm gives 864
        /// and passes, while "108.1" gives 865 and throws. The exception comes before any write, so
        /// the store is left unchanged, and no PropertyChanged event is raised here.
        /// </summary>
        protected void SetUnitValue(SettingsInfoType type, string value, int minDot, int maxDot)
        {
            /// Convert displayed value to unit dot
            int dots;
            switch (DisplayUnit)
            {
                case UnitType.mm:
                    dots = MMToDots(double.Parse(value));
                    break;
                case UnitType.Inch:
                    dots = InchToDots(double.Parse(value));
                    break;
                default:
                    dots = int.Parse(value);
                    break;
            }

            /// Over value range, throw exception
            if (dots < minDot || dots > maxDot)
            {
                throw new Exception();
            }

            /// Store value in device unit
            switch (DeviceUnit)
            {
                case UnitType.mm:
                    // Written with a decimal point whatever the culture, so 81 dots is stored as
                    // "10.125".
                    PrinterSetting[type] = DotsToMM(dots).ToString(CultureInfo.InvariantCulture);
                    break;
                case UnitType.Inch:
                    // 80 dots is stored as about 0.394, the same value DotsToInch gives.
                    PrinterSetting[type] = DotsToInch(dots).ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    PrinterSetting[type] = dots.ToString();
                    break;
            }
        }

        /// Notify update of measurement
        protected void Notify(string propertyname)
        {
            // With no handler attached, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// ----------------------------------------------------------------
        /// Private function
        /// ----------------------------------------------------------------
        private int MMToDots(double mm)
        {
            // Rounds to the nearest dot, so 10.06 mm gives 80 dots and -10 mm gives -80.
            int dots = (int)Math.Round(mm * 8.0, MidpointRounding.AwayFromZero);

            return dots;
        }

        private double MMToInch(double mm)
        {
            return ((mm * 1000.0 / 25.38 + 5.0) / 1000.000 - 0.005);
        }

        private int InchToDots(double inch)
        {
            // Rounds to the nearest dot, so the displayed "0.39" comes back as 79 dots (0.39 × 203
            // = 79.17).
            return (int)Math.Round(inch * 203.0, MidpointRounding.AwayFromZero);
        }

        private double InchToMM(double inch)
        {
            return ((inch * 25.38 + 0.5) - 0.005);
        }

        /// <summary>
        /// Raised by Notify with the name of the affected property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
