/*
 * Reads the printer's "Printer Settings" configuration group and stores it in Result as a
 * SettingsInfo. Work connects, sets the printer's language to Simplified Chinese, then queries.
 * The disconnect runs in finally, so a failure at any step still ends the session.
 */
using System;
using DallaTix.PrinterOperator;

namespace DallaTix.Task
{
    class GetPrinterSettingTask : PrinterTask
    {
        public GetPrinterSettingTask(IDevice device)
            : base(device)
        {
        }

        public override void Work()
        {
            try
            {
                this.ConnectPrinter();

                this.SetLocalization(SIMPLE_CHINESE_LANGUAGE);

                this.Result = this.GetPrinterSetting();
            }
            finally
            {
                this.DisconnectPrinter();
            }
        }

        /// <summary>
        /// Sends its command straight through the accessor, so it relies on Work having connected
        /// first. It still verifies the status, and a null or empty data body throws
        /// PrinterResponseException instead of producing an empty SettingsInfo.
        /// </summary>
        protected SettingsInfo GetPrinterSetting()
        {
            string printerSettings = this.PrinterAccessor.ExecuteCommand(
                "<DevInfo Action=\"GetConfig\"><Group Name=\"Printer Settings\"></Group></DevInfo>\n",
                "<DevInfo Action=\"GetConfig\" Status=\"OK\">.+</DevInfo>");
            var packageEntity = new ResponsePackage(printerSettings);
            VerifyResponseStatus(packageEntity);
            String xmlString = packageEntity.Data;
            if (xmlString == null || xmlString.Equals(string.Empty))
            {
                throw new PrinterResponseException("Empty printer settings");
            }

            return new SettingsInfo(xmlString);
        }
    }
}
