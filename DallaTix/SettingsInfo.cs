using System;
using System.Collections;
using System.Linq;
using System.Xml;


namespace DallaTix
{
    /// <summary>
    /// Store the printer setting information
    /// </summary>
    public class SettingsInfo : ICloneable
    {
        #region Private fields

        /// <summary>
        /// Keys are comma-joined group and field names, for example "Printer
        /// Settings,Communications,Serial,Baud"; the values are the raw inner XML.
        /// </summary>
        private Hashtable _settingsInfoTable;

        #endregion

        public SettingsInfo(string settingsInfo)
            : this()
        {
            Parse(settingsInfo);
        }

        private SettingsInfo()
        {
            _settingsInfoTable = new Hashtable();
        }

        /// <summary>
        /// Gets or sets the setting value by key.
        /// </summary>
        /// <param name="i">The key of the setting.</param>
        /// <returns>The setting value.</returns>
        public string this[SettingsInfoType i]
        {
            get
            {
                return (string)_settingsInfoTable[i.GetNodeName()];
            }
            set
            {
                _settingsInfoTable[i.GetNodeName()] = value;
            }
        }

        public bool Contains(string key)
        {
            return _settingsInfoTable.ContainsKey(key);
        }

        #region Public methods

        /// <summary>
        /// Parse the setting information from XML format string.
        /// </summary>
        /// <param name="settingsInfo">The setting information XML.</param>
        /// <returns>Parsing result.</returns>
        public bool Parse(string settingsInfo)
        {
            string key = "";
            bool ret = true;

            XmlDocument doc = new XmlDocument();
            // A null resolver stops external entities and DTDs from being fetched while the XML is
            // parsed.
            doc.XmlResolver = null;

            // Malformed XML throws here; errors on individual fields are ignored further down.
            doc.LoadXml(settingsInfo);

            XmlNodeList nodeList = doc.GetElementsByTagName("Field");

            foreach (XmlNode node in nodeList)
            {
                try
                {
                    XmlNode parentNode = node.ParentNode;

                    key = node.Attributes["Name"].Value;

                    // Builds the key from the outermost group inward by prepending each parent
                    // group's name.
                    while (parentNode.Name.Equals("Group"))
                    {
                        key = parentNode.Attributes["Name"].Value + "," + key;
                        parentNode = parentNode.ParentNode;
                    }

                    // Only fields that match a SettingsInfoType node name are stored; all others
                    // are dropped.
                    foreach (SettingsInfoType s in Enum.GetValues(typeof(SettingsInfoType)))
                    {
                        if (s.GetNodeName().Equals(key))
                        {
                            _settingsInfoTable[key] = node.InnerXml;
                            break;
                        }
                    }
                }
                catch
                {
                }
            }

            // Always true; failures either throw or are swallowed.
            return ret;
        }

        /// <summary>
        /// Updates the current setting information with information from the XML format setting information.
        /// </summary>
        /// <param name="updatedSettings">The setting information XML.</param>
        public void Update(string updatedSettings)
        {
            // Existing keys are overwritten and keys missing from the new XML keep their old
            // values.
            Parse(updatedSettings);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // Copies only keys known to SettingsInfoType; Parse stores no others, so the copy is
            // complete.
            SettingsInfo objClone = new SettingsInfo();
            foreach (SettingsInfoType s in Enum.GetValues(typeof(SettingsInfoType)))
            {
                string key = s.GetNodeName();
                if (this.Contains(key))
                {
                    objClone._settingsInfoTable[key] = this._settingsInfoTable[key];

                }
            }
            return objClone;
        }


        #endregion
    }
}
