/*
 * Gives a typed view of one printer's settings collection: each property reads the string kept in
 * PrinterSetting under a SettingsInfoType key and parses it into an enum, integer or flag, and
 * each setter writes the value back as text. Enum-valued settings are stored as their integer
 * code, so reading them needs the stored text to be a whole number or int.Parse throws.
 * Length-like settings go through GetUnitValue and SetUnitValue, which are given a minimum and
 * maximum for each key.
 */
using System;

namespace DallaTix
{
	/// <summary>
	/// 针对打印机设置功能的辅助方法
	/// </summary>
	internal class PrinterSettingHelper : SettingHelper
	{
		#region 属性
		#region Internal属性
        public CommandLanguage CommandLanguage 
        {
            get 
            {
                // Stores the enum's integer code in decimal, so a value whose code is 2 is kept as
                // "2" and parsed back from it.
                return (CommandLanguage)int.Parse(this.PrinterSetting[SettingsInfoType.CommandLanguage]);
            }

            set 
            {
                this.PrinterSetting[SettingsInfoType.CommandLanguage] = ((int)value).ToString("d");
            }
        }

		public PrintSpeed PrintSpeed
		{
			get
			{
				return (PrintSpeed)int.Parse(this.PrinterSetting[SettingsInfoType.PrintSpeed]);
			}

			set
			{
				// Uses ToString() where most setters use "d"; for an int both give the same
				// decimal digits.
				this.PrinterSetting[SettingsInfoType.PrintSpeed] = ((int)value).ToString();
			}
		}

		public Int32 PrintDarkness
		{
			get
			{
				return Int32.Parse(this.PrinterSetting[SettingsInfoType.PrintDarkness]);
			}
            set
            {
                // The range check is inclusive; an out-of-range value throws before anything is
                // stored, so the previous darkness stays.
                if (value < MIN_DARKNESS || value > MAX_DARKNESS)
                {
                    throw new Exception();
                }
				this.PrinterSetting[SettingsInfoType.PrintDarkness] = value.ToString("d");
            }
		}

		public MediaType MediaType
		{
			get
			{
				return (MediaType)int.Parse(this.PrinterSetting[SettingsInfoType.MediaType]);
			}

            set
            {
				this.PrinterSetting[SettingsInfoType.MediaType] = ((int)value).ToString("d");
			}
		}

		public PrintMethod PrintMethod
		{
			get
			{
				return (PrintMethod)int.Parse(this.PrinterSetting[SettingsInfoType.PrintMethod]);
			}
            set
            {
                this.PrinterSetting[SettingsInfoType.PrintMethod] = ((int)value).ToString("d");
			}
		}

		public MediaCalibration MediaCalibration
		{
			get
			{
				return (MediaCalibration)int.Parse(this.PrinterSetting[SettingsInfoType.MediaCalibrationMode]);
			}
            set 
            {
                this.PrinterSetting[SettingsInfoType.MediaCalibrationMode] = ((int)value).ToString("d");
            }
		}

		/// <summary>
		/// Not exposed outside the class; writes pass MIN_LABEL_ADJUST and MAX_LABEL_ADJUST as
		/// limits, as StopAdjust does.
		/// </summary>
		private string StartAdjust
		{
			get
			{
				return this.GetUnitValue(SettingsInfoType.StartAdjust);
			}

			set
			{
				this.SetUnitValue(SettingsInfoType.StartAdjust,value, MIN_LABEL_ADJUST, MAX_LABEL_ADJUST);
			}
		}

		private string StopAdjust
		{
			get
			{
				return this.GetUnitValue(SettingsInfoType.StopAdjust);
			}

			set
			{
				this.SetUnitValue(SettingsInfoType.StopAdjust, value, MIN_LABEL_ADJUST, MAX_LABEL_ADJUST);
			}
		}

		public PowerUpAction PowerUpAction
		{
			get
			{
				return (PowerUpAction)int.Parse(this.PrinterSetting[SettingsInfoType.PowerUpAction]);
			}

			set
			{
				this.PrinterSetting[SettingsInfoType.PowerUpAction] = ((int)value).ToString("d");
			}
		}

		/// <summary>
		/// Uses the PowerUpAction enum for its codes, as HoldFeedButtonAction does.
		/// </summary>
		public PowerUpAction HeadDownAction
		{
			get
			{
				return (PowerUpAction)int.Parse(this.PrinterSetting[SettingsInfoType.HeadDownAction]);
			}

			set
			{
				this.PrinterSetting[SettingsInfoType.HeadDownAction] = ((int)value).ToString("d");
			}
		}

		/// <summary>
		/// Kept under the PrintMode key.
		/// </summary>
		public PrintMode AfterPrintingAction
		{
			get
			{
				return (PrintMode)int.Parse(this.PrinterSetting[SettingsInfoType.PrintMode]);
			}

			set
			{
				this.PrinterSetting[SettingsInfoType.PrintMode] = ((int)value).ToString();
			}
		}

		public PowerUpAction HoldFeedButtonAction
		{
			get
			{
				return (PowerUpAction)int.Parse(this.PrinterSetting[SettingsInfoType.HoldFeedButtonAction]);
			}

			set
			{
				this.PrinterSetting[SettingsInfoType.HoldFeedButtonAction] = ((int)value).ToString();
			}
		}

		public string MediaWidth
		{
			get
			{
				return this.GetUnitValue(SettingsInfoType.MediaWidth);
			}

			set
			{
                this.SetUnitValue(SettingsInfoType.MediaWidth, value, MIN_MEDIA_WIDTH, MAX_MEDIA_WIDTH);
			}
		}

		public string MediaLength
		{
			get
			{
				return this.GetUnitValue(SettingsInfoType.MediaLength);
			}

			set
			{
                this.SetUnitValue(SettingsInfoType.MediaLength, value, MIN_MEDIA_LENGTH, MAX_MEDIA_LENGTH);
			}
		}

		public string MediaXMargin
		{
			get
			{
				return this.GetUnitValue(SettingsInfoType.MediaXMargin);
			}

			set
			{
                // Is limited by the media width bounds.
                this.SetUnitValue(SettingsInfoType.MediaXMargin, value, MIN_MEDIA_WIDTH, MAX_MEDIA_WIDTH);
			}
		}

		public string LengthSlowMode
		{
			get
			{
				return this.GetUnitValue(SettingsInfoType.LengthSlowMode);
			}

			set
			{
                this.SetUnitValue(SettingsInfoType.LengthSlowMode, value, MIN_LENGTH_SLOW_MODE, MAX_LENGTH_SLOW_MODE);
			}
		}

        public Boolean ClipDefault 
        {
            get 
            {
                // True only when the stored number is 1; the setter writes "2" for false, and any
                // other number, such as "0", also reads as false.
                return int.Parse(this.PrinterSetting[SettingsInfoType.ClipDefault]) == 1;
            }

            set 
            {
                this.PrinterSetting[SettingsInfoType.ClipDefault] = value? "1" : "2";
			}
		}

		/// <summary>
		/// Read-only and returned as the raw stored string, without parsing.
		/// </summary>
		public string IPV4Address
		{
			get
			{
				return this.PrinterSetting[SettingsInfoType.IPv4IPAddress];
			}
        }
		#endregion
        #endregion

        #region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="printerSetting">打印机指令信息合集</param>
		/// <param name="configSchema">配置文件提供者</param>
        public PrinterSettingHelper(SettingsInfo printerSetting, ConfigSchema configSchema)
			: base(printerSetting, configSchema)
        {
		}
	    #endregion
	}
}
