using DallaTix.Properties;
using DallaTix.PrinterOperator;
using System.Windows;
namespace DallaTix.Task
{
    internal class RebootPrinterTask : PrinterTask
    {
        #region Public Methods (2)

        public RebootPrinterTask(IDevice device)
            : base(device)
        {

        }

        /// <summary>
        /// No response pattern is passed, so the restart is not confirmed; the printer is
        /// disconnected even when a step throws.
        /// </summary>
        public override void Work()
        {
            try
            {
                ConnectPrinter();
                SetLocalization(ENGLISH_LANGUAGE);
                PrinterAccessor.ExecuteCommand("<DevInfo Action=\"Restart\"></DevInfo>\n", null, 5000);
                MessageBox.Show(Resources.REBOOT_PRINTER, Resources.QUERY);
            }
            finally
            {
                DisconnectPrinter();
            }
        }

        #endregion Public Methods
    }
}
