/*
 * Builds a SelectPrinterWindowController in Work and exposes it through Controller, which stays
 * null until Work has run and can be set only by this class.
 */
using DallaTix.Controller;
using DallaTix.PrinterOperator;
using log4net;
using System.Threading.Tasks;
using System.Windows;


namespace DallaTix.Task
{
    class CreateSelectPrinterWindowControllerTask:CommonTask
    {
        public SelectPrinterWindowController Controller
        {
            get;
            private set;
        }

        public override void Work()
        {
            this.Controller = new SelectPrinterWindowController();
        }
    }
}
