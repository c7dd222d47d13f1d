using System.IO;
using System.Text.RegularExpressions;
using DallaTix.PrinterOperator;

namespace DallaTix.Task
{
    /// <summary>
    /// Base for tasks that copy a local file to the printer: the printer names its upload folder,
    /// accepts a request with the target path and size, then receives the file's bytes.
    /// </summary>
    abstract class UploadFileTask : PrinterTask
    {
        /// <summary>
        /// The local file to upload.
        /// </summary>
        protected string FilePath { get; private set; }

        protected UploadFileTask(IDevice device, string filePath)
            : base(device)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Returns the printer-side folder that uploaded files go to.
        /// </summary>
        protected string GetUploadedFilePath()
        {
            string response = PrinterAccessor.ExecuteCommand(Commands.PrepareUpgradeResourceQuery,
                Commands.PrepareUpgradeResourceResponse);
            VerifyResponseStatus(new ResponsePackage(response));
            return Regex.Match(response, Commands.PrepareUpgradeResourceResponse, RegexOptions.Singleline).Groups[1].Value;
        }

        protected void RequestUploadFile(string path)
        {
            RequestUpload(Commands.UploadFileRequestQuery, Commands.UploadFileResponse, path);
        }

        protected void UploadFile()
        {
            Upload(Commands.UploadFileResponse);
        }

        protected void RequestUploadFirmware(string path)
        {
            RequestUpload(Commands.UploadFWRequestQuery, Commands.UploadFWResponse, path);
        }

        protected void UploadFirmware()
        {
            Upload(Commands.UploadFWResponse);
        }

        /// <summary>
        /// Announces the printer-side path and the local file's size in bytes.
        /// </summary>
        private void RequestUpload(string query, string responsePattern, string path)
        {
            long size = new FileInfo(FilePath).Length;
            string command = string.Format(query, System.Security.SecurityElement.Escape(path), size);
            string response = PrinterAccessor.ExecuteCommand(command, responsePattern);
            VerifyResponseStatus(new ResponsePackage(response));
        }

        /// <summary>
        /// Sends the file's bytes unchanged.
        /// </summary>
        private void Upload(string responsePattern)
        {
            byte[] data = File.ReadAllBytes(FilePath);
            string response = PrinterAccessor.ExecuteCommand(data, responsePattern);
            VerifyResponseStatus(new ResponsePackage(response));
        }
    }
}
