/*
 * Asks the printer to feed a label, wrapped in the base class's connect, verify and disconnect
 * sequence.
 */
using System;
using DallaTix.PrinterOperator;

namespace DallaTix.Task
{
    class FeedLabelTask : PrinterTask
    {
        public FeedLabelTask(IDevice device)
            : base(device)
        {
        }

        public override void Work()
        {
            // The reply pattern accepts any status; the base call then throws unless the status is
            // OK.
            this.ExecuteCommand(
                "<DevInfo Action=\"FeedLabel\"></DevInfo>\n",
                "<DevInfo Action=\"FeedLabel\" Status=.+></DevInfo>");
        }
    }
}
