using System.Drawing;
using System.Windows.Forms;

namespace Dratavia.BRABEVIO.Controls
{
    /// <summary>
    /// A ListView that, with RequireOneSelection, selects the last selected item again when a
    /// click leaves nothing selected, and records the last clicked column.
    /// </summary>
    public class CustomListView : ListView
    {
        private ListViewItem lastSelectedItem;

        public ListViewItem.ListViewSubItem EditSubItem { get; set; }

        public int[] IgnoreSortColumns { get; set; }

        public int LastClickedColumn { get; set; } = -1;

        public Color LineContrastColor1 { get; set; }

        public Color LineContrastColor2 { get; set; }

        public bool RequireOneSelection { get; set; }

        public bool ShowLineContrast { get; set; }

        public bool SimulateScrollEventFromMouseWheel { get; set; }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            if (SelectedItems.Count > 0)
            {
                lastSelectedItem = SelectedItems[0];
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // An item removed from the list is not brought back.
            if (RequireOneSelection && SelectedItems.Count == 0 && lastSelectedItem != null && lastSelectedItem.ListView == this)
            {
                lastSelectedItem.Selected = true;
            }
            base.OnMouseUp(e);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            LastClickedColumn = e.Column;
            base.OnColumnClick(e);
        }
    }
}
