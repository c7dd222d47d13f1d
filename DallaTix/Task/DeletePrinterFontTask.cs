/*
 * Deletes one font file from a printer by sending a DeleteFiles command that names the font's
 * path, then waits for a DeleteFiles reply with any Status value.
 */
using DallaTix.PrinterOperator;
using System;

namespace DallaTix.Task
{
    class DeletePrinterFontTask : PrinterTask
    {
        PrinterFile _font;
        public DeletePrinterFontTask(IDevice device, PrinterFile font) : base(device)
        {
            this._font = font;
        }
        public override void Work()
        {
            // The path is XML-escaped so that characters such as &, < or quotes cannot break the
            // Path attribute.
            string command = string.Format("<DevInfo Action=\"DeleteFiles\" All=\"False\"><File Type=\"Font\" Path=\"{0}\"></File></DevInfo>\n", System.Security.SecurityElement.Escape(_font.Path));
            ExecuteCommand(command, "<DevInfo Action=\"DeleteFiles\" Status=.+></DevInfo>");
        }
    }
}
