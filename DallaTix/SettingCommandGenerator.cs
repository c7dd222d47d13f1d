/*
 * Turns the differences between two settings snapshots into one SetConfig XML command for the
 * printer. GenerateCommand walks every SettingsInfoType and merges each changed value into an
 * in-memory XmlDocument. The document's shape follows the setting's comma-separated node name: one
 * Group element for each leading part and a Field element holding the value for the last part.
 * GetWriteToPrinterQuery then wraps the document's XML in a DevInfo element and clears the
 * document, so the same generator can be used for consecutive commands. parentNode and childNode
 * are cursor fields shared across calls, and they are reset to the document root after each
 * setting.
 */
using System;
using System.Linq;
using System.Xml;

namespace DallaTix
{
    /// <summary>
    /// Class that generates settings xml to send as a command to the printer
    /// </summary>
    class SettingCommandGenerator
    {
        XmlDocument xmlDocument;
        /// <summary>
        /// This is the insertion cursor: the next path part is looked up or created under it. It
        /// starts at the document itself and returns there after each setting is written.
        /// </summary>
        XmlNode parentNode;
        XmlNode childNode;
        XmlAttribute attribute;
        /// <summary>
        /// Holds the serialized settings only between reading the document and wrapping them;
        /// GetWriteToPrinterQuery clears it again before returning.
        /// </summary>
        string xmlStringPrinterSettings;

        public SettingCommandGenerator()
        {
            xmlDocument = new XmlDocument();
            parentNode = xmlDocument;
            xmlStringPrinterSettings = string.Empty;
        }

        /// <summary>
        /// Builds one SetConfig command holding every changed setting; previous and current are
        /// compared per SettingsInfoType, and current supplies the value sent.
        /// </summary>
        public string GenerateCommand(SettingsInfo previous, SettingsInfo current)
        {
            // Only settings whose values differ between the two snapshots are written, in the
            // order Enum.GetValues returns them.
            foreach (SettingsInfoType each in Enum.GetValues(typeof(SettingsInfoType)))
            {
                if (previous[each] != current[each])
                {
                    WriteXmlForPrinter(each, current[each]);
                }
            }

            // If nothing changed, the document stays empty and an empty string is returned.
            return GetWriteToPrinterQuery();
        }

        private string GetWriteToPrinterQuery()
        {
            string writeQuery = string.Empty;
            if (xmlDocument.HasChildNodes)
            {
                // FirstChild is the first top-level element written. Its XML is taken only if it
                // has children: a nested element for a Group, or the value text for a top-level
                // Field.
                if (xmlDocument.FirstChild.HasChildNodes && xmlDocument.FirstChild.ChildNodes.Count > 0)
                {
                    xmlStringPrinterSettings = xmlDocument.InnerXml;
                }
            }
            if (xmlStringPrinterSettings.Trim() != "")
            {
                // For example, a single setting with node name "A,B" and value 3 yields <DevInfo
                // Action="SetConfig"><Group Name="A"><Field Name="B">3</Field></Group></DevInfo>
                // followed by a newline.
                writeQuery = string.Format("<DevInfo Action=\"SetConfig\">{0}</DevInfo>\n", xmlStringPrinterSettings);
            }
            // Both the string and the document are cleared on every call, so each command carries
            // only the changes collected since the previous call.
            xmlStringPrinterSettings = string.Empty;
            xmlDocument.RemoveAll();
            return writeQuery;
        }

        private void WriteXmlForPrinter(SettingsInfoType setting, int value)
        {
            // Converts the value with int.ToString() in the current culture and hands it to the
            // string overload.
            WriteXmlForPrinter(setting, value.ToString());
        }

