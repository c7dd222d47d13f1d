/*
 * Builds a lookup of enumerated string settings from an XML description, keeping only fields whose
 * grouped display name the supplied SettingsInfo accepts. SetSettingInfo must be called before
 * Parse, since every field is filtered through it. GetParameter and GetUnit then read what Parse
 * stored. Each kept field is stored under its comma-joined Name path as an EnumeratedParameter
 * whose display values and values are ordered by numeric Position.
 */
using System;
using System.Collections;
using System.Xml;

namespace DallaTix
{
    public class ConfigSchema
    {
        /// <summary>
        /// Null until Parse runs, so calling GetParameter before Parse throws
        /// NullReferenceException.
        /// </summary>
        private Hashtable ht = null;
        private SettingsInfo sInfo;

        /// <summary>
        /// Unit attribute of the field named "Media Length", recorded whatever its group or filter
        /// result.
        /// </summary>
        private string unit = "";
        public ConfigSchema()
        {
        }


        public void Parse(string response)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the XML are not fetched.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(new System.IO.StringReader(response));
            }
            catch (System.Exception e)
            {
                throw e;
            }


            // Each Parse starts a new table, discarding fields from an earlier call.
            ht = new Hashtable();
           
            try
            {               

                // Matches Field elements at any depth, not only direct children.
                XmlNodeList nodes = xmlDoc.GetElementsByTagName("Field");
                foreach (XmlNode element in nodes)
                {
                    string type = element.Attributes["Type"].Value;
                    string name = element.Attributes["Name"].Value;
                    string displayName = element.Attributes["DisplayName"].Value;
                    XmlNode parent = element.ParentNode;
                    bool hasEnums = false;
                    int enumSize = 0;

                    // This check runs before group prefixes are added, so a grouped field still
                    // matches; a later matching field overwrites an earlier unit.
                    if (name.Equals("Media Length"))
                        unit = element.Attributes["Unit"].Value;
                    // Prefixes the name of each enclosing Group, innermost first, so the outermost
                    // ends up leading: field "Speed" in group "Print" inside group "Setup" becomes
                    // "Setup,Print,Speed".
                    while (parent.Name.Equals("Group"))
                    {
                        name = parent.Attributes["Name"].Value + "," + name;
                        displayName = parent.Attributes["DisplayName"].Value + "," + displayName;
                        parent = parent.ParentNode;
                    }
                    // Filtering uses the display-name path, but the table key is the Name path.
                    if (sInfo.Contains(displayName))
                    {

                        if (type.Equals("String") && element.ChildNodes.Count > 0)
                        {
                            foreach (XmlNode enumNode in element)
                            {
                                if (enumNode.Name == "Enumeration")
                                {
                                    hasEnums = true;
                                    enumSize++;
                                }
                            }
                        }

                        // Only String fields with at least one Enumeration child are stored; other
                        // fields are passed over.
                        if (type == "String")
                        {
                            if (hasEnums)
                            {
                                string enumDefault = element.Attributes["Default"].Value;
                                string enumDisplayName = element.Attributes["DisplayName"].Value;
                                string enumName = element.Attributes["Name"].Value;
                                string[] positionArray = new string[enumSize];
                                positionArray.Initialize();
                                string[] displayValues = new string[enumSize];
                                displayValues.Initialize();
                                string[] values = new string[enumSize];
                                values.Initialize();

                                try
                                {
                                    int i = 0;
                                    foreach (XmlNode enumNode in element)
                                    {
                                        if (enumNode.Name == "Enumeration")
                                        {
                                            positionArray[i] = enumNode.Attributes["Position"].Value;
                                            i++;
                                        }

                                    }

                                    // Positions are sorted numerically, so "10","2","1" become
                                    // "1","2","10", and each entry's slot is its Position's index
                                    // in this sorted list. A non-numeric Position throws, which
                                    // drops the field.
                                    int[] intPositionArray = new int[positionArray.Length];
                                    for (int k = 0; k < positionArray.Length; k++)
                                    {
                                        if (positionArray[k] != null)
                                        {
                                            intPositionArray[k] = int.Parse(positionArray[k]);
                                        }
                                    }
                                    // Sort the int[]
                                    Array.Sort(intPositionArray);
                                    for (int k = 0; k < positionArray.Length; k++)
                                    {
                                        positionArray[k] = intPositionArray[k].ToString();
                                    }

                                    foreach (XmlNode enumNode in element.ChildNodes)
                                    {
                                        if (enumNode.Name == "Enumeration")
                                        {
                                            // Compared as the number, so a Position written as
                                            // "01" is found as the rewritten "1".
                                            string nodePosition = int.Parse(enumNode.Attributes["Position"].Value).ToString();
                                            displayValues[Array.IndexOf(positionArray, nodePosition)]
                                                = enumNode.Attributes["DisplayValue"].Value;
                                        }

                                    }
                                    foreach (XmlNode enumNode in element.ChildNodes)
                                    {
                                        if (enumNode.Name == "Enumeration")
                                        {
                                            string nodePosition = int.Parse(enumNode.Attributes["Position"].Value).ToString();
                                            values[Array.IndexOf(positionArray, nodePosition)]
                                                = enumNode.Attributes["Value"].Value;
                                        }

                                    }


                                    // Add throws on a repeated key and the empty catch swallows
                                    // it, so the first field with a given Name path is kept; any
                                    // other failure in this block also leaves the field out.
                                    ht.Add(name, null);
                                    ht[name] =
                               new EnumeratedParameter(enumDefault, enumDefault, displayValues, enumDisplayName, enumName, values, positionArray, displayName);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
             }
            catch (Exception e)
            {
                // A failure outside the per-field block ends parsing here but keeps the fields
                // stored so far. This includes a SettingsInfo that was never set, or a missing
                // Type, Name or DisplayName attribute.
                Console.WriteLine(e.ToString());
            }
        }


        public void SetSettingInfo(SettingsInfo settingsInfo)
        {
            sInfo = settingsInfo;
        }
        /// <summary>
        /// The key is looked up as given; a key that was never stored gives null.
        /// </summary>
        public IParameter GetParameter(SettingsInfoType settingsInfoType)
        {
            string key = SettingInfoTypeExtension.GetNodeName(settingsInfoType);

            return (IParameter)ht[key];

        }

        public string GetUnit()
        {
            return unit;

        }
    }
}
