// Stand-in for the SourceGrid3 grid library (see SourceGrid3.cs): the virtual grid control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3.Cells;
using SourceGrid3.Styles;

namespace SourceGrid3
{
    /// <summary>
    /// A grid that asks for its cells by position (GetCell) and paints them with PaintCell. The
    /// first FixedRows rows and FixedColumns columns stay in place; the others scroll, by the
    /// scroll bars' values in pixels.
    /// </summary>
    public abstract class GridVirtual : UserControl
    {
        private HScrollBar hScrollBar = new HScrollBar();
        private VScrollBar vScrollBar = new VScrollBar();
        private bool hVisible;
        private bool vVisible;
        private List<RowInfo> rows = new List<RowInfo>();
        private List<ColumnInfo> columns = new List<ColumnInfo>();
        private Selection selection = new Selection();
        private ToolTip toolTip = new ToolTip();
        private Position toolTipPosition = Position.Empty;

        public GridVirtual()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            hScrollBar.Visible = vScrollBar.Visible = false;
            hScrollBar.ValueChanged += ScrollBar_ValueChanged;
            vScrollBar.ValueChanged += ScrollBar_ValueChanged;
            Controls.Add(hScrollBar);
            Controls.Add(vScrollBar);
        }

        public List<RowInfo> Rows { get { return rows; } }
        public List<ColumnInfo> Columns { get { return columns; } }
        public int FixedRows { get; set; }
        public int FixedColumns { get; set; }
        public GridSpecialKeys SpecialKeys { get; set; }
        public StyleGrid StyleGrid { get; set; }
        public Selection Selection { get { return selection; } }
        public HScrollBar HScrollBar { get { return hScrollBar; } }
        public VScrollBar VScrollBar { get { return vScrollBar; } }
        public bool HScrollBarVisible { get { return hVisible; } }
        public bool VScrollBarVisible { get { return vVisible; } }

        public bool GridToolTipActive
        {
            get { return toolTip.Active; }
            set { toolTip.Active = value; }
        }

        /// <summary>
        /// Room added after the last column when the columns do not fit.
        /// </summary>
        protected virtual int RightPadding { get { return 0; } }

        /// <summary>
        /// The cell at a position, or null where there is none.
        /// </summary>
        public abstract ICellVirtual GetCell(int row, int column);

        protected abstract void PaintCell(Graphics graphics, CellContext cellContext, Rectangle rectangle);

        protected virtual string GetToolTipText(CellContext cellContext)
        {
            return null;
        }

        protected virtual void OnScrollPositionChanged()
        {
        }

        public CellContext GetCellContext(Position position)
        {
            return new CellContext(this, position, position.IsEmpty() ? null : GetCell(position.Row, position.Column));
        }

        private int ViewWidth { get { return ClientSize.Width - (vVisible ? vScrollBar.Width : 0); } }
        private int ViewHeight { get { return ClientSize.Height - (hVisible ? hScrollBar.Height : 0); } }

        /// <summary>
        /// Unscrolled edges: edges[i] is where column (or row) i starts, the last one where all end.
        /// </summary>
        private int[] Edges(bool ofColumns)
        {
            int count = ofColumns ? columns.Count : rows.Count;
            int[] edges = new int[count + 1];
            for (int i = 0; i < count; i++)
                edges[i + 1] = edges[i] + (ofColumns ? columns[i].Width : rows[i].Height);
            return edges;
        }

        private static int FixedEnd(int[] edges, int fixedCount)
        {
            return edges[Math.Min(Math.Max(fixedCount, 0), edges.Length - 1)];
        }

        private Rectangle CellRectangle(int[] xs, int[] ys, int row, int column)
        {
            int x = xs[column] - (column >= FixedColumns && hVisible ? hScrollBar.Value : 0);
            int y = ys[row] - (row >= FixedRows && vVisible ? vScrollBar.Value : 0);
            return new Rectangle(x, y, xs[column + 1] - xs[column], ys[row + 1] - ys[row]);
        }

        public Rectangle PositionToRectangle(Position position)
        {
            return CellRectangle(Edges(true), Edges(false), position.Row, position.Column);
        }

