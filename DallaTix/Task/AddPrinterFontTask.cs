/*
 * Uploads a local font file to the printer and installs it there as a font, reusing the base
 * task's upload steps. Work connects, uploads under the file's own name, then installs from that
 * same path.
 */
using DallaTix.PrinterOperator;
using System.IO;

namespace DallaTix.Task
{
    class AddPrinterFontTask : UploadFileTask
    {
        public AddPrinterFontTask(IDevice device, string fontFileName) : base(device, fontFileName)
        {
        }

        override public void Work()
        {
            try
            {
                ConnectPrinter();
                SetLocalization(ENGLISH_LANGUAGE);
                string fileName = Path.GetFileName(FilePath);
                // The printer-side path joins the upload directory and the local file name with a
                // forward slash, e.g. C:\fonts\a.ttf with directory /up gives /up/a.ttf.
                string filePath = GetUploadedFilePath() + @"/" + fileName;
                RequestUploadFile(filePath);
                UploadFile();
                InstallFile(filePath);
            }
            finally
            {
                // Runs even when a step throws, so the connection is released on failure.
                DisconnectPrinter();
            }
        }

        private void InstallFile(string filePath)
        {
            // The path is XML-escaped so quotes or ampersands cannot break the Path attribute.
            string command = string.Format(
                "<DevInfo Action=\"InstallFiles\">" +
                "<File Type=\"{0}\" Path=\"{1}\">" +
                "</File>" +
                "</DevInfo>\n",
                "Font", System.Security.SecurityElement.Escape(filePath));
            // The second argument is a regex the reply is checked against; "Status=.+" accepts any
            // status value, and a status other than OK then throws.
            string response = PrinterAccessor.ExecuteCommand(command,
                                           "<DevInfo Action=\"InstallFiles\" Status=.+>" +
                                           "</DevInfo>");
            VerifyResponseStatus(new ResponsePackage(response));
        }
    }
}
