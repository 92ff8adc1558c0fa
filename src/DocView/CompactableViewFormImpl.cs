using System;
using System.Drawing;

namespace Dratavia.BRABEVIO.DocView
{
    /// <summary>
    /// A view that shrinks to CompactWidth x CompactHeight while ShowCompact is set and gets back
    /// its size and size limits when it is cleared. ShowCompacted is raised before the size changes.
    /// </summary>
    public class CompactableViewFormImpl : ViewFormImpl
    {
        private bool showCompact;
        private Size standardSize;
        private Size standardMinimumSize;
        private Size standardMaximumSize;

        public int CompactWidth { get; set; }

        public int CompactHeight { get; set; }

        public event EventHandler<bool> ShowCompacted;

        public bool ShowCompact
        {
            get { return showCompact; }
            set
            {
                if (value == showCompact)
                    return;
                showCompact = value;
                if (ShowCompacted != null) ShowCompacted(this, value);
                if (value)
                {
                    standardSize = Size;
                    standardMinimumSize = MinimumSize;
                    standardMaximumSize = MaximumSize;
                    MinimumSize = Size.Empty;
                    MaximumSize = new Size(CompactWidth, CompactHeight);
                    Size = MaximumSize;
                }
                else
                {
                    MaximumSize = standardMaximumSize;
                    MinimumSize = standardMinimumSize;
                    Size = standardSize;
                }
            }
        }
    }
}
