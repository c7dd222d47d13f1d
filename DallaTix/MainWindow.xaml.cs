using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;
using DallaTix.Converter;
using DallaTix.Font;
using DallaTix.PrinterOperator;
using DallaTix.Task;
using DallaTix.UI;
using Microsoft.Win32;

namespace DallaTix
{
    /// <summary>
    /// Shows the information and settings of one printer and starts its jobs.
    /// </summary>
    public partial class MainWindow : Window
    {
        private IDevice _device;

        /// <summary>
        /// Settings as last read from or saved to the printer; Save sends only what differs.
        /// </summary>
        private SettingsInfo _originalSetting;

        /// <summary>
        /// Settings being edited, through the views' helpers.
        /// </summary>
        private SettingsInfo _currentSetting;

        internal MainWindow(IDevice device, SystemInfo info)
        {
            InitializeComponent();
            _device = device;
            // The device decides whether firmware upgrade is offered at all.
            upgradeFirmwareButton.IsEnabled = device.CanUpgradeFirmware;
            // Shows the information passed in, without querying the device again.
            ShowPrinterInformation(info);
        }

        private void ShowPrinterInformation(SystemInfo info)
        {
            PrinterInformationHelper helper = new PrinterInformationHelper(info);
            printerInformationGrid.DataContext = helper;
            // A binding does not turn the converter's Uri into an ImageSource, so the image is
            // built here.
            Uri statusImageUri = (Uri)new PrinterStatusImageConverter().Convert(
                helper.PrinterStatus, typeof(Uri), null, CultureInfo.CurrentCulture);
            statusImage.Source = new BitmapImage(statusImageUri);
        }

        #region Event handlers

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PrinterTask task = new GetPrinterSettingAndConfigSchemaTask(_device);
            if (ProgressWindow.ExecuteTask(this, task))
            {
                // The task's result holds the settings at index 0 and the config schema at index
                // 1.
                object[] result = (object[])task.Result;
                _currentSetting = (SettingsInfo)result[0];
                // Save diffs against this snapshot, so it is taken right after loading, before any
                // helper edits _currentSetting.
                _originalSetting = (SettingsInfo)_currentSetting.Clone();
                settingsGrid.DataContext = new PrinterSettingHelper(_currentSetting, (ConfigSchema)result[1]);
                // The setting buttons stay disabled unless loading succeeds. Until then
                // _currentSetting and _originalSetting are still null, and Save would compare
                // nulls.
                settingButtonsPanel.IsEnabled = true;
            }
        }

        private void StatusUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            PrinterTask task = new GetPrinterInformationTask(_device);
            if (ProgressWindow.ExecuteTask(this, task))
            {
                ShowPrinterInformation((SystemInfo)task.Result);
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            string command = new SettingCommandGenerator().GenerateCommand(_originalSetting, _currentSetting);
            // Nothing changed, so there is nothing to send.
            if (string.IsNullOrEmpty(command))
            {
                return;
            }

            if (ProgressWindow.ExecuteTask(this, new SavePrinterSettingTask(_device, command)))
            {
                // The baseline moves forward only when the save succeeds. After a failure the same
                // differences are generated and sent again on the next Save.
                _originalSetting = (SettingsInfo)_currentSetting.Clone();
            }
        }

        private void ComSettingButton_Click(object sender, RoutedEventArgs e)
        {
            COMSettingWindow window = new COMSettingWindow(_device, _currentSetting);
            window.Owner = this;
            window.ShowDialog();
        }

        private void LanguageSettingButton_Click(object sender, RoutedEventArgs e)
        {
            LanguageSettingWindow window = new LanguageSettingWindow(_device, _currentSetting);
            window.Owner = this;
            window.ShowDialog();
        }

        private void FontManagementButton_Click(object sender, RoutedEventArgs e)
        {
            PrinterTask task = new GetPrinterFontsTask(_device);
            if (ProgressWindow.ExecuteTask(this, task))
            {
                // Index 0 holds the printer's files and index 1 the fonts. The casts depend on
                // GetPrinterFontsTask keeping that order.
                object[] result = (object[])task.Result;
                FontSettingWindow window = new FontSettingWindow(_device, (PrinterFile[])result[0],
                    (FontInformation[])result[1]);
                window.Owner = this;
                window.ShowDialog();
            }
        }

        private void FeedLabelButton_Click(object sender, RoutedEventArgs e)
        {
            ProgressWindow.ExecuteTask(this, new FeedLabelTask(_device));
        }

        private void TestFeedButton_Click(object sender, RoutedEventArgs e)
        {
            ProgressWindow.ExecuteTask(this, new TestFeedTask(_device));
        }

        private void PrintConfigurationButton_Click(object sender, RoutedEventArgs e)
        {
            ProgressWindow.ExecuteTask(this, new PrinterConfigPageTask(_device));
        }

        private void RebootButton_Click(object sender, RoutedEventArgs e)
        {
            ProgressWindow.ExecuteTask(this, new RebootPrinterTask(_device));
        }

        private void RestoreButton_Click(object sender, RoutedEventArgs e)
        {
            string question = string.Format(Properties.Resources.CONFIRM_RESTORATION, _device.Name);
            // The restore runs only after an explicit Yes. Closing the box counts as No.
            if (MessageBox.Show(question, Properties.Resources.WARNING, MessageBoxButton.YesNo)
                == MessageBoxResult.Yes)
            {
                ProgressWindow.ExecuteTask(this, new RestorePrinterTask(_device));
            }
        }

        private void UpgradeFirmwareButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // ShowDialog returns bool?, so Cancel and null both skip the upgrade.
            if (dialog.ShowDialog(this) == true)
            {
                ProgressWindow.ExecuteTask(this, new UpgradeFirmwareTask(_device, dialog.FileName));
            }
        }

        #endregion
    }
}
