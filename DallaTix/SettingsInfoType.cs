/*
 * Names each printer setting and gives, as its Description, the setting's place in a settings
 * tree. The path runs in comma-separated segments from the root "Printer Settings" down to the
 * leaf and is four to six segments deep. Segments are separated by commas, so no segment can
 * contain one. Leaf names repeat across branches, as Print Mode and Label Rotation do, so only the
 * whole path identifies a setting.
 */
using System;
using System.ComponentModel;

namespace DallaTix
{
    public enum SettingsInfoType
    {
        /// <summary>
        /// The member name need not match the leaf: PrinterMileage sits at "Odometer (Printer)".
        /// </summary>
        [Description("Printer Settings,System Settings,Maintenance Alerts,Odometer (Printer)")]
        PrinterMileage,
        [Description("Printer Settings,System Settings,General,Command Language")]
        CommandLanguage,
        [Description("Printer Settings,Printing,Print Quality,Print Speed")]
        PrintSpeed,
        [Description("Printer Settings,Printing,Print Quality,Darkness")]
        PrintDarkness,
        /// <summary>
        /// Media margin, width and length sit one level deeper, in a Print Area group.
        /// </summary>
        [Description("Printer Settings,Printing,Media,Media Type")]
        MediaType,
        [Description("Printer Settings,Printing,Media,Print Method")]
        PrintMethod,
        [Description("Printer Settings,Printing,Media,Print Mode")]
        PrintMode,
        /// <summary>
        /// The three action settings sit one level deeper, in an Action group.
        /// </summary>
        [Description("Printer Settings,Printing,Media,Action,Power Up Action")]
        PowerUpAction,
        [Description("Printer Settings,Printing,Media,Action,Head Down Action")]
        HeadDownAction,  
        [Description("Printer Settings,Printing,Media,Action,Hold Feed Button Action")]
        HoldFeedButtonAction,
        [Description("Printer Settings,Printing,Media,Print Area,Media Margin (X)")]
        MediaXMargin,
        [Description("Printer Settings,Printing,Media,Print Area,Media Width")]
        MediaWidth,
        [Description("Printer Settings,Printing,Media,Print Area,Media Length")]
        MediaLength,
        [Description("Printer Settings,Printing,Media,Media Calibration Mode")]
        MediaCalibrationMode,
        [Description("Printer Settings,Printing,Media,Length (Slow Mode)")]
        LengthSlowMode,
        [Description("Printer Settings,Printing,Media,Clip Default")]
        ClipDefault,
        [Description("Printer Settings,Printing,Media,Start Adjust")]
        StartAdjust,
        [Description("Printer Settings,Printing,Media,Stop Adjust")]
        StopAdjust,
        /// <summary>
        /// Serial paths name COM1 only; no member here reaches another serial port.
        /// </summary>
        [Description("Printer Settings,Communications,Serial,COM1,Baud Rate")]
        BaudRate,
        [Description("Printer Settings,Communications,Serial,COM1,Data Bits")]
        DataBits,        
        [Description("Printer Settings,Communications,Serial,COM1,Parity")]
        Parity,
        [Description("Printer Settings,Communications,Serial,COM1,Stop Bits")]
        StopBits,
        /// <summary>
        /// Flow control is split into four separate leaves, each six segments deep, rather than a
        /// single value like ControlFlow.
        /// </summary>
        [Description("Printer Settings,Communications,Serial,COM1,Flow Control,Hardware")]
        Hardware,
        [Description("Printer Settings,Communications,Serial,COM1,Flow Control,ENQ/ACK")]
        EnqAck,
        [Description("Printer Settings,Communications,Serial,COM1,Flow Control,XON/XOFF To")]
        XonXoffTo,
        [Description("Printer Settings,Communications,Serial,COM1,Flow Control,XON/XOFF From")]
        XonXoffFrom,
        [Description("Printer Settings,Communications,Bluetooth,Device Name")]
        BTDeviceName,
        /// <summary>
        /// The leaf for BTPassword is named Passkey.
        /// </summary>
        [Description("Printer Settings,Communications,Bluetooth,Passkey")]
        BTPassword,
        [Description("Printer Settings,Communications,Bluetooth,Discover")]
        BTDiscover,
        /// <summary>
        /// Ethernet settings sit in an IPv4 group.
        /// </summary>
        [Description("Printer Settings,Communications,Ethernet,IPv4,IP Assignment Method")]
        IPv4IPAssignmentMethod,
        [Description("Printer Settings,Communications,Ethernet,IPv4,IP Address")]
        IPv4IPAddress,
        [Description("Printer Settings,Communications,Ethernet,IPv4,Subnet Mask")]
        SubnetMask,
        [Description("Printer Settings,Communications,Ethernet,IPv4,Default Router")]
        DefaultRouter,
        [Description("Printer Settings,Communications,Ethernet,IPv4,DHCP Response")]
        DHCPResponse,
        /// <summary>
        /// From here on the paths lead into per-language branches, ESim first and then ZSim; these
        /// full paths are distinct from the short keys in ESimInfoType.
        /// </summary>
        [Description("Printer Settings,Languages,ESim,Print Quality,Density")]
        Density,
        [Description("Printer Settings,Languages,ESim,General Settings,Top of Form")]
        TopOfForm,
        [Description("Printer Settings,Languages,ESim,General Settings,Label Rotation")]
        ESimLabelRotation,
        [Description("Printer Settings,Languages,ESim,Media,Media Feed Adjust")]
        MediaFeedAdjust,        
        [Description("Printer Settings,Languages,ESim,Media,Continuous EOP Feed")]
        ContinuousEOPFeed,
        [Description("Printer Settings,Languages,ESim,General Settings,Codepage")]
        CodePage,
        [Description("Printer Settings,Languages,ESim,General Settings,Legacy Mode")]
        LegacyMode,
        /// <summary>
        /// ZPrintMode and ZSimLabelRotation share their leaf names with PrintMode and
        /// ESimLabelRotation, so only the branch segment tells them apart.
        /// </summary>
        [Description("Printer Settings,Languages,ZSim,Media,Print Mode")]
        ZPrintMode,
        [Description("Printer Settings,Languages,ZSim,Media,Label Top Adjust")]
        LabelTopAdjust,        
        [Description("Printer Settings,Languages,ZSim,Media,Label Rest Adjust")]
        LabelRestAdjust,
        [Description("Printer Settings,Languages,ZSim,Print Quality,Label Rotation")]
        ZSimLabelRotation,
        [Description("Printer Settings,Languages,ZSim,Print Quality,Allow Reverse Print")]
        AllowReversePrint,
        [Description("Printer Settings,Languages,ZSim,Print Quality,Simulator Resolution")]
        SimulatorResolution,
        [Description("Printer Settings,Languages,ZSim,General Settings,Command Character")]
        CommandCharacter,
        [Description("Printer Settings,Languages,ZSim,General Settings,Control Character")]
        ControlCharacter,
        [Description("Printer Settings,Languages,ZSim,General Settings,Delimiter Character")]
        DelimiterCharacter
    }
}
