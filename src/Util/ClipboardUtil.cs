using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Copies the selection of a rich text box to the clipboard.
    /// </summary>
    public static class ClipboardUtil
    {
        /// <summary>
        /// Copies the selected text, and unless plainText also its rich text. A clipboard that is
        /// in use elsewhere is reported in a message box over owner.
        /// </summary>
        public static void CopyCurrentSelection(IWin32Window owner, RichTextBox textBox, bool plainText)
        {
            DataObject data = new DataObject(DataFormats.UnicodeText, textBox.SelectedText);
            if (!plainText)
            {
                data.SetData(DataFormats.Rtf, textBox.SelectedRtf);
            }
            try
            {
                Clipboard.SetDataObject(data, true);
            }
            catch (ExternalException e)
            {
                MessageBox.Show(owner, e.Message);
            }
        }
    }
}
