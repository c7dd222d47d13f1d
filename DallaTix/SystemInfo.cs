/*
 * Parses a printer's system-information text into a table keyed by the Description attribute of
 * each SystemInfoType member, and serves lookups through an indexer. Each member's key is entered
 * up front and holds an empty string when its tag is missing from the text.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace DallaTix
{
    public class SystemInfo
    {
        private Hashtable systemInfoTable;

        public SystemInfo(string systemInfo)
        {
            systemInfoTable = new Hashtable();

            Parse(systemInfo);
        }

        public string this[SystemInfoType i]
        {
            get
            {
                var result = string.Empty;
                try
                {
                    result = (string) systemInfoTable[KeyValue(i)];
                }
                catch (Exception e)
                {
                    Console.Out.WriteLine(e.Message + " " + e.StackTrace);
                }

                return result;
            }
        }

        private bool Parse(string systemInfo)
        {
            bool isSuccessful = true;

            // A failure for one member, such as a repeated key that makes Add throw, is caught so
            // the rest are still parsed, and the first entry is kept.
            foreach (var type in Enum.GetValues(typeof (SystemInfoType)))
            {
                try
                {

                    var key = KeyValue((Enum) type);
                    systemInfoTable.Add(key, String.Empty);

                    // The value is taken from the first tag pair and trimmed, so "<K> 1.2 </K>"
                    // yields "1.2". Because .* does not cross line ends, both tags must be on one
                    // line.
                    var pattern = "<" + key + ">(?<value>.*)</" + key + ">";
                    Match match = Regex.Match(systemInfo, pattern);
                    if (match.Success)
                    {
                        systemInfoTable[key] = match.Groups["value"].Value.Trim();
                    }
                    else
                    {
                        systemInfoTable[key] = "";
                    }
                }
                catch
                {
                    isSuccessful = false;
                }
            }

            return isSuccessful;
        }

        private string KeyValue(Enum value)
        {
            var result = string.Empty;

            try
            {
                // Looks up the enum field by name; a member with no Description gives an empty
                // key.
                var fieldInfo = value.GetType().GetField(value.ToString());
                var attributes =
                    (System.ComponentModel.DescriptionAttribute[]) fieldInfo.GetCustomAttributes(
                        typeof (System.ComponentModel.DescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    result = attributes[0].Description;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }

            return result;
        }
    }
}
