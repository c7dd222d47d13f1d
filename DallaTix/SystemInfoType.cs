/*
 * Names printer system information items. Each Description repeats its member name exactly, unlike
 * SettingsInfoType, where PrinterMileage and CommandLanguage carry tree paths instead.
 */
using System.ComponentModel;

namespace DallaTix
{
    /// <summary>
    /// Renaming a member leaves its Description unchanged, so the two would then differ.
    /// </summary>
    public enum SystemInfoType
    {
        [Description("PrinterName")]
        PrinterName,
        [Description("FirmwareVersion")]
        FirmwareVersion,
        [Description("HardwarePlatform")]
        HardwarePlatform,
        [Description("ModelName")]
        ModelName,
        [Description("SerialNumber")]
        SerialNumber,
        [Description("PartNumber")]
        PartNumber,
        [Description("CommandLanguage")]
        CommandLanguage,
        [Description("PrintHeadResolution")]
        PrintHeadResolution,
        [Description("SerialPort1")]
        SerialPort1,
        [Description("PrinterStatus")]
        PrinterStatus,
        [Description("PrinterMileage")]
        PrinterMileage,
        [Description("FlashUsedMemInfo")]
        FlashUsedMemInfo,
        [Description("FlashAvailableMemInfo")]
        FlashAvailableMemInfo,
        [Description("RAMUsedMemInfo")]
        RAMUsedMemInfo,
        [Description("RAMAvailableMemInfo")]
        RAMAvailableMemInfo,
        [Description("BluetoothMACAddress")]
        BluetoothMACAddress,
        [Description("EthernetMACAddress")]
        EthernetMACAddress,
        [Description("WifiMACAddress")]
        WifiMACAddress,
        [Description("DataPacketSize")]
        DataPacketSize,
        [Description("SupportsBootloaderUpgrade")]
        SupportsBootloaderUpgrade,
        [Description("HCDVersion")]
        HCDVersion
    }
}