        public Position PositionAtPoint(Point point)
        {
            int column = IndexAt(Edges(true), FixedColumns, hVisible ? hScrollBar.Value : 0, point.X, ViewWidth);
            int row = IndexAt(Edges(false), FixedRows, vVisible ? vScrollBar.Value : 0, point.Y, ViewHeight);
            return row < 0 || column < 0 ? Position.Empty : new Position(row, column);
        }

        private static int IndexAt(int[] edges, int fixedCount, int scroll, int at, int viewEnd)
        {
            if (at < 0 || at >= viewEnd)
                return -1;
            if (at >= FixedEnd(edges, fixedCount))
                at += scroll;
            for (int i = 0; i < edges.Length - 1; i++)
            {
                if (at >= edges[i] && at < edges[i + 1])
                    return i;
            }
            return -1;
        }

        public void InvalidateCell(Position position)
        {
            if (position.Row < rows.Count && position.Column < columns.Count && !position.IsEmpty())
                Invalidate(PositionToRectangle(position));
        }

        /// <summary>
        /// Shows each scroll bar only when the rows or columns do not fit, and sets its range;
        /// call it after changing rows, columns or RightPadding.
        /// </summary>
        public void RecalcScrollBars()
        {
            int[] xs = Edges(true);
            int[] ys = Edges(false);
            int width = xs[xs.Length - 1];
            int height = ys[ys.Length - 1];
            int barWidth = SystemInformation.VerticalScrollBarWidth;
            int barHeight = SystemInformation.HorizontalScrollBarHeight;
            hVisible = width > ClientSize.Width;
            vVisible = height > ClientSize.Height - (hVisible ? barHeight : 0);
            hVisible = width > ClientSize.Width - (vVisible ? barWidth : 0);
            int fixedWidth = FixedEnd(xs, FixedColumns);
            int fixedHeight = FixedEnd(ys, FixedRows);
            SetBar(hScrollBar, hVisible, width - fixedWidth + RightPadding, ViewWidth - fixedWidth);
            SetBar(vScrollBar, vVisible, height - fixedHeight, ViewHeight - fixedHeight);
            hScrollBar.SetBounds(0, ClientSize.Height - barHeight, ViewWidth, barHeight);
            vScrollBar.SetBounds(ClientSize.Width - barWidth, 0, barWidth, ViewHeight);
            Invalidate();
        }

        private static void SetBar(ScrollBar bar, bool visible, int content, int view)
        {
            bar.LargeChange = Math.Max(1, view);
            bar.SmallChange = 20;
            bar.Maximum = visible ? Math.Max(0, content - 1) : 0;
            if (!visible)
                bar.Value = 0;
            bar.Visible = visible;
        }

