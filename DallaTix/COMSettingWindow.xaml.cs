/*
 * Lets the user edit a printer's serial-port settings and applies them on OK. The constructor
 * keeps the passed SettingsInfo, which the bound ComSettingHelper edits, and a clone taken
 * beforehand. OK compares the two to build one command, then runs a SaveCOMSettingTask with the
 * chosen port parameters through ProgressWindow.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using DallaTix.PrinterOperator;
using DallaTix.Task;

namespace DallaTix
{
    /// <summary>
    /// Interaction logic for COMSettingWindow.xaml
    /// </summary>
    public partial class COMSettingWindow : Window
    {
        private SettingsInfo _currentSetting;
        private SettingsInfo _originalSetting;
        private IDevice _device;

        internal COMSettingWindow(IDevice device, SettingsInfo printerSetting)
        {
            InitializeComponent();
            _currentSetting = printerSetting;
            // The clone is taken before any binding edits, so it stays the baseline that
            // GenerateCommand compares the edited settings against.
            _originalSetting = (SettingsInfo)printerSetting.Clone();
            _device = device;
            this.DataContext = new ComSettingHelper(_currentSetting);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            SettingCommandGenerator commandGenerator = new SettingCommandGenerator();
            string command = commandGenerator.GenerateCommand(_originalSetting, _currentSetting);
            // An empty command skips the printer round trip, and the window just closes.
            if (String.IsNullOrEmpty(command))
            {
                Close();
                return;
            }

            ComSettingHelper comSettingHelper = (ComSettingHelper)this.DataContext;
            PrinterTask updateTask = new SaveCOMSettingTask(_device, command,
                comSettingHelper.BaudRate,
                                    comSettingHelper.Parity,
                                    (byte)comSettingHelper.DataBits,
                                    comSettingHelper.StopBits);

            // On a failed task the window stays open, so the user can retry or change values.
            if (ProgressWindow.ExecuteTask(this, updateTask))
            {
                Close();
            }
        }
    }
}
