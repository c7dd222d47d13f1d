/*
 * Gathers the installed printers and the printer ports when it is built, tracks whether the user
 * is picking a printer or a port and which one, and raises PropertyChanged so bound controls
 * refresh. Changing the port index, the COM port name, the mode or the network IP re-raises
 * IsCurrentSettingValid, so the view's OK state stays current. SelectedDevice hands back the
 * chosen entry from whichever list the mode points at.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using DallaTix;
using DallaTix.Task;
using DallaTix.Model;
using DallaTix.PrinterOperator;

namespace DallaTix.Controller
{
    internal class SelectPrinterWindowController : INotifyPropertyChanged
    {
        private int _selectedPrinterIndex;
        private int _selectedPortIndex;
        private SelectPrinterOperationType _operationType;
        /// <summary>
        /// Holds the last port in PrinterPorts for which IsCOMPort() is true; ComPortName reads and
        /// writes through it, so that property needs such a port to exist.
        /// </summary>
        private IDevice _comPort;

        public List<IDevice> Printers { get; private set; }
        public List<IDevice> PrinterPorts { get; private set; }
        public int SelectedPrinterIndex
        {
            get { return _selectedPrinterIndex; }
            set
            {
                _selectedPrinterIndex = value;
                // Printer mode is valid only with a printer selected, so OK follows the selection.
                Notify("IsCurrentSettingValid");
            }
        }
        public int SelectedLanguageIndex { get; set; }

        public int SelectedPortIndex
        {
            get { return _selectedPortIndex; }
            set 
            {
                _selectedPortIndex = value;
                // SelectingComPort and SelectingNetworkPort are computed from the port index, so
                // they are re-announced along with it.
                Notify("SelectingComPort");
                Notify("SelectingNetworkPort");
                Notify("IsCurrentSettingValid");
            }
        }

        #region network
        public string ComPortName
        {
            get { return (_comPort as IExtraPortSetting).ComPortSetting.ComPort; }
            set
            {
                (_comPort as IExtraPortSetting).ComPortSetting.ComPort = value;
                Notify("IsCurrentSettingValid");
            }
        }

		public IComPortSetting ComPortSetting { get; private set; }

        public INetworkSetting NetworkSetting { get; private set; }
        #endregion

        public SelectPrinterOperationType OperationType
        {
            get { return _operationType; }
            set 
            {
                _operationType = value;
                Notify("IsCurrentSettingValid");
            }
        }

        #region  property for view
        public bool SelectingComPort
        {
            // Indexes PrinterPorts directly, so SelectedPortIndex must be in range; with no ports
            // it is -1.
            get { return PrinterPorts[SelectedPortIndex].IsCOMPort(); }
        }

        public bool SelectingNetworkPort
        {
            get { return PrinterPorts[SelectedPortIndex].IsNetworkPort(); }
        }

        public bool IsCurrentSettingValid
        {
            get 
            {
                // Printer mode only needs a selection. Port mode needs a selected port, and an IP
                // for a network port or a name for a COM port. Any other port kind counts as valid.
                if (OperationType == SelectPrinterOperationType.SelectPrinter)
                {
                    return SelectedPrinterIndex >= 0;
                }
                else
                {
                    if (SelectedPortIndex < 0)
                    {
                        return false;
                    }
                    if (SelectingNetworkPort)
                    {
                        // Network mode only checks that an address is set, not what it is.
                        return NetworkSetting.IPAddress != null;
                    }
                    else if (SelectingComPort)
                    {
                        return ComPortName != null;
                    }
                }
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Does no bounds check; when IsCurrentSettingValid is true, the index for the current mode
        /// is at least 0.
        /// </summary>
        public IDevice SelectedDevice
        {
            get
            {
                if (OperationType == SelectPrinterOperationType.SelectPrinter)
                {
                    return Printers[SelectedPrinterIndex];
                }
                return PrinterPorts[SelectedPortIndex];
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public SelectPrinterWindowController()
        {
		    ComPortSetting = new ComPortSetting();
            NetworkSetting = new NetworkSetting();
            // Starts with this machine's own IPv4 address; the handler is attached after this
            // assignment, so it does not reach Notify through it.
            NetworkSetting.IPAddress = GetSelfIPAddress();
            NetworkSetting.IPAddressChanged += new EventHandler(NetworkSetting_IPAddressChanged);
            this.Printers = PrinterSearcher.GetAllPrinters();
            // The same ComPortSetting and NetworkSetting instances go to the port search, and
            // IsCurrentSettingValid checks this NetworkSetting.
            this.PrinterPorts = PrinterPortSearcher.GetPrinterPorts(ComPortSetting,NetworkSetting);
            foreach (var port in this.PrinterPorts)
            {
                if (port.IsCOMPort())
                {
                    this._comPort = port;
                }
            }

            // -1 marks an empty list, which IsCurrentSettingValid reads as nothing selected.
            this.SelectedPrinterIndex = this.Printers.Count > 0 ? 0 : -1;
            this.SelectedPortIndex = this.PrinterPorts.Count > 0 ? 0 : -1;

            // Index 1 when App.ChineseLanguage is set, 0 otherwise.
            if (App.ChineseLanguage)
            {
                this.SelectedLanguageIndex = 1;
            }
            else
            {
                this.SelectedLanguageIndex = 0;
            }

            this.OperationType = SelectPrinterOperationType.SelectPrinter;
        }

        private void Notify(string propertyname)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        private void NetworkSetting_IPAddressChanged(object sender, EventArgs e)
        {
            Notify("IsCurrentSettingValid");
        }

        private IPAddress GetSelfIPAddress()
        {
            string hostName = Dns.GetHostName();   //获取本机名
            foreach (IPAddress ipaddress in Dns.GetHostAddresses(hostName))
            {
                if (ipaddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    return ipaddress;    //得到本机IP
            }
            return IPAddress.Loopback;
        }
    }
}
