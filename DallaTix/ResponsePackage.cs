/*
 * Turns a printer's XML reply into Action, Status and Data strings. The raw text is first repaired
 * so XmlDocument can load it: the declaration is stripped, the first unquoted Status value is
 * quoted, and icon and image path fragments are cut. Action and Status come from the root's
 * attributes, and Data is the root's inner XML without a surrounding Message element.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;

namespace DallaTix
{
    class ResponsePackage
    {
        #region Fields (1)

        private const string XML_DECLARATION_PATTERN = "<\\?xml version=\"1\\.0\" encoding=\"UTF-8\"\\?>\\n";
        private XmlDocument _document = new XmlDocument();

        #endregion Fields

        #region Properties (3)

        public string Action { get; private set; }

        public string Data { get; private set; }

        public string Status { get; private set; }

        #endregion Properties

        #region Constructors (1)

        public ResponsePackage(string response)
        {
            string newResponse = RemoveXmlDeclaration(response);
            newResponse = WrapStatusWithQuotationMarks(newResponse);
            newResponse = RemoveInvalidXmlMark(newResponse, "<PrinterIconPath>.+<PrinterIconPath>");
            newResponse = RemoveInvalidXmlMark(newResponse, "<PrinterImagePath>.+<PrinterImagePath>");
            _document.LoadXml(newResponse);
            Action = _document.DocumentElement.Attributes["Action"].InnerText;
            Status = _document.DocumentElement.Attributes["Status"].InnerText;
            Data = _document.DocumentElement.InnerXml;
            // 9 and 10 are the lengths of "<Message>" and "</Message>"; for example
            // "<Message>OK</Message>" leaves "OK". Each end is checked on its own.
            if (Data.StartsWith("<Message>"))
            {
                Data = Data.Substring(9);
            }
            if (Data.EndsWith("</Message>"))
            {
                Data = Data.Substring(0, Data.Length - 10);
            }
        }

        #endregion Constructors

        #region Private Methods (3)

        /// <summary>
        /// Only an exact declaration with double quotes and a trailing newline is removed, and only
        /// its first occurrence.
        /// </summary>
        private string RemoveXmlDeclaration(string xml)
        {
            Regex reg = new Regex(XML_DECLARATION_PATTERN, RegexOptions.Singleline);
            Match match = reg.Match(xml);
            if (match.Success)
            {
                return xml.Remove(match.Index, match.Length);
            }
            else
            {
                return xml;
            }
        }

        private string WrapStatusWithQuotationMarks(string source)
        {
            // Find Status attribute of the first tag, we know it has no quotation mark.
            string result = source;

            // The class excludes '>', '^' and the quote, so in <DevInfo Status=OK> the match is
            // Status=OK with length 9; skipping the 7 characters of "Status=" yields OK, rebuilt
            // as Status="OK".
            Regex reg = new Regex("Status=[^>^\"]+");
            Match match = reg.Match(source);
            if (match.Success)
            {
                result = source.Substring(0, match.Index)
                        + "Status=\""
                        + source.Substring(match.Index + 7, match.Length - 7)
                        + "\""
                        + source.Substring(match.Index + match.Length);
            }
            return result;
        }

        private static string RemoveInvalidXmlMark(string xml, string regexString)
        {
            Regex reg = new Regex(regexString);
            Match match = reg.Match(xml);
            // With no match, Index and Length are both 0 and the text comes back unchanged;
            // without Singleline the greedy .+ stays on one line.
            return xml.Substring(0, match.Index) + xml.Substring(match.Index + match.Length);
        }

        #endregion Private Methods
    }
}
