/*
 * Runs the printer's test feed as one bracketed command. The reply pattern accepts any status, and
 * the base class then rejects anything but OK.
 */
using System;
using DallaTix.PrinterOperator;

namespace DallaTix.Task
{
    class TestFeedTask : PrinterTask
    {
        public TestFeedTask(IDevice device)
            : base(device)
        {
        }

        public override void Work()
        {
            this.ExecuteCommand(
                "<DevInfo Action=\"Testfeed\"></DevInfo>\n",
                "<DevInfo Action=\"Testfeed\" Status=.+></DevInfo>");
        }
    }
}
