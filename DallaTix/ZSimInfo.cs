/*
 * Holds printer emulation settings as strings keyed by each ZSimInfoType member's Description
 * text, and builds ^ZX commands to save them. The constructor parses a newline-separated block,
 * assigning lines to enum members in order. The indexer reads and writes through the same
 * description-derived keys, so members without a Description all resolve to one shared key.
 */
using System;
using System.Collections;

namespace DallaTix
{
    public class ZSimInfo
    {
        /// <summary>
        /// An empty string skips parsing, so every lookup returns null. A null string still reaches
        /// Parse and fails in Split.
        /// </summary>
        public ZSimInfo(string zsimInfo)
        {
            zsimInfoTable = new Hashtable();
            if(zsimInfo != "")
            {
                Parse(zsimInfo);
            }
        }

        /// <summary>
        /// Line n goes to the nth ZSimInfoType in Enum.GetValues order, which is ascending by
        /// underlying value. Members past the last line are left unparsed and read as null; extra
        /// lines are ignored.
        /// </summary>
        public void Parse(string zsimInfo)
        {
            string key;
            int index = 0;
            // Each line is trimmed before it is stored, so "\r\n" endings lose their "\r".
            string[] zsimInfoItems = zsimInfo.Split('\n');
            foreach(ZSimInfoType itemType in Enum.GetValues(typeof(ZSimInfoType)))
            {
                if (index >= zsimInfoItems.Length)
                {
                    break;
                }
                key = KeyValue(itemType);
                // Hashtable.Add throws on a key that already exists. Parse therefore needs an
                // empty table, and two members resolving to the same key make it throw.
                zsimInfoTable.Add(key, zsimInfoItems[index].Trim());
                index ++;
            }
        }

        /// <summary>
        /// A missing key reads as null. A stored value that is not a string fails the cast, which
        /// is logged, and the initial default is returned. The setter adds or replaces the entry.
        /// </summary>
        public string this[ZSimInfoType i]
        {
            get
            {
                string output = string.Empty;
                try
                {
                    output = (string)zsimInfoTable[KeyValue(i)];
                }
                catch(Exception ex)
                {
                    Console.Out.WriteLine(ex.Message+" "+ex.StackTrace);
                }
                return output;
            }
            set
            {
                zsimInfoTable[KeyValue(i)] = value;
            }
        }

        /// <summary>
        /// Reads the member's DescriptionAttribute through reflection. With no attribute, the
        /// result is string.Empty. A value that is not a declared member makes GetField return
        /// null; the resulting exception is logged and string.Empty is returned.
        /// </summary>
        private string KeyValue(Enum value)
        {
            string output = string.Empty;
            try
            {
                System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
                System.ComponentModel.DescriptionAttribute[] attribs =
                    (System.ComponentModel.DescriptionAttribute[])field.GetCustomAttributes(
                        typeof(System.ComponentModel.DescriptionAttribute), false);
                if (attribs.Length > 0)
                {
                    output = attribs[0].Description;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return output;
        }

        /// <summary>
        /// The integer is turned into text with ToString and passed to the string overload.
        /// </summary>
        public string GetSaveSettingCmd(ZSimInfoType setting, int value)
        {
            return GetSaveSettingCmd(setting, value.ToString());
        }

        /// <summary>
        /// Only nine settings have a ^ZX index. All others, including the offset, density and
        /// length members, leave the index at 0 and return an empty command. For example,
        /// MediaDarkness with "15" gives "^ZX{description},14,15^FS\n", since 0x0e is 14.
        /// </summary>
        public string GetSaveSettingCmd(ZSimInfoType setting, string value)
        {
            string settingStr = KeyValue(setting);
            int settingIndex = 0;
            string zCmd = string.Empty;
            string zCmdFormat = "^ZX{0},{1},{2}^FS\n";

            switch(setting)
            {
                case ZSimInfoType.MediaFeedatPowerUp:
                    settingIndex = 0x0b;
                    break;
                case ZSimInfoType.MediaFeedatHeadDown:
                    settingIndex = 0x0c;
                    break;
                case ZSimInfoType.InputPort:
                    settingIndex = 0x0d;
                    break;
                case ZSimInfoType.MediaDarkness:
                    settingIndex = 0x0e;
                    break;
                case ZSimInfoType.PrintableLength:
                    settingIndex = 1;
                    break;
                case ZSimInfoType.LabelWidth:
                    settingIndex = 5;
                    break;
                case ZSimInfoType.StartAdjust:
                    settingIndex = 7;
                    break;
                case ZSimInfoType.StopAdjust:
                    settingIndex = 8;
                    break;
                case ZSimInfoType.PrintConfig:
                    settingIndex = 0x29;
                    break;
                case ZSimInfoType.YOffset:
                    break;
                case ZSimInfoType.XOffset:
                    break;
                case ZSimInfoType.Density:
                    break;
                case ZSimInfoType.PrintModeLastUsed:
                    break;
                case ZSimInfoType.PeelOffLength:
                    break;
                case ZSimInfoType.CutOffLength:
                    break;
                default:
                    break;
            }

            // An index of 0 means the setting has no save command.
            if(settingIndex != 0)
            {
                zCmd = string.Format(zCmdFormat, settingStr, settingIndex, value);
            }
            return zCmd;
        }


        /// <summary>
        /// Maps description keys to the trimmed parsed lines or to values assigned through the
        /// indexer.
        /// </summary>
        private Hashtable zsimInfoTable;

    }

}
