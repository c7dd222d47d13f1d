/*
 * Runs a printer search in Work and exposes the found devices through Devices, which is null until
 * Work runs.
 */
using DallaTix.PrinterOperator;
using System.Collections.Generic;

namespace DallaTix.Task
{
    class SearchPrintersTask:CommonTask
    {
        public ICollection<IDevice> Devices
        {
            get;
            private set;
        }
        public override void Work()
        {
            Devices = PrinterSearcher.GetAllPrinters();
        }
    }
}
