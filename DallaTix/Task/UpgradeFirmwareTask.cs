using System;
using System.Text.RegularExpressions;
using System.Windows;
using DallaTix.Properties;
using DallaTix.PrinterOperator;

namespace DallaTix.Task
{
    /// <summary>
    /// Uploads a firmware file, then asks the printer to install it as the Kernel resource.
    /// </summary>
    internal class UpgradeFirmwareTask : UploadFileTask
    {
        public UpgradeFirmwareTask(IDevice device, string firmwareFilePath)
            : base(device, firmwareFilePath)
        {
        }

        public override void Work()
        {
            try
            {
                ConnectPrinter();

                //Set General Language to English to solve uploaded file path.
                SetLocalization(ENGLISH_LANGUAGE);

                // Only the file name is kept; the printer-side directory comes from
                // GetUploadedFilePath, which is resolved after the language is set to English.
                string fileName = System.IO.Path.GetFileName(FilePath);
                string uploadedFilePath = GetUploadedFilePath() + "/" + fileName;
                RequestUploadFirmware(uploadedFilePath);

                UploadFirmware();
                UpgradeResourceOnPrinter("Kernel", uploadedFilePath);

                //After update firmware, we suggest the user to restart this utility.
                MessageBox.Show(Resources.REBOOT_UTILITY, Resources.QUERY);
            }
            finally
            {
                // Runs even when an upgrade step throws, so the connection is always released.
                DisconnectPrinter();
            }
        }

        /// <summary>
        /// After upload firmware file, request printer upgrades firmware.
        /// </summary>
        /// <param name="path">resource path.</param>
        private void UpgradeResourceOnPrinter(string resourceType, string path)
        {
            string command = String.Format("<DevInfo Action=\"UpgradeResource\"><ResourceName>{0}</ResourceName><Path>{1}</Path></DevInfo>\n", resourceType, path);
            string pattern = "<DevInfo Action=\"UpgradeResource\".+</DevInfo>";

            // Waits up to 10000 ms for a reply matching the UpgradeResource DevInfo element.
            string response = PrinterAccessor.ExecuteCommand(command, pattern, 10000);

            //Analyze to judge whether the app task is successful.
            pattern = "<DevInfo Action=\"UpgradeResource\"><Message>(?<msg>.+)</Message></DevInfo>";
            Match tempMatch = Regex.Match(response, pattern, RegexOptions.Singleline);
            string resultStr = tempMatch.Groups["msg"].Value;
            // Any reply other than this exact message counts as a rejection, including one whose
            // Message element is missing, because the group value is then empty.
            if (resultStr != "Upgrading the resource")
            {
                throw new Exception(Resources.UPGRADE_FIRMWARE_FAILURE);
            }
        }
    }
}
