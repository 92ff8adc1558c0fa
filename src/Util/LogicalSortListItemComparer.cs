using System.Collections;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Sorts list view items by their text in logical order.
    /// </summary>
    public class LogicalSortListItemComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return StringComparison.LogicalStringCompare(((ListViewItem)x).Text, ((ListViewItem)y).Text);
        }
    }
}
