using System.ComponentModel;
using System.Reflection;

namespace DallaTix
{
    /// <summary>
    /// Gives the node path of a setting, the comma-separated Description of its enum member.
    /// </summary>
    static class SettingInfoTypeExtension
    {
        public static string GetNodeName(this SettingsInfoType settingsInfoType)
        {
            FieldInfo field = typeof(SettingsInfoType).GetField(settingsInfoType.ToString());
            DescriptionAttribute description = (DescriptionAttribute)field.GetCustomAttribute(typeof(DescriptionAttribute));
            return description.Description;
        }
    }
}
