/*
 * Lists 41 printer setting kinds with explicit values 0 through 40. Each is tagged with a
 * System.ComponentModel DescriptionAttribute, and code that reads that attribute gets its text,
 * not the member name, as the label.
 */
using System.ComponentModel;

namespace DallaTix
{
	public enum ZSimInfoType
	{
		/// <summary>
		/// Being zero, this is the value of any ZSimInfoType that was never assigned, such as a new
		/// field or default(ZSimInfoType).
		/// </summary>
		[DescriptionAttribute("Label Length")]
		PrintableLength = 0,

		[DescriptionAttribute("Y-Offset")]
		YOffset=1,

		[DescriptionAttribute("X-Offset")]
		XOffset=2,

		/// <summary>
		/// Label and name diverge here: Density reads as Sim resolution through its attribute.
		/// </summary>
		[DescriptionAttribute("Sim resolution")]
		Density=3,

		[DescriptionAttribute("Label Width")]
		LabelWidth=4,

		[DescriptionAttribute("Print Mode")]
		PrintModeLastUsed=5,

		[DescriptionAttribute("Start Adjust")]
		StartAdjust=6,

		[DescriptionAttribute("Stop Adjust")]
		StopAdjust=7,

		[DescriptionAttribute("Peel-Off")]
		PeelOffLength=8,

		[DescriptionAttribute("Cut-Off")]
		CutOffLength=9,

		[DescriptionAttribute("Feed action at power up")]
		MediaFeedatPowerUp=10,

		[DescriptionAttribute("Feed action at head down")]
		MediaFeedatHeadDown=11,

		[DescriptionAttribute("In Port")]
		InputPort=12,

		[DescriptionAttribute("Default Media Darkness")]
		MediaDarkness=13,

		[DescriptionAttribute("Optimize Barcode Size")]
		OptimizeBarcodeSize=14,

		[DescriptionAttribute("LTS-sensor")]
		LTSSensor=15,

		[DescriptionAttribute("Optimize image Mag.")]
		OptimizeImageMagnification=16,

		[DescriptionAttribute("Allow Reverse Print")]
		AllowReversePrint=17,

		[DescriptionAttribute("Permanent Save")]
		PermanentSave=18,

		[DescriptionAttribute("Format Instruction Prefix")]
		FormatInstructionPrefix=19,

		[DescriptionAttribute("Control Instruction Prefix")]
		ControlInstructionPrefix=20,

		[DescriptionAttribute("Command Delimiter")]
		CommandDelimiter=21,

		[DescriptionAttribute("Units inch/mm")]
		Units=22,

		[DescriptionAttribute("Optimize Batch")]
		OptimizeBatch=23,

		/// <summary>
		/// Separate member from YOffset (1); both exist side by side with distinct values.
		/// </summary>
		[DescriptionAttribute("Y-offset in percent")]
		YOffsetInPercent = 24,

		[DescriptionAttribute("Character Set")]
		CharacterSet=25,

		[DescriptionAttribute("Default Rewind Adjust")]
		RewindAdjust=26,

		[DescriptionAttribute("Display Contrast Menu")]
		DisplayContrastMenu=27,

		[DescriptionAttribute("Display Sleep Menu")]
		PowerSleepMenu=28,

		[DescriptionAttribute("Display Standby Menu")]
		PowerStandbyMenu=29,

		[DescriptionAttribute("Slashed Zero Mode")]
		ZeroSlashMode=30,

		[DescriptionAttribute("Label Flip Mode")]
		LabelFlipMode=31,

		/// <summary>
		/// Description texts here quote caret-prefixed strings literally, and label lookups return
		/// them unchanged.
		/// </summary>
		[DescriptionAttribute("Ignore ^JU")]
		CfgUpdate=32,

		[DescriptionAttribute("Ignore ^MN")]
		MNIgnore=33,

		[DescriptionAttribute("Application Mode")]
		ApplicationMode=34,

		[DescriptionAttribute("Digital Signal Enabled")]
		DigitalSignalEnabled=35,

		[DescriptionAttribute("Signal Program Number")]
		Program=36,

		[DescriptionAttribute("Trigger Delay")]
		Delay=37,

		[DescriptionAttribute("Blow Time")]
		Blow=38,

		[DescriptionAttribute("Label Top")]
		LabelTop=39,

		/// <summary>
		/// Values run without gaps up to 40, so an int from 0 to 40 casts to a named member, while
		/// any other int casts without error to an unnamed value.
		/// </summary>
		[DescriptionAttribute("Print Configuration")]
		PrintConfig=40
	}
}
