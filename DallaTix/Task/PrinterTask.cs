/*
 * Shared protocol for talking to a printer device with the DevInfo XML command set. The
 * constructor builds an accessor for the device. ConnectPrinter opens the link, sends an escape
 * handshake and then RQ_CONN. DisconnectPrinter sends END_CONN and closes the link, but only once
 * a connect has succeeded. Single-command tasks call ExecuteCommand, which brackets one command
 * with connect and disconnect; longer tasks call the steps themselves. Every reply goes through
 * VerifyResponseStatus, which throws for any status other than OK.
 */
using System;
using System.Threading;
using DallaTix.PrinterOperator;
using log4net;

namespace DallaTix.Task
{
    abstract class PrinterTask : CommonTask
    {
        #region Protected Constants

        protected const string ENGLISH_LANGUAGE = "English";

        protected const string SIMPLE_CHINESE_LANGUAGE = "Chinese (Simplified)";

        #endregion Protected Constants

        #region Public Properties

        /// <summary>
        /// Set by a derived task's Work; it stays null until a task stores a value.
        /// </summary>
        public object Result { get; protected set; }

        #endregion Public Properties

        #region Protected Properties

        protected ILog Log { get; private set; }

        protected IDevice Device { get; private set; }

        protected PrinterAccessor PrinterAccessor { get; private set; }

        #endregion Protected Properties

        #region Private Fields

        /// <summary>
        /// Becomes true after a successful handshake. DisconnectPrinter returns without doing
        /// anything while it is false.
        /// </summary>
        private bool _connected;

        #endregion Private Fields

        #region Protected Methods

        protected PrinterTask(IDevice device)
        {
            this.Result = null;
            this.Device = device;
            this.PrinterAccessor = PrinterAccessor.CreatePrinterAccessor(this.Device);
            this.Log = LogManager.GetLogger(typeof(PrinterTask));
            this._connected = false;
        }

        /// <summary>
        /// Opens the link, then needs an OK reply to RQ_CONN; any other status throws
        /// PrinterResponseException after the link is closed again.
        /// </summary>
        protected void ConnectPrinter()
        {
            Device.Connect();

            try
            {
                // Raw escape-sequence handshake sent before the XML exchange; the reply must match
                // ".*Connected".
                PrinterAccessor.ExecuteCommand("\x1B{_CLC:HCD}\r\n", ".*Connected", 5000, 2000, 200);

                var responseMessage = this.PrinterAccessor.ExecuteCommand(
                    "<DevInfo Action=\"RQ_CONN\"></DevInfo>\n",
                    "<DevInfo Action=\"ACK_CONN\" Status=\".+\"></DevInfo>");
                var responsePackage = new ResponsePackage(responseMessage);
                this.Log.Info("Connect result is " + responsePackage.Status);
                this.VerifyResponseStatus(responsePackage);
            }
            catch
            {
                Device.Disconnect();
                throw;
            }

            // Set only once the handshake passed, so a failed connect makes DisconnectPrinter do
            // nothing; the link was already closed above.
            this._connected = true;
        }

        /// <summary>
        /// The language text is placed in a Language element. For example, SIMPLE_CHINESE_LANGUAGE
        /// yields &lt;Language&gt;Chinese (Simplified)&lt;/Language&gt;. Any status other than OK
        /// throws.
        /// </summary>
        protected void SetLocalization(string language)
        {
            var command = string.Format(
                "<DevInfo Action=\"SetLocalization\"><Language>{0}</Language></DevInfo>\n", language);
            var message = this.PrinterAccessor.ExecuteCommand(
                command,
                "<DevInfo Action=\"SetLocalization\" Status=\".+\"></DevInfo>");
            var packageEntity = new ResponsePackage(message);
            this.Log.Info("Set localization result is " + packageEntity.Status);
            this.VerifyResponseStatus(packageEntity);
        }

        /// <summary>
        /// Best effort: failures while sending END_CONN are swallowed, and the finally closes the
        /// device link whatever happens.
        /// </summary>
        protected void DisconnectPrinter()
        {
            if (!_connected)
            {
                return;
            }

            try
            {
                // The reply pattern accepts any Dev element that carries a status, not only an
                // END_CONN reply.
                this.PrinterAccessor.ExecuteCommand(
                    "<DevInfo Action=\"END_CONN\"></DevInfo>\n",
                    "<Dev.+\\s+Status=\".+\"></DevInfo>",
                    2000,
                    1000,
                    200);

                // A fixed one-second pause after END_CONN before the link is closed.
                Thread.Sleep(1000);
            }
            catch (Exception)
            {
            }
            finally
            {
                Device.Disconnect();
            }
        }

        /// <summary>
        /// Uses a timeout of 20000 through the three-argument overload.
        /// </summary>
        protected void ExecuteCommand(string command, string pattern)
        {
            ExecuteCommand(command, pattern, 20000);
        }

        /// <summary>
        /// Opens a full session for one command: connect, send, require OK, then disconnect in
        /// finally. The link is closed even when the connect, the command or the status check
        /// throws.
        /// </summary>
        protected void ExecuteCommand(string command, string pattern, int timeout)
        {
            try
            {
                this.ConnectPrinter();

                var message = this.PrinterAccessor.ExecuteCommand(command, pattern, timeout);
                var package = new ResponsePackage(message);
                VerifyResponseStatus(package);
            }
            finally
            {
                this.DisconnectPrinter();
            }
        }

        protected void VerifyResponseStatus(ResponsePackage responsePackage)
        {
            // The comparison is exact and case-sensitive, so "ok" or "Busy" both throw
            // PrinterResponseException carrying the package.
            if (responsePackage.Status != "OK")
            {
                throw new PrinterResponseException(responsePackage);
            }
        }

        /// <summary>
        /// Sleeps 30 s, then makes up to 24 connect attempts with a 5 s pause after each failure.
        /// If every attempt fails, that is 30 + 24 × 5 = 150 s of sleeping, plus the time the
        /// attempts take, before PrinterRebootException. A successful connect is followed at once
        /// by a disconnect, and the method returns.
        /// </summary>
        protected void WaitForPrinterReboot()
        {
            this.Log.Info(string.Format("Sleep {0} seconds", 30));
            Thread.Sleep(1000 * 30);

            for (int i = 0; i < 24; i++)
            {
                try
                {
                    this.Log.Info("Try to connect printer...");
                    this.ConnectPrinter();
                    this.Log.Info("Succeed to connect printer.");
                    this.DisconnectPrinter();
                }
                catch (Exception)
                {
                    this.Log.Info(
                        string.Format(
                        "Can't connect printer, wait {0} seconds before retry", 5));
                    Thread.Sleep(1000 * 5);
                    continue;
                }

                return;
            }

            this.Log.Error("Reboot timeout");
            throw new PrinterRebootException();
        }

        #endregion Protected Methods
    }
}
