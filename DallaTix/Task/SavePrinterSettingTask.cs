using DallaTix.PrinterOperator;

namespace DallaTix.Task
{
    /// <summary>
    /// Sends a SetConfig command holding the changed printer settings.
    /// </summary>
    class SavePrinterSettingTask : PrinterTask
    {
        private string _command;

        public SavePrinterSettingTask(IDevice device, string command)
            : base(device)
        {
            _command = command;
        }

        public override void Work()
        {
            try
            {
                this.ConnectPrinter();
                this.SetLocalization(ENGLISH_LANGUAGE);
                // The command goes out as given; the reply must match SetConfigResponse and carry
                // the status OK.
                string result = PrinterAccessor.ExecuteCommand(_command, Commands.SetConfigResponse);
                VerifyResponseStatus(new ResponsePackage(result));
            }
            finally
            {
                this.DisconnectPrinter();
            }
        }
    }
}
