/*
 * Talks to a USB printer through a Win32 file handle. Each ExecuteCommand opens the device path
 * exclusively, writes the command, optionally reads the reply through the base class's pattern
 * loop, and always cancels pending I/O and closes the handle. SendCommand and ReadResponse(int)
 * map Win32 return codes to exceptions, and a timeout code becomes TimeoutException.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.IO;


namespace DallaTix
{
    internal class USBPrinterAccessor : PrinterAccessor
    {
        /// <summary>
        /// Valid only during one ExecuteCommand call; SendCommand and ReadResponse use it in
        /// between.
        /// </summary>
        IntPtr _hPrinter;

        public override string ExecuteCommand(byte[] command, string responsePattern,
            int sendTimeOut, int responseTimeOut, int responseIntervalTimeOut)
        {

            // FileShare.None opens the device exclusively, so the open fails if another handle to
            // the device is held.
            _hPrinter = Win32File.CreateFile(Device.SymbolicLink,
                                                       FileAccess.ReadWrite, 
                                                        FileShare.None,
                                                       IntPtr.Zero, 
                                                        FileMode.Open, 
                                                        (FileAttributes)0x40000000, IntPtr.Zero);
                       // On failure nothing has been sent and the finally block is not reached.
                       if (_hPrinter == Win32File.INVALID_HANDLE_VALUE)
                       {
                           throw new Exception(String.Format("Can't open printer handle {0}", Device.SymbolicLink));
                       }

            try
            {
                SendCommand(command, sendTimeOut);

                // With no pattern, this returns null right after sending, not the empty string the
                // base read loop returns.
                if (String.IsNullOrEmpty(responsePattern))
                {
                    return null;
                }
                return ReadResponse(responsePattern, responseTimeOut, responseIntervalTimeOut);
            }
            catch (Exception e)
            {
                throw(e);
            }
          
            finally
            {
                // Pending I/O is cancelled before the close on every exit path, including
                // exceptions and early returns.
                Win32File.CancelIo(_hPrinter);
                Win32File.CloseHandle(_hPrinter);
                
            }
        }

        protected override int ReadResponse(int timeout)
        {
            UInt32 readLength = 0;
            int retCode = Win32File.ReadResponse(_hPrinter,
                                                        _readBuffer,
                                                        (UInt32)_readBuffer.Length,
                                                        out readLength, timeout);
            switch (retCode)
            {
                case Win32File.ERROR_SUCCESS:
                    // A success code with zero bytes counts as a timeout, so the base loop does
                    // not keep polling an empty device.
                    if (readLength <= 0)
                    {
                        throw new TimeoutException("Read response length is 0");
                    }
                    break;
                // These exceptions propagate out of the base read loop because a pattern is always
                // set when it calls here.
                case Win32File.ERROR_TIMEOUT: throw new TimeoutException("Read response timeout");
                default: throw new Exception(String.Format("ReadResponse return error {0}", retCode));
            }
            return (int)readLength;
        }

        #region Private methods

        private void SendCommand(byte[] command, int timeout)
        {
            uint sentLength = 0;
            int retCode = Win32File.WriteCommand(_hPrinter, command,
                                                              (UInt32)command.Length, out sentLength, timeout);
            switch (retCode)
            {
                case Win32File.ERROR_SUCCESS: break;
                case Win32File.ERROR_TIMEOUT: throw new TimeoutException("Write command timeout");
                default: throw new Exception(String.Format("WriteCommand return error {0}", retCode));
            }


            // A short write counts as failure even when the call returned success, for example 10
            // of 12 bytes sent.
            if (sentLength != command.Length)
            {
                throw new Exception("Not all command data is sent.");
            }

            _log.Info("Finish sending");
        }

        #endregion
    }
}
