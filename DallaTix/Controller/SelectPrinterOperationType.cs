/*
 * Distinguishes two operations: choosing a printer or choosing a port.
 */
namespace DallaTix.Controller
{
	internal enum SelectPrinterOperationType
	{
		SelectPrinter,
		SelectPort
	}
}
