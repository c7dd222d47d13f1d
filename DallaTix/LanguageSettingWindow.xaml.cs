using System.Windows;
using System.Windows.Controls;
using DallaTix.Properties;
using DallaTix.PrinterOperator;
using DallaTix.Task;

namespace DallaTix
{
    /// <summary>
    /// Interaction logic for LanguageSettingWindow.xaml
    /// </summary>
    public partial class LanguageSettingWindow : Window
    {
        private SettingsInfo _currentSetting;
        private SettingsInfo _originalSetting;
        private IDevice _device;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageSettingWindow"/> class.
        /// </summary>
        /// <param name="device">The printer device.</param>
        /// <param name="printerSetting">The printer setting.</param>
        internal LanguageSettingWindow(IDevice device, SettingsInfo printerSetting)
        {
            InitializeComponent();

            _currentSetting = printerSetting;
            // A snapshot of the starting settings; the command is built from the difference
            // between it and the edited settings.
            _originalSetting = (SettingsInfo)printerSetting.Clone();
            _device = device;

            DataContext = new LanguageSettingHelper(_currentSetting);

            SetTextBoxToolTip();

        }

        private void SetTextBoxToolTip()
        {
            // The tooltip shows the allowed range, 0 to 255, from byte.MinValue and byte.MaxValue.
            controlTextBox.ToolTip = delimiterTextBox.ToolTip = commandTextBox.ToolTip =
             string.Format(Properties.Resources.NUMBER_TEXTBOX_TOOLTIP, byte.MinValue, byte.MaxValue);
        }
     
        /// <summary>
        /// Handles the Click event of the OKButton control.
        /// Apply settings changes to printer.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (HasInvalidInputData())
            {
                MessageBox.Show(Properties.Resources.INVALID_SETTING_VALUE, Properties.Resources.WARNING);
                return;
            }

            SettingCommandGenerator generator = new SettingCommandGenerator();
            // Only changed settings go into the command; an empty result means nothing differs.
            string modifySettingCmd = generator.GenerateCommand(_originalSetting, _currentSetting);

            // Setting are not changed, operation done.
            if (string.IsNullOrEmpty(modifySettingCmd))
            {
                Close();
                return;
            }

            PrinterTask setSettingTask = new SavePrinterSettingTask(_device, modifySettingCmd);
            // The window stays open when saving fails so the user can retry.
            if (ProgressWindow.ExecuteTask(this, setSettingTask))
            {
                Close();
            }
        }

        private bool HasInvalidInputData()
        {
            NumericTextBox[] numericTextBoxes = new[]
			{
				commandTextBox, controlTextBox, delimiterTextBox
			};

            foreach (NumericTextBox numericTextBox in numericTextBoxes)
            {
                // Stops at the first invalid box, which gets focus and has its text selected.
                if (IsNumericValueInvalid(numericTextBox))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsNumericValueInvalid(NumericTextBox textBox)
        {
            if (Validation.GetHasError(textBox))
            {
                textBox.Focus();
                textBox.SelectAll();
                return true;
            }
            return false;
        }
    }
}
