using System.ComponentModel;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Controls
{
    /// <summary>
    /// The item whose selection is about to change and its new state; set Cancel to keep the old one.
    /// </summary>
    public class ListViewItemSelectionChangingEventArgs : CancelEventArgs
    {
        public ListViewItemSelectionChangingEventArgs(ListViewItem item, bool isSelected)
        {
            Item = item;
            IsSelected = isSelected;
        }

        public ListViewItem Item { get; }

        public bool IsSelected { get; }
    }
}
