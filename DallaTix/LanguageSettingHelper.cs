using System;

namespace DallaTix
{
    /// <summary>
    /// Information associated with the printer language settings.
    /// </summary>
    class LanguageSettingHelper : SettingHelper
    {
        /// <summary>
        /// Creates a new instance of the LanguageSettingHelper class.
        /// </summary>
        /// <param name="printerSetting">Printer setting information that is populated as part of an inquire command.</param>
        public LanguageSettingHelper(SettingsInfo printerSetting)
            : base(printerSetting, null)
        {

        }

        /// <summary>
        /// Gets or sets whether the label is rotated when imported into the simulator.
        /// </summary>
        public bool ZSimLabelRotation
        {
            // Stored as "2" for true and "1" for false. Any other number, such as "0" or "3",
            // reads as false. Non-numeric text makes int.Parse throw.
            get { return int.Parse(PrinterSetting[SettingsInfoType.ZSimLabelRotation]) == 2; }
            set { PrinterSetting[SettingsInfoType.ZSimLabelRotation] = value ? "2" : "1"; }
        }

        /// <summary>
        /// Gets or sets whether the printer will print in reverse when issued the reverse print command.
        /// </summary>
        public bool AllowReversePrint
        {
            get { return int.Parse(PrinterSetting[SettingsInfoType.AllowReversePrint]) == 2; }
            set { PrinterSetting[SettingsInfoType.AllowReversePrint] = value ? "2" : "1"; }
        }

        /// <summary>
        /// Gets or sets the simulator resolution.
        /// </summary>
        public SimulatorRes SimulatorResolution
        {
            // The cast does not check the number. A stored value with no matching SimulatorRes
            // member still comes back as that number.
            get { return (SimulatorRes)int.Parse(PrinterSetting[SettingsInfoType.SimulatorResolution]); }
            set { PrinterSetting[SettingsInfoType.SimulatorResolution] = ((int)value).ToString(); }
        }

        /// <summary>
        /// Gets or sets the character used at the beginning of a Command Field.
        /// </summary>
        public int CommandCharacter
        {
            get { return int.Parse(PrinterSetting[SettingsInfoType.CommandCharacter]); }
            set
            {
                // The value must fit in one byte (0 to 255). Out-of-range values throw before
                // anything is stored or notified.
                if (value < MIN_CHARACTER || value > MAX_CHARACTER) throw new Exception();

                // Stored as plain decimal text, so 94 is saved as "94".
                PrinterSetting[SettingsInfoType.CommandCharacter] = value.ToString("d");
                Notify("CommandCharacter");
            }
        }

        /// <summary>
        /// Gets or sets the character used at the beginning of a Control Field.
        /// </summary>
        public int ControlCharacter
        {
            get { return int.Parse(PrinterSetting[SettingsInfoType.ControlCharacter]); }
            set
            {
                if (value < MIN_CHARACTER || value > MAX_CHARACTER) throw new Exception();

                PrinterSetting[SettingsInfoType.ControlCharacter] = value.ToString("d");
                Notify("ControlCharacter");
            }
        }

        /// <summary>
        /// Gets or sets the character used at the beginning or within a Data Field.
        /// </summary>
        public int DelimiterCharacter
        {
            get { return int.Parse(PrinterSetting[SettingsInfoType.DelimiterCharacter]); }
            set
            {
                if (value < MIN_CHARACTER || value > MAX_CHARACTER) throw new Exception();

                PrinterSetting[SettingsInfoType.DelimiterCharacter] = value.ToString("d");
                Notify("DelimiterCharacter");
            }
        }

        /// <summary>
        /// Gets or sets whether the printer will print the top of the label first.
        /// </summary>
        public bool TopOfForm
        {
            get { return int.Parse(PrinterSetting[SettingsInfoType.TopOfForm]) == 2; }
            set { PrinterSetting[SettingsInfoType.TopOfForm] = value ? "2" : "1"; }
        }

        /// <summary>
        /// Gets or sets whether the label is rotated when imported into the simulator.
        /// </summary>
        public bool ESimLabelRotation
        {
            // Unlike the other flags, this one is stored inverted: "1" means rotated and "2" means
            // not rotated. Any stored number other than 1 reads as false.
            get { return int.Parse(PrinterSetting[SettingsInfoType.ESimLabelRotation]) == 1; }
            set { PrinterSetting[SettingsInfoType.ESimLabelRotation] = value ? "1" : "2"; }
        }

        /// <summary>
        /// Gets or sets then code page.
        /// </summary>
        public CodePage CodePage
        {
            // As with SimulatorResolution, an unmatched stored number is returned as an unnamed
            // CodePage value rather than rejected.
            get { return (CodePage)int.Parse(PrinterSetting[SettingsInfoType.CodePage]); }
            set { PrinterSetting[SettingsInfoType.CodePage] = ((int)value).ToString(); }
        }

        /// <summary>
        /// Gets or sets the legacy mode. When enabled, the Linear barcode checksum is enabled by default.
        /// </summary>
        public bool LegacyMode
        {
            get { return int.Parse(PrinterSetting[SettingsInfoType.LegacyMode]) == 2; }
            set { PrinterSetting[SettingsInfoType.LegacyMode] = value ? "2" : "1"; }
        }
    }
}
