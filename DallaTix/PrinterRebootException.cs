/*
 * An exception that can carry a ResponsePackage, assigned through its property because no
 * constructor sets it.
 */
namespace DallaTix
{
    using System;

    [Serializable]
    class PrinterRebootException : Exception
    {
        public ResponsePackage ResponsePackage { get; set; }

        public PrinterRebootException() { }
        public PrinterRebootException(string message) : base(message) { }
        public PrinterRebootException(string message, Exception inner) : base(message, inner) { }
    }
}
