/*
 * Base class for sending a command to a printer and waiting for a reply that matches a regular
 * expression. CreatePrinterAccessor picks the USB, serial or network subclass from the device's
 * port type and passes on any port settings the device carries. The string ExecuteCommand
 * overloads fill in default timeouts and encode to UTF-8 before reaching the abstract byte
 * overload that subclasses implement. Subclasses read raw chunks into the shared _readBuffer
 * through ReadResponse(int), while ReadResponse(pattern, ...) joins those chunks until the pattern
 * matches or the overall time runs out.
 */
using DallaTix.Model;
using DallaTix.PrinterOperator;
using log4net;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace DallaTix
{
    internal abstract class PrinterAccessor
    {
        #region Constants

        /// <summary>
        /// All timeouts are in milliseconds; the response wait is checked against
        /// TotalMilliseconds.
        /// </summary>
        protected const int DEFAULT_SEND_TIMEOUT = 45000;
        protected const int DEFAULT_RESPONSE_TIMEOUT = 35000;
        protected const int DEFAULT_RESPONSE_INTERVAL_TIMEOUT = 15000;

        /// <summary>
        /// Size of each raw read; a reply longer than this arrives over several reads.
        /// </summary>
        protected const int EACH_SIZE_TO_READ = 4096;

        #endregion

        #region Properties

        public DallaTix.PrinterOperator.IDevice Device { get; set; }

        #endregion

        #region Static methods

        public static PrinterAccessor CreatePrinterAccessor(IDevice device)
        {
            PrinterAccessor accessor = null;
            switch (device.PortType)
            {
                case ConnectionType.USB: accessor = new USBPrinterAccessor(); break;
                case ConnectionType.COM: 
                    ComPrinterAccessor comAccessor = new ComPrinterAccessor();
                    // Serial parameters and port name are applied only when the device implements
                    // IExtraPortSetting; otherwise the accessor keeps its own defaults.
                    IExtraPortSetting extraSetting = device as IExtraPortSetting;
                    if (extraSetting != null)
                    {
                        IComPortSetting comSetting = extraSetting.ComPortSetting;
                        comAccessor.SetSerialInfo(comSetting.BaudRate, comSetting.DataBits, comSetting.Parity, comSetting.StopBits);
                        comAccessor.SetComPortName(comSetting.ComPort);
                    }

                    accessor = comAccessor;

                    break;
                case ConnectionType.NETWORK: 
                    
                    PrinterOperator.NetworkPrinterAccessor networkAccessor = new PrinterOperator.NetworkPrinterAccessor();
                    IExtraPortSetting networkExtraSetting = device as IExtraPortSetting;
                    if(networkExtraSetting != null)
                    {
                        INetworkSetting networkSetting = networkExtraSetting.NetworkSetting;
                        networkAccessor.SetNetworkSetting(networkSetting);
                    }
                    accessor = networkAccessor;

                    break;
            }

            // Every accessor gets the device, which USBPrinterAccessor uses to open its
            // SymbolicLink.
            accessor.Device = device;

            return accessor;
        }

        #endregion

        protected ILog _log = LogManager.GetLogger(typeof(PrinterAccessor));
        /// <summary>
        /// Shared between the two ReadResponse overloads: the abstract one fills it and returns the
        /// count, and the other one copies that many bytes out.
        /// </summary>
        protected byte[] _readBuffer = new byte[EACH_SIZE_TO_READ];

        protected PrinterAccessor()
        {
        }

        public abstract string ExecuteCommand(byte[] command, string responsePattern,
            int sendTimeOut, int responseTimeOut, int responseIntervalTimeOut);

        /// <summary>
        /// Implementations must fill _readBuffer, return the byte count and throw on timeout or
        /// error, as the USB version does.
        /// </summary>
        protected abstract int ReadResponse(int timeout);

        #region Public methods

        public string ExecuteCommand(string command, string responsePattern)
        {
            return ExecuteCommand(command, responsePattern, DEFAULT_SEND_TIMEOUT);
        }

        public string ExecuteCommand(string command, string responsePattern, int sendTimeOut)
        {
            _log.Info(String.Format("To send command {0}", command));
            // Only this overload logs the command text; the byte overload and the three-timeout
            // string overload do not.
            return ExecuteCommand(command, responsePattern, sendTimeOut, DEFAULT_RESPONSE_TIMEOUT, DEFAULT_RESPONSE_INTERVAL_TIMEOUT);
        }

        public string ExecuteCommand(string command, string responsePattern,
            int sendTimeOut, int responseTimeOut, int responseIntervalTimeOut)
        {
            Byte[] commandBytes = System.Text.Encoding.UTF8.GetBytes(command);
            return ExecuteCommand (commandBytes, responsePattern, sendTimeOut, responseTimeOut, responseIntervalTimeOut);
        }

        public string ExecuteCommand(Byte[] command, string responsePattern)
        {
            return ExecuteCommand(command, responsePattern, DEFAULT_SEND_TIMEOUT, DEFAULT_RESPONSE_TIMEOUT, DEFAULT_RESPONSE_INTERVAL_TIMEOUT);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Accumulates chunks in a MemoryStream and decodes the whole stream after each read, so a
        /// reply split across reads still matches.
        /// </summary>
        protected string ReadResponse(string responsePattern, int responseTimeOut,
            int responseIntervalTimeOut)
        {
            Regex regexPattern = null;
            System.IO.MemoryStream memory = new System.IO.MemoryStream();
            _log.Info("To read response");
            if (!String.IsNullOrEmpty(responsePattern))
            {
                regexPattern = new Regex(responsePattern, RegexOptions.Singleline);
            }


            // The overall deadline counts from before the first read.
            DateTime firstReadTime = DateTime.Now;

            while (true)
            {
                try
                {
                    // Each read waits up to responseIntervalTimeOut, and the overall limit is
                    // checked only after a read returns without a match. With the defaults, a read
                    // returning at 34,900 ms can be followed by one more that lasts up to 15,000
                    // ms, so the wait can approach 50 seconds.
                    int readNum = ReadResponse(responseIntervalTimeOut);
                    memory.Write(_readBuffer, 0, readNum);
                    if (regexPattern != null)
                    {
                        // Only the bytes written so far are decoded, not the buffer's unused
                        // capacity.
                        string currentResponse = System.Text.Encoding.UTF8.GetString(memory.GetBuffer(), 0, (int)memory.Length);
                        Match matchResult = regexPattern.Match(currentResponse);
                        if (matchResult.Success == true)
                        {
                            string matchString = matchResult.Value;
                            _log.Info(String.Format("Response matches: {0}", matchString));
                            // Only the matched text is returned; any bytes before or after it in
                            // the stream are dropped.
                            return matchString;
                        }
                        else
                        {
                            _log.Info("Response string doesn't match pattern");
                        }
                    }
                    else
                    {
                        // Without a pattern, a single read is made and an empty string is
                        // returned.
                        _log.Info("No need to match");
                        break;
                    }
                }
                catch (Exception e)
                {
                    // With a pattern, read errors, timeouts included, reach the caller; without
                    // one they are ignored and an empty string is returned.
                    if (regexPattern != null)
                    {
                        throw e;
                    }
                    else
                    {
                        break;
                    }
                }

                TimeSpan duration = DateTime.Now - firstReadTime;
                // responseTimeOut is in milliseconds, as everywhere else.
                if (duration.TotalMilliseconds > responseTimeOut)
                {
                    throw new TimeoutException("Read response timeout");
                }
            }
            return String.Empty;
        }

        #endregion
    }
}
