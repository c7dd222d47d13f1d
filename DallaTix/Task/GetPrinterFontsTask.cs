/*
 * Gathers the font files stored on the printer and the fonts installed in Windows in one task.
 * Work connects, sends a DevInfo GetFiles request for Font files and checks the reply status. It
 * then parses each child element of the reply into a PrinterFile and lists the installed Windows
 * fonts. The printer is disconnected in a finally block even if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DallaTix.PrinterOperator;
using DallaTix.Font;
using System.Xml;

namespace DallaTix.Task
{
    class GetPrinterFontsTask : PrinterTask
    {
        public GetPrinterFontsTask(IDevice device) : base(device) { }


        public override void Work()
        {
            try
            {
                ConnectPrinter();

                // Result is a two-element array with printer fonts first and Windows fonts second;
                // it stays unset if either step throws.
                this.Result = new object[] { GetPrinterFonts(), GetWindowsFonts() };
            }
            finally
            {
                DisconnectPrinter();
            }
        }

        private PrinterFile[] GetPrinterFonts()
        {
            string packages = String.Format("<DevInfo Action=\"GetFiles\">" +
                                            "<File Type=\"{0}\">" +
                                            "</File></DevInfo>\n",
                                            "Font");
            
            string responsePattern = "<DevInfo Action=\"GetFiles\" Status=\".+\">.*</DevInfo>";
            string responseResult = PrinterAccessor.ExecuteCommand(packages, responsePattern);
            ResponsePackage response = new ResponsePackage(responseResult);
            VerifyResponseStatus(response);

            return ParseFonts(responseResult);
        }

        private PrinterFile[] ParseFonts(string result)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(result);
            // The first child of the document is taken as the DevInfo root, and each of its
            // children becomes one PrinterFile.
            XmlNode mainNode = xmlDoc.ChildNodes[0];

            List<PrinterFile> fonts = new List<PrinterFile>();

            foreach (XmlNode node in mainNode.ChildNodes)
            {
                // All five attributes must be present: a missing one gives a null attribute whose
                // Value throws NullReferenceException. Size is kept as text.
                string name = node.Attributes["Name"].Value;
                string path = node.Attributes["Path"].Value;
                string type = node.Attributes["Type"].Value;
                string size = node.Attributes["Size"].Value;
                string location = node.Attributes["Location"].Value;

                fonts.Add(new PrinterFile(){ Name = name, Path = path, Type = type, Size = size, Location = location});
            }

            return fonts.ToArray();
        }

        private FontInformation[] GetWindowsFonts()
        {
            InstalledFonts installedFonts = new InstalledFonts();
            return installedFonts.ToArray();
        }
    }
}