        private static void ScrollBy(ScrollBar bar, int delta)
        {
            bar.Value = Math.Max(0, Math.Min(bar.Maximum - bar.LargeChange + 1, bar.Value + delta));
        }

        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            OnScrollPositionChanged();
        }

        /// <summary>
        /// Selects the cell (adding it to the selection when add is set) and scrolls it into view.
        /// </summary>
        public void SelectCell(Position position, bool add)
        {
            InvalidateSelection();
            if (!add)
                selection.Clear();
            selection.Add(position);
            InvalidateSelection();
            Rectangle rect = PositionToRectangle(position);
            if (position.Column >= FixedColumns && hVisible)
            {
                int fixedWidth = FixedEnd(Edges(true), FixedColumns);
                ScrollBy(hScrollBar, rect.X < fixedWidth ? rect.X - fixedWidth : Math.Max(0, rect.Right - ViewWidth));
            }
            if (position.Row >= FixedRows && vVisible)
            {
                int fixedHeight = FixedEnd(Edges(false), FixedRows);
                ScrollBy(vScrollBar, rect.Y < fixedHeight ? rect.Y - fixedHeight : Math.Max(0, rect.Bottom - ViewHeight));
            }
        }

        private void InvalidateSelection()
        {
            for (int r = FixedRows; r < rows.Count; r++)
            {
                for (int c = FixedColumns; c < columns.Count; c++)
                {
                    if (selection.Contains(new Position(r, c)))
                        InvalidateCell(new Position(r, c));
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RecalcScrollBars();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int[] xs = Edges(true);
            int[] ys = Edges(false);
            int fixedWidth = FixedEnd(xs, FixedColumns);
            int fixedHeight = FixedEnd(ys, FixedRows);
            int rowCount = rows.Count;
            int columnCount = columns.Count;
            // The scrolling cells first, then the fixed rows, the fixed columns and their corner.
            PaintArea(e.Graphics, xs, ys, FixedRows, rowCount, FixedColumns, columnCount, new Rectangle(fixedWidth, fixedHeight, ViewWidth - fixedWidth, ViewHeight - fixedHeight));
            PaintArea(e.Graphics, xs, ys, 0, FixedRows, FixedColumns, columnCount, new Rectangle(fixedWidth, 0, ViewWidth - fixedWidth, fixedHeight));
            PaintArea(e.Graphics, xs, ys, FixedRows, rowCount, 0, FixedColumns, new Rectangle(0, fixedHeight, fixedWidth, ViewHeight - fixedHeight));
            PaintArea(e.Graphics, xs, ys, 0, FixedRows, 0, FixedColumns, new Rectangle(0, 0, fixedWidth, fixedHeight));
        }

        private void PaintArea(Graphics g, int[] xs, int[] ys, int firstRow, int endRow, int firstColumn, int endColumn, Rectangle clip)
        {
            if (clip.Width <= 0 || clip.Height <= 0)
                return;
            g.SetClip(clip);
            for (int r = firstRow; r < Math.Min(endRow, rows.Count); r++)
            {
                for (int c = firstColumn; c < Math.Min(endColumn, columns.Count); c++)
                {
                    Rectangle rect = CellRectangle(xs, ys, r, c);
                    if (rect.IntersectsWith(clip))
                        PaintCell(g, GetCellContext(new Position(r, c)), rect);
                }
            }
            g.ResetClip();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Position position = PositionAtPoint(e.Location);
            if (!position.IsEmpty() && position.Row >= FixedRows && position.Column >= FixedColumns)
                SelectCell(position, (ModifierKeys & Keys.Control) != 0 && (SpecialKeys & GridSpecialKeys.Control) != 0);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Position position = PositionAtPoint(e.Location);
            if (GridToolTipActive && !position.Equals(toolTipPosition))
            {
                toolTipPosition = position;
                toolTip.SetToolTip(this, GetToolTipText(GetCellContext(position)));
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (vVisible)
                ScrollBy(vScrollBar, -e.Delta / 120 * 3 * vScrollBar.SmallChange);
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return (SpecialKeys & GridSpecialKeys.Arrows) != 0;
                case Keys.Tab:
                    return (SpecialKeys & GridSpecialKeys.Tab) != 0;
                case Keys.Enter:
                    return (SpecialKeys & GridSpecialKeys.Enter) != 0;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Arrows and Tab move the active cell, Page Up/Down scroll a page, Escape clears the
        /// selection; each only when SpecialKeys holds it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool arrows = (SpecialKeys & GridSpecialKeys.Arrows) != 0;
            bool pages = (SpecialKeys & GridSpecialKeys.PageDownUp) != 0;
            int dr = 0;
            int dc = 0;
            switch (e.KeyCode)
            {
                case Keys.Up: dr = arrows ? -1 : 0; break;
                case Keys.Down: dr = arrows ? 1 : 0; break;
                case Keys.Left: dc = arrows ? -1 : 0; break;
                case Keys.Right: dc = arrows ? 1 : 0; break;
                case Keys.Tab: dc = (SpecialKeys & GridSpecialKeys.Tab) == 0 ? 0 : e.Shift ? -1 : 1; break;
                case Keys.PageDown: if (pages && vVisible) ScrollBy(vScrollBar, vScrollBar.LargeChange); break;
                case Keys.PageUp: if (pages && vVisible) ScrollBy(vScrollBar, -vScrollBar.LargeChange); break;
                case Keys.Escape:
                    if ((SpecialKeys & GridSpecialKeys.Escape) != 0)
                    {
                        InvalidateSelection();
                        selection.Clear();
                    }
                    break;
            }
            if ((dr != 0 || dc != 0) && rows.Count > FixedRows && columns.Count > FixedColumns)
            {
                Position p = selection.ActivePosition;
                if (p.IsEmpty())
                    p = new Position(FixedRows, FixedColumns);
                else
                    p = new Position(Math.Max(FixedRows, Math.Min(rows.Count - 1, p.Row + dr)), Math.Max(FixedColumns, Math.Min(columns.Count - 1, p.Column + dc)));
                SelectCell(p, false);
            }
            base.OnKeyDown(e);
        }
    }
}
