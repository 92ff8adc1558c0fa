/*
 * Visitor callback that takes a TreeNode and a parameter array and returns a bool.
 */
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Util
{
    public delegate bool TreeViewVisitorCallback(TreeNode node, object[] parameters);
}