        /// <summary>
        /// Writes the given setting and its value to the XmlDocument in the required format.
        /// </summary>
        /// <param name="setting">Key containing setting name</param>
        /// <param name="value">Value for the given setting</param>
        private void WriteXmlForPrinter(SettingsInfoType setting, string value)
        {
            bool nodeFound = false;
            int i = 0;
            // Each comma-separated part of the node name becomes the Name attribute of the element
            // built at that level, in order.
            string key = setting.GetNodeName();
            string[] keyParts = key.Split(',');
            // A key with n parts gives n-1 Group steps and a final Field step, so xPathParts and
            // keyParts line up index by index through i.
            string xPath = GetXPath(key);
            string[] xPathParts = xPath.Split('/');

            if (xmlDocument != null)
            {
                // An empty key or a null value leaves the document unchanged.
                if (key != "" && value != null)
                {
                    // Keys that start with "Printer Settings,Alerts" are never written into the
                    // command.
                    if (!key.StartsWith("Printer Settings,Alerts"))
                    {
                        foreach (string pathPart in xPathParts)
                        {
                            nodeFound = false;

                            if (pathPart != null && pathPart != "")
                            {
                                // Only the current parent's children are candidates, so a group
                                // name that recurs under another branch is not reused here.
                                XmlNodeList xmlNodeList = parentNode.SelectNodes(pathPart.Trim());
                                // No such node exists under the current parent yet, so a new
                                // element is created there and becomes the parent for the next
                                // part.
                                if (xmlNodeList.Count == 0)
                                {
                                    childNode = parentNode.SelectSingleNode(pathPart.Trim());
                                    if (childNode == null)
                                    {
                                        childNode = xmlDocument.CreateElement(pathPart);
                                        attribute = xmlDocument.CreateAttribute("Name");
                                        attribute.Value = keyParts[i];
                                        childNode.Attributes.Append(attribute);

                                        // Only the last level, the Field, carries the value as its
                                        // text; Group elements hold only their Name attribute.
                                        if (childNode.Name == "Field")
                                        {
                                            childNode.InnerText = value;
                                        }
                                        parentNode.AppendChild(childNode);
                                        parentNode = childNode;
                                    }
                                }
                                else if (xmlNodeList.Count > 0)
                                {
                                    // Existing siblings with this element name are compared with
                                    // this level's key part through their Name attribute, and
                                    // every element this class creates has one.
                                    foreach (XmlNode node in xmlNodeList)
                                    {
                                        if (node.Attributes["Name"].Value == keyParts[i])
                                        {
                                            childNode = node;
                                            if (childNode == null)
                                            {
                                                childNode = xmlDocument.CreateElement(pathPart);
                                                attribute = xmlDocument.CreateAttribute("Name");
                                                attribute.Value = keyParts[i].Trim();
                                                childNode.Attributes.Append(attribute);

                                                if (childNode.Name == "Field")
                                                {
                                                    childNode.InnerText = value;
                                                    parentNode.AppendChild(childNode);
                                                    parentNode = childNode;
                                                    nodeFound = true;
                                                }
                                            }
                                            else if (childNode != null)
                                            {
                                                if (childNode.Attributes["Name"].Value != keyParts[i])
                                                {
                                                    parentNode = childNode.ParentNode;
                                                    childNode = xmlDocument.CreateElement(pathPart);
                                                    attribute = xmlDocument.CreateAttribute("Name");
                                                    attribute.Value = keyParts[i];
                                                    childNode.Attributes.Append(attribute);

                                                    if (childNode.Name == "Field")
                                                    {
                                                        childNode.InnerText = value;
                                                    }
                                                    parentNode.AppendChild(childNode);
                                                    parentNode = childNode;
                                                }
                                                else if (childNode.Attributes["Name"].Value == keyParts[i])
                                                {
                                                    // A matching Field counts as found only if its
                                                    // parent's Name equals the previous key part.
                                                    // Otherwise the loop stops and a new Field is
                                                    // appended under the current parent. When a Field is
                                                    // found, its text is left as it was first written.
                                                    if (childNode.Name == "Field")
                                                    {
                                                        if (childNode.ParentNode.Attributes["Name"].Value == keyParts[i - 1])
                                                        {
                                                            nodeFound = true;
                                                        }
                                                        else
                                                        {
                                                            nodeFound = false;
                                                            break;
                                                        }
                                                    }
                                                    // Moving the cursor into the matched element lets
                                                    // the next part reuse an existing Group, so settings
                                                    // with a shared prefix merge. For example, "A,B"
                                                    // followed by "A,C" gives one Group named A holding
                                                    // Fields B and C.
                                                    parentNode = childNode;
                                                    nodeFound = true;
                                                }
                                            }
                                        }

                                    }
                                    // No sibling had a matching Name, so a new element for this
                                    // part is appended beside them and becomes the cursor for the
                                    // next part.
                                    if (!nodeFound)
                                    {
                                        childNode = xmlDocument.CreateElement(pathPart);
                                        attribute = xmlDocument.CreateAttribute("Name");
                                        attribute.Value = keyParts[i];
                                        childNode.Attributes.Append(attribute);
                                        if (childNode.Name == "Field")
                                        {
                                            childNode.InnerText = value;
                                        }
                                        parentNode.AppendChild(childNode);
                                        parentNode = childNode;
                                    }
                                }
                                i++;
                            }
                        }
                        // The walk leaves the cursors inside the tree. Resetting parentNode to the
                        // document and childNode to null makes the next setting start from the
                        // root.
                        xPath = GetXPath(key);
                        i = 0;
                        xPathParts = xPath.Split('/');
                        keyParts = key.Split(',');
                        childNode = null;
                        parentNode = xmlDocument;
                        nodeFound = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the XPath formed using the given key
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>XPath corresponding to given key.</returns>
        private string GetXPath(string key)
        {
            string xPath = string.Empty;
            string[] keySplitArray = key.Split(',');
            // For example, "A,B,C" becomes "Group/Group/Field", and a key with no comma becomes
            // just "Field".
            for (int i = 0; i < keySplitArray.Length - 1; i++)
            {
                xPath += "Group/";
            }
            xPath += "Field";

            return xPath;
        }
    }
}
