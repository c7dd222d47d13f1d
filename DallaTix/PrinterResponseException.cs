/*
 * An exception carrying a ResponsePackage, from which one constructor builds the message.
 */
namespace DallaTix
{
    using System;

    [Serializable]
    class PrinterResponseException : Exception
    {
        public ResponsePackage ResponsePackage { get; set; }

        public PrinterResponseException() { }
        public PrinterResponseException(string message) : base(message) { }
        public PrinterResponseException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// The message is built from the package's Action, Status and Data, so a null package
        /// throws NullReferenceException. The other constructors leave ResponsePackage null.
        /// </summary>
        public PrinterResponseException(ResponsePackage responsePackage)
            : this(string.Format("Action: {0}, Status {1}, Error {2}",
                    responsePackage.Action, responsePackage.Status, responsePackage.Data))
        {
            ResponsePackage = responsePackage;
        }
    }

}
