using System.Collections;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Util
{
    /// <summary>
    /// Sorts tree nodes by their text in logical order.
    /// </summary>
    public class LogicalSortTreeNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return StringComparison.LogicalStringCompare(((TreeNode)x).Text, ((TreeNode)y).Text);
        }
    }
}
