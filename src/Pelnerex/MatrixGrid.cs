/*
 * Draws and drives the matrix routing grid as a virtual grid: cells are not stored but chosen on
 * demand from a MatrixDataSource and an IChannelManager. The MatrixDataSource setter must run
 * before RebuildMatrix, GetCell or painting, because RebuildMatrix calls the data source, GetCell
 * reads its headers, and the setter creates the three shared cell objects whose value models read
 * its headers and crosspoints. RebuildMatrix fills the headers and sizes the grid rows and columns
 * from them. GetCell picks one of the shared cells by position, and PaintCell tells which kind it
 * got by reference to choose how to draw it. Mouse and key overrides turn input into events for
 * the owner to handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Data;
using SourceGrid3;
using SourceGrid3.Cells;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The routing grid of the matrix view: one row per row header and one column per column
    /// header of its MatrixDataSource, blanks included. The fixed rows show the column channels'
    /// mute and fader, the fixed columns the row channels'; the other cells are crosspoints,
    /// coloured by mute and gate state (see MatrixLegend) and showing their gain. A click toggles
    /// the mute of the cell's crosspoint or channel (ToggleCellMute) and reports the cell
    /// (MouseClickCell); a double click or Enter asks to edit the selected cells (BeginEditCells).
    /// </summary>
    public class MatrixGrid : GridVirtual
    {
        /// <summary>
        /// Row heights and column widths: fixed rows are HeaderSize high, fixed column c is
        /// HeaderSize*(c+1) wide (20 and 40 with two fixed columns), and blank spacers take
        /// BlankSize either way.
        /// </summary>
        private const int HeaderSize = 20;
        private const int ChannelRowHeight = 28;
        private const int ChannelColumnWidth = 40;
        private const int BlankSize = 8;

        private MatrixDataSource matrixDataSource;
        private IChannelManager channelManager;
        private bool hideMutedCrosspoints;
        private int rightPadding;
        /// <summary>
        /// One shared cell object per kind serves every matching position, and PaintCell and
        /// OnMouseDoubleClick tell kinds apart by comparing references, so the three are replaced
        /// together in the MatrixDataSource setter.
        /// </summary>
        private ICellVirtual crosspointCell;
        private ICellVirtual columnHeaderCell;
        private ICellVirtual rowHeaderCell;
        /// <summary>
        /// Last position reported through MouseOverCell, so moving within one cell raises nothing;
        /// it is reset to Position.Empty after a rebuild and when the mouse leaves, so the next
        /// move reports again.
        /// </summary>
        private Position mouseOver = Position.Empty;

        public event MouseCellEvent MouseOverCell;
        public event MouseCellEvent MouseClickCell;
        public event ToggleCellMuteEvent ToggleCellMute;
        public event EditCellsEvent BeginEditCells;
        /// <summary>
        /// Hides the base event with new; OnMouseLeave raises this one with the grid as sender.
        /// </summary>
        public new event GridEventHandler MouseLeave;
        /// <summary>
        /// Reports the scroll offsets of the scrolling cells, zero or positive, when they change.
        /// </summary>
        public event GridVirtualScrollSyncEvent ScrollSync;

        public MatrixDataSource MatrixDataSource
        {
            get { return matrixDataSource; }
            set
            {
                matrixDataSource = value;
                // Each value model is built on the data source given here, so new cells are made
                // whenever the source is replaced.
                crosspointCell = new CellVirtual(new MatrixCrosspointValueModel(value));
                columnHeaderCell = new CellVirtual(new ChannelColumnValueModel(value));
                rowHeaderCell = new CellVirtual(new ChannelRowValueModel(value));
            }
        }

        public IChannelManager ChannelManager
        {
            get { return channelManager; }
            set { channelManager = value; }
        }

        public bool HideMutedCrosspoints
        {
            get { return hideMutedCrosspoints; }
            set { hideMutedCrosspoints = value; }
        }

        protected override int RightPadding
        {
            get { return rightPadding; }
        }

        /// <summary>
        /// Rebuilds the headers and the rows and columns from the chain's display list, each
        /// channel or group on the side(s) MatrixDataSource.IsMatrixChannel gives it; a group shows
        /// the channels that follow it when it is expanded; each group or run of ungrouped
        /// channels starts after a blank.
        /// </summary>
        public void RebuildMatrix(IEnumerable<IChannel> channelDisplayList)
        {
            List<MatrixDisplayItem> rowItems = new List<MatrixDisplayItem>();
            List<MatrixDisplayItem> columnItems = new List<MatrixDisplayItem>();
            // The group item currently open on each side; channels that follow are tied to it. It
            // stays null on a side the group does not appear on.
            MatrixDisplayItem rowGroup = null;
            MatrixDisplayItem columnGroup = null;
            foreach (IChannel channel in channelDisplayList)
            {
                bool row = MatrixDataSource.IsMatrixChannel(channel, true);
                bool column = MatrixDataSource.IsMatrixChannel(channel, false);
                // A single channel goes under the open group item of each side it belongs to;
                // before any group, or after a group missing from that side, its Group is null and
                // it is always shown there.
                if (channel is VirtualChannel)
                {
                    if (row)
                        rowItems.Add(new MatrixDisplayItem(channel.Name, false, rowGroup));
                    if (column)
                        columnItems.Add(new MatrixDisplayItem(channel.Name, false, columnGroup));
                    continue;
                }
                rowItems.Add(new MatrixDisplayItem());
                columnItems.Add(new MatrixDisplayItem());
                rowGroup = columnGroup = null;
                // Anything that is not a VirtualChannelGroup counts as collapsed.
                bool expanded = channel is VirtualChannelGroup && ((VirtualChannelGroup)channel).Expanded;
                if (row)
                    rowItems.Add(rowGroup = new MatrixDisplayItem(channel.Name, expanded, null));
                if (column)
                    columnItems.Add(columnGroup = new MatrixDisplayItem(channel.Name, expanded, null));
            }
            // RebuildHeaders drops channels of collapsed groups and unneeded blanks, so the grid
            // rows and columns are built from its headers, not from rowItems and columnItems.
            matrixDataSource.RebuildHeaders(rowItems, columnItems, FixedRows, FixedColumns);

            Rows.Clear();
            foreach (MatrixDisplayItem item in matrixDataSource.MatrixRowHeaders)
                Rows.Add(new RowInfo(Rows.Count < FixedRows ? HeaderSize : item.IsBlank ? BlankSize : ChannelRowHeight));
            Columns.Clear();
            foreach (MatrixDisplayItem item in matrixDataSource.MatrixColumnHeaders)
                Columns.Add(new ColumnInfo(Columns.Count < FixedColumns ? HeaderSize * (Columns.Count + 1) : item.IsBlank ? BlankSize : ChannelColumnWidth));
            // Selection and the mouse position refer to the old layout, so both are cleared.
            Selection.Clear();
            mouseOver = Position.Empty;
            RecalcScrollBars();
        }

        /// <summary>
        /// When the columns do not fit, the last one can be scrolled up to the fixed columns, so
        /// that its leaning caption, as wide as the caption band, shows in full. Works without a
        /// data source too.
        /// </summary>
        public void UpdateRightPadding(int captionWidth)
        {
            int fixedWidth = 0;
            for (int c = 0; c < FixedColumns && c < Columns.Count; c++)
                fixedWidth += Columns[c].Width;
            // Example: fixed columns 20 and 40 wide, last column 40 wide and a caption of 150 give
            // 150 - 60 - 40 = 50; any caption up to 100 gives 0.
            rightPadding = matrixDataSource == null || Columns.Count <= FixedColumns ? 0 : Math.Max(0, captionWidth - fixedWidth - Columns[Columns.Count - 1].Width);
            RecalcScrollBars();
        }

        public void InvalidateCells()
        {
            Invalidate();
        }

        public override ICellVirtual GetCell(int row, int column)
        {
            // Positions beyond the headers get no cell, as does every position while no data
            // source is set.
            if (matrixDataSource == null || row >= matrixDataSource.MatrixRowHeaders.Count || column >= matrixDataSource.MatrixColumnHeaders.Count)
                return null;
            bool blankRow = matrixDataSource.MatrixRowHeaders[row].IsBlank;
            bool blankColumn = matrixDataSource.MatrixColumnHeaders[column].IsBlank;
            // In fixed rows the corner where they meet the fixed columns stays empty, as do blank
            // columns; in fixed columns only blank rows are empty.
            if (row < FixedRows)
                return column < FixedColumns || blankColumn ? null : columnHeaderCell;
            if (column < FixedColumns)
                return blankRow ? null : rowHeaderCell;
            return blankRow || blankColumn ? null : crosspointCell;
        }

        protected override void PaintCell(Graphics graphics, CellContext cellContext, Rectangle rectangle)
        {
            ICellVirtual cell = cellContext.Cell;
            if (cell == null)
                return;
            // For a crosspoint cell this is the crosspoint or null; for a header cell it is taken
            // as a channel name below.
            object value = cell.Model.ValueModel.GetValue(cellContext);
            if (cell == crosspointCell)
            {
                MatrixCrosspoint mp = value as MatrixCrosspoint;
                Color back = MatrixLegend.EmptyCellColor;
                string text = null;
                if (mp != null && !(hideMutedCrosspoints && mp.HasMute && mp.Mute))
                {
                    // Colour order: muted first; then no gate attribute or ungated gives the
                    // unmuted colour; then an SR gate type gives the SR colour; otherwise,
                    // including a missing gate type, the conferencing colour.
                    back = mp.HasMute && mp.Mute ? MatrixLegend.MutedColor : !mp.HasGate || mp.Gate == MatrixCrosspointGating.Ungated ? MatrixLegend.UnmutedColor
                        : mp.HasGateType && mp.GateType == MatrixCrosspointGatingType.SoundReinforcement ? MatrixLegend.SRGateColor : MatrixLegend.ConferencingGateColor;
                    text = GainText(mp.AttributeStore, "matrix_gain");
                }
                // The highlight follows the data source's MouseOverRow and MouseOverColumn, not
                // mouseOver; it overrides the state colour but keeps the gain text, and since
                // RebuildHeaders resets both to -1 nothing is highlighted until the owner sets
                // them.
                if (cellContext.Position.Row == matrixDataSource.MouseOverRow && cellContext.Position.Column == matrixDataSource.MouseOverColumn)
                    back = Application.HighlightedCrosspointColor;
                MatrixLegend.DrawCell(graphics, rectangle, back, text, Font);
            }
            else
            {
                // A name the manager cannot find, or no manager, leaves store null: the cell then
                // gets the panel colour and no text.
                IChannel channel = channelManager == null ? null : channelManager.LookupChannel((string)value);
                IAttributeStore store = channel == null ? null : channel.AttributeStore;
                bool hasMute = store != null && store["mute"] != null;
                // Index 0 of the fixed rows or columns is the mute indicator, "M" when the channel
                // has a mute attribute and lit with MuteLEDColor when muted; every other fixed one
                // shows the fader.
                if ((cell == rowHeaderCell ? cellContext.Position.Column : cellContext.Position.Row) == 0)
                    MatrixLegend.DrawCell(graphics, rectangle, hasMute && (bool)store.GetValue("mute") ? Application.MuteLEDColor : Application.PanelColor, hasMute ? "M" : null, Font);
                else
                    MatrixLegend.DrawCell(graphics, rectangle, Application.ChannelLabelColor, GainText(store, "fader"), Font);
            }
            // Selected cells get a black frame inset one pixel inside the grey frame DrawCell
            // draws.
            if (Selection.Contains(cellContext.Position))
                graphics.DrawRectangle(Pens.Black, rectangle.X + 1, rectangle.Y + 1, rectangle.Width - 3, rectangle.Height - 3);
        }

        private static string GainText(IAttributeStore store, string attributeName)
        {
            if (store == null || store[attributeName] == null)
                return null;
            // A missing store or attribute gives null, which DrawCell shows as no text; otherwise
            // one decimal in the invariant culture, e.g. -6 becomes "-6.0".
            return Convert.ToSingle(store.GetValue(attributeName), CultureInfo.InvariantCulture).ToString("0.0", CultureInfo.InvariantCulture);
        }

        protected override string GetToolTipText(CellContext cellContext)
        {
            // Any value that is not a crosspoint, such as an empty crosspoint cell or a header,
            // gives no tooltip.
            MatrixCrosspoint mp = cellContext.Cell == null ? null : cellContext.Cell.Model.ValueModel.GetValue(cellContext) as MatrixCrosspoint;
            return mp == null ? null : mp.RowName + " to " + mp.ColumnName;
        }

        protected override void OnScrollPositionChanged()
        {
            if (ScrollSync != null)
                ScrollSync(this, HScrollBarVisible ? HScrollBar.Value : 0, VScrollBarVisible ? VScrollBar.Value : 0);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Position position = PositionAtPoint(e.Location);
            // Reported only when the position differs from the last one, so handlers hear of each
            // cell once per entry.
            if (!position.Equals(mouseOver))
            {
                mouseOver = position;
                if (MouseOverCell != null)
                    MouseOverCell(GetCellContext(position), e);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOver = Position.Empty;
            if (MouseLeave != null)
                MouseLeave(this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            CellContext cellContext = GetCellContext(PositionAtPoint(e.Location));
            // Only left presses on a position with a cell act; the ToggleCellMute handler runs
            // before the MouseClickCell handler.
            if (e.Button != MouseButtons.Left || cellContext.Cell == null)
                return;
            if (ToggleCellMute != null)
                ToggleCellMute(cellContext);
            if (MouseClickCell != null)
                MouseClickCell(cellContext, e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Position position = PositionAtPoint(e.Location);
            // The double click must land on a crosspoint cell, but the whole selection is passed
            // for editing; header and blank positions are ignored.
            if (e.Button == MouseButtons.Left && !position.IsEmpty() && GetCell(position.Row, position.Column) == crosspointCell && BeginEditCells != null)
                BeginEditCells(Selection);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Enter edits only when the grid's SpecialKeys include Enter.
            if (e.KeyCode == Keys.Enter && (SpecialKeys & GridSpecialKeys.Enter) != 0 && BeginEditCells != null)
                BeginEditCells(Selection);
        }
    }
}
