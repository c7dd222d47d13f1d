/*
 * Connects to the printer, sets its localization, queries its system information and stores the
 * result in Result as a SystemInfo. The printer is disconnected in a finally block, so a failed
 * query or a failed localization step still releases the connection.
 */
using DallaTix.PrinterOperator;
using System;

namespace DallaTix.Task
{
    class GetPrinterInformationTask:PrinterTask
    {
        public GetPrinterInformationTask(IDevice device) : base(device)
        {
        }
        public override void Work()
        {
            try
            {
                ConnectPrinter();
                SetLocalization(SIMPLE_CHINESE_LANGUAGE);
                this.Result = GetPrinterInformation();
            }
            finally
            {
                DisconnectPrinter();
            }
        }

        protected SystemInfo GetPrinterInformation()
        {
            // The expected pattern matches only a reply with Status="OK" and at least one
            // character of body.
            string responseMessage = this.PrinterAccessor.ExecuteCommand(
                    "<DevInfo Action=\"SYSTEMINFO\"></DevInfo>\n",
                    "<DevInfo Action=\"SYSTEMINFO\" Status=\"OK\">.+</DevInfo>"
                );
            ResponsePackage responsePackage = new ResponsePackage(responseMessage);
            this.VerifyResponseStatus(responsePackage);
            string data = responsePackage.Data;
            // A reply that passes the status check but carries no data is still treated as an
            // error: it raises PrinterResponseException instead of building an empty SystemInfo.
            if (string.IsNullOrEmpty(data))
            {
                throw new PrinterResponseException("Empty printer information");
            }
            return new SystemInfo(data);
        }
    }
}
