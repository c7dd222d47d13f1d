using System.Windows.Controls;

namespace DallaTix.UI
{
    /// <summary>
    /// Serial port settings (baud rate, data bits, parity, stop bits) of an IComPortSetting
    /// DataContext.
    /// </summary>
    public partial class ComSettingUserControl : UserControl
    {
        public ComSettingUserControl()
        {
            InitializeComponent();
        }
    }
}
