/*
 * Keeps ESim settings in a hashtable keyed by the Description text of each ESimInfoType member.
 * The table is filled from multi-line printer text, and values are read or changed through the
 * enum indexer. The GetSaveSettingCmd overloads turn a setting and a value into a CRLF-terminated
 * command string, or into an empty string when the setting has no command.
 */
using System;
using System.Diagnostics;

namespace DallaTix
{
    public class ESimInfo
    {
        public const int JDISTANCE_203DPI_MAX = 160;
        public const int JDISTANCE_203DPI_MIN = 0;

        // top form backup enabled
        public const int TOP_FORM_BACKUP_ENABLED = 1;

        // top form backup disabled
        public const int TOP_FORM_BACKUP_DISABLED = 0;

        /// <summary>
        /// Keys are Description strings and values are the trimmed text after '&gt;'; a key absent
        /// from the table reads back as null, and an empty input text leaves every key absent.
        /// </summary>
        System.Collections.Hashtable esimInfoTable;

        public ESimInfo (string esimInfo)
        {
            esimInfoTable = new System.Collections.Hashtable();

            if (esimInfo != String.Empty)
            {
                Parse(esimInfo);
            }
        }

        /// <summary>
        /// Parse and put esim info into hashtable
        /// </summary>
        public void Parse(string esimInfo)
        {
            int k = 0;
            string keyValue;
            string[] lines = esimInfo.Split('\n');

            foreach (ESimInfoType infoType in Enum.GetValues(typeof(ESimInfoType)))
            {
                int i;

                // A shorter text leaves the remaining keys unparsed, so they read as null.
                if (k >= lines.Length)
                {
                    break;
                }

                keyValue = KeyValue(infoType);

                // Everything after the first '>' becomes the value, so "Density>10" gives "10".
                // With no '>', IndexOf returns -1 and the whole line is kept; Trim also strips a
                // trailing \r from CRLF text.
                i = lines[k].IndexOf('>');

                // Hashtable.Add throws ArgumentException on an existing key, so calling Parse a
                // second time on a filled table fails.
                esimInfoTable.Add(keyValue, lines[k].Substring(i+1).Trim());
                
                Console.WriteLine("{0} = {1}", keyValue, lines[k]);

                k++;
            }
        }

        public string this[ESimInfoType i]
        {
            // Reading returns null for a key not in the table; the setter adds the key or
            // overwrites its value.
            get {

                string infoValue = String.Empty;

                try
                {
                    infoValue = (string)esimInfoTable[KeyValue(i)];
                }
                catch (Exception ex)
                {
                    Console.Out.WriteLine(ex.Message + " " + ex.StackTrace);
                }

                return infoValue;
            }

            set { esimInfoTable[KeyValue(i)] = value;  }
        }

        /// <summary>
        /// Get keyvalue in info string
        /// </summary>
        /// <param name="value">esim attribute type</param>
        private string KeyValue(Enum value)
        {
            string s = String.Empty;

            try
            {
                System.Reflection.FieldInfo fieldInfo = value.GetType().GetField(value.ToString());

                System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attributes.Length > 0)
                {
                    s = attributes[0].Description;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            
            return s;
        }

        public string GetSaveSettingCmd(ESimInfoType setting, int value)
        {
            return GetSaveSettingCmd(setting, value.ToString());
        }

        public string GetSaveSettingCmd(ESimInfoType setting, int value, int mediaType)
        {
            return GetSaveSettingCmd(setting, value.ToString(), mediaType);
        }
        
        /// <summary>
        /// Only Density, TopFormBackup and JDistance produce commands: Density with "10" gives
        /// "D10\r\n" and JDistance with "40" gives "j40\r\n". Every other setting returns an empty
        /// string.
        /// </summary>
        public string GetSaveSettingCmd(ESimInfoType setting, string value)
        {
            string resultCmd = String.Empty;
            string cmd = String.Empty;
            string cmdFormat = "{0}{1}\r\n";

            
            
            switch (setting)
            {
                case ESimInfoType.Density:
                    cmd = "D";
                    break;
                case ESimInfoType.TopFormBackup:
                    // Top of form takes no argument: "1" gives "JF\r\n" and "0" gives "JB\r\n";
                    // any other value leaves cmd empty, so an empty string is returned.
                    if (value == TOP_FORM_BACKUP_ENABLED.ToString())
                    {
                        cmd = "JF";
                        value = ""; 
                    }
                    else if (value == TOP_FORM_BACKUP_DISABLED.ToString())
                    {
                        cmd = "JB";
                        value = "";
                    }

                    break;
                case ESimInfoType.JDistance:
                    cmd = "j";
                    break;
                default:
                    break;
            }

            if (cmd != String.Empty)
            {
                resultCmd = string.Format(cmdFormat, cmd, value);
            }

            return resultCmd;
        }

        /// <summary>
        /// Ignores setting and builds a Q command from mediaType: 2 gives "Q" plus value, and 3
        /// also appends ",0", so value "100" with type 3 yields "Q100,0\r\n". Any other type
        /// returns an empty string; 2 and 3 are the values of MediaType's CONTINUOUS_FIX_LEN and
        /// CONTINUOUS_VAR_LEN.
        /// </summary>
        public string GetSaveSettingCmd(ESimInfoType setting, string value, int mediaType)
        {
            string resultCmd = String.Empty;
            string cmd = String.Empty;
            string cmdFormat = "{0}{1}\r\n";

            if (mediaType == 2)
            {
                cmd = "Q" + value;
            }
            else if (mediaType == 3)
            {
                cmd = "Q" + value + ",0";
            }

            value = "";

            if (cmd != String.Empty)
            {
                resultCmd = string.Format(cmdFormat, cmd, value);
            }

            return resultCmd;
        }
    }
}
