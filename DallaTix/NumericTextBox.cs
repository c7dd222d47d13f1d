using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace DallaTix
{
    /// <summary>
    /// A TextBox that accepts only the digits 0 to 9 as typed input.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = e.Text.Any(c => c < '0' || c > '9');
            base.OnPreviewTextInput(e);
        }
    }
}
