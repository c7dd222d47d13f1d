/*
 * Task that sends a Testlabel command for the basic_config label through ExecuteCommand, with a
 * reply pattern that accepts any Status value.
 */
using DallaTix.Properties;
using DallaTix.PrinterOperator;
namespace DallaTix.Task
{
    internal class PrinterConfigPageTask : PrinterTask
    {
        #region Public Methods (2)

        public PrinterConfigPageTask(IDevice device)
            : base(device)
        {

        }

        public override void Work()
        {
            ExecuteCommand("<DevInfo Action=\"Testlabel\"><Label>basic_config</Label></DevInfo>\n", "<DevInfo Action=\"Testlabel\" Status=.+></DevInfo>");
        }

        #endregion Public Methods
    }
}
