/*
 * Startup window where the user picks a printer, a COM port and the UI language. The constructor
 * sets up log4net and fills the COM list from the serial-port registry key. Window_Loaded runs
 * CreateSelectPrinterWindowControllerTask in a progress window and makes its controller the
 * DataContext. OK then reads printer information through GetPrinterInformationTask and opens
 * MainWindow with the result. Handlers cast DataContext to SelectPrinterWindowController, so they
 * depend on Window_Loaded having run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DallaTix.Controller;
using DallaTix.PrinterOperator;
using DallaTix.UI;
using log4net;
using log4net.Config;
using Microsoft.Win32;
using DallaTix.Task;

namespace DallaTix
{
    /// <summary>
    /// Interaction logic for SelectPrinterWindow.xaml
    /// </summary>
    public partial class SelectPrinterWindow : Window
    {
        /// <summary>
        /// Extra top offset passed to ProgressWindow.ExecuteTask, used only for network printers.
        /// </summary>
        private const int PROGRESS_WINDOW_VERTICAL_OFFSET = 50;

        private ILog _log;

        /// <summary>
        /// Delegate used to update "select printer" UI.
        /// </summary>
        /// <param name="devices"><see cref="Device">Device</see>s found at startup.</param>
        private delegate void SetPrintersDelegate(ICollection<IDevice> devices);

        /// <summary>
        ///  initialize "select printer" window
        /// </summary>
        public SelectPrinterWindow()
        {
            // log4net must be configured before the logger is obtained below.
            XmlConfigurator.Configure();
            
            InitializeComponent();

            _log = LogManager.GetLogger(typeof(SelectPrinterWindow));
            // Must run after InitializeComponent, because it fills comPortComboBox.
            AddComPorts();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _log.Info("Found printers: ");
            CreateSelectPrinterWindowControllerTask task = new CreateSelectPrinterWindowControllerTask();
            ProgressWindow.ExecuteTask(this, task);
            DataContext = task.Controller;
            // Selecting the first port fires comPortComboBox_SelectionChanged. This runs after
            // DataContext is set, so the cast to the controller in that handler succeeds.
            if (comPortComboBox.Items.Count > 0)
            {
                comPortComboBox.SelectedIndex = 0;
            }
            _log.Info("Found printers OK, Load window ");
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Stays 0 for non-network printers.
            int progreesWindowTopOffset = 0;

            // OK is enabled only while IsCurrentSettingValid holds, so a device is selected here.
            IDevice selectedDevice =
                ((SelectPrinterWindowController) DataContext).SelectedDevice;

            if (selectedDevice.PortType == ConnectionType.NETWORK)
            {
                progreesWindowTopOffset = PROGRESS_WINDOW_VERTICAL_OFFSET;
            }

            PrinterTask retrievePrinterInfoTask = new GetPrinterInformationTask(selectedDevice);

            // MainWindow opens only when the task succeeds and its Result is a SystemInfo.
            // Otherwise nothing happens and this window stays usable.
            if (ProgressWindow.ExecuteTask(this, retrievePrinterInfoTask, progreesWindowTopOffset))
            {
                SystemInfo info = retrievePrinterInfoTask.Result as SystemInfo;

                if (info != null)
                {
                    MainWindow win = new MainWindow(selectedDevice, info);
                    // Show is not modal, and this window is not closed here.
                    win.Show();
                }
            }
        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies the chosen port name into the controller, which needs DataContext to already hold
        /// the controller.
        /// </summary>
        private void comPortComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((SelectPrinterWindowController)DataContext).ComPortName = comPortComboBox.SelectedItem.ToString();
        }

        private void languageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes made while the drop-down is closed, such as programmatic
            // or binding updates.
            if (!languageComboBox.IsDropDownOpen)
            {
                return;
            }

            // Either Chinese label switches to zh-CN. Any other selection switches to en-US.
            if (languageComboBox.SelectedValue.ToString().Equals("Chinese") ||
                    languageComboBox.SelectedValue.ToString().Equals("简体中文"))
            {
                App.ChangeCulture(new CultureInfo("zh-CN"));
            }
            else
            {
                App.ChangeCulture(new CultureInfo("en-US"));
            }
            
        }

        private void AddComPorts()
        {
            // The key is missing when the machine has no serial ports, so the list stays empty.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            {
                if (key == null)
                {
                    return;
                }

                foreach (var name in key.GetValueNames())
                {
                    // Only string values whose names start with \Device\ are taken. Their data,
                    // the port name such as "COM1", is added to the list.
                    if (name.StartsWith(@"\Device\") && key.GetValueKind(name) == RegistryValueKind.String)
                    {
                        string value = key.GetValue(name) as string;
                        comPortComboBox.Items.Add(value);
                    }
                }
            }
        }
    }
}
