/*
 * Lets the user set a printer's IP address by hand or pick one from a network search. Checking the
 * auto button saves the typed address, runs SearchNetworkPrintersTask in a progress window and
 * fills the combo box; selecting an entry copies it into ipAddressUserControl. Unchecking clears
 * the results and puts the saved address back if none is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net;
using DallaTix.PrinterOperator;
using DallaTix.Task;

namespace DallaTix.UI
{
    public partial class NetworkSettingUserControl : UserControl
    {
        const int PROGRESS_WINDOW_VERTICAL_OFFSET = 50;
        private IPAddress _savedIPAddress;

        public NetworkSettingUserControl()
        {
            InitializeComponent();
        }

        private void autoRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps the manually typed address so it can be restored when auto mode is left; a
            // refresh in auto mode keeps the one saved on entering it.
            if (sender == autoRadioButton)
            {
                _savedIPAddress = ipAddressUserControl.IPAddress;
            }
            var searchTask = new SearchNetworkPrintersTask();
            ProgressWindow.ExecuteTask(GetParentWindow(this), searchTask, PROGRESS_WINDOW_VERTICAL_OFFSET);
            foreach (var ip in searchTask.Printers)
            {
                ipAddressComboBox.Items.Add(ip);
            }
            if (ipAddressComboBox.Items.Count > 0)
            {
                // Setting the index raises SelectionChanged, which copies the address into
                // ipAddressUserControl.
                ipAddressComboBox.SelectedIndex = 0;
                return;
            }
            // No results: the address is cleared, so unchecking later restores the saved one.
            ipAddressUserControl.IPAddress = null;
        }

        /// <summary>
        /// Walks up the visual tree recursively and returns null when no ancestor is a Window.
        /// </summary>
        private static Window GetParentWindow(DependencyObject child)
        {
            var parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            var parent = parentObject as Window;
            if (parent != null)
                return parent;
            else
                return GetParentWindow(parentObject);
        }

        private void autoRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            ipAddressComboBox.Items.Clear();
            // Restores only an empty field, so an address picked from the results stays.
            if (ipAddressUserControl.IPAddress == null)
            {
                ipAddressUserControl.IPAddress = _savedIPAddress;
            }
        }

        private void ipAddressComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is lost, for example on Items.Clear, so the
            // current address is kept.
            if (e.AddedItems.Count > 0)
            {
                ipAddressUserControl.IPAddress = e.AddedItems[0] as IPAddress;
            }
        }

        private void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            // Checked only appends, so old results are cleared first; the sender here is not
            // autoRadioButton, so the saved address is kept.
            ipAddressComboBox.Items.Clear();
            autoRadioButton_Checked(sender, e);
        }
    }
}
