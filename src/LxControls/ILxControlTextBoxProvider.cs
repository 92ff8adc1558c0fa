/*
 * Supplies a TextBox and a settable current LxTextBox, and lets callers remove focus.
 */
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.LxControls
{
    public interface ILxControlTextBoxProvider
    {
        TextBox TextBox { get; }
        LxTextBox CurrentVisualTextBox { get; set; }
        void RemoveFocus();
    }
}
