using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace DallaTix.UI
{
    /// <summary>
    /// Edits an IP address as text; text that does not parse gives a null IPAddress.
    /// </summary>
    public partial class IPAddressUserControl : UserControl
    {
        public static readonly DependencyProperty IPAddressProperty =
            DependencyProperty.Register("IPAddress", typeof(IPAddress), typeof(IPAddressUserControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIPAddressChanged));

        // Set while the typed text updates IPAddress, so the text is not rewritten under the caret.
        private bool _updatingFromText;

        public IPAddress IPAddress
        {
            get { return (IPAddress)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }

        public IPAddressUserControl()
        {
            InitializeComponent();
        }

        private static void OnIPAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IPAddressUserControl control = (IPAddressUserControl)d;
            if (!control._updatingFromText)
            {
                control.ipAddressTextBox.Text = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            }
        }

        private void ipAddressTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            IPAddress address;
            _updatingFromText = true;
            IPAddress = IPAddress.TryParse(ipAddressTextBox.Text, out address) ? address : null;
            _updatingFromText = false;
        }
    }
}
