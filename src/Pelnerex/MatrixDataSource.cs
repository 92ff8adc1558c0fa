using System;
using System.Collections.Generic;
using System.Linq;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The matrix of a device chain: its row and column headers (blanks included, one per grid
    /// row and column), its crosspoints by row and column channel name, and the cell under the
    /// mouse (-1 when none). Inputs and submixes are rows, outputs and submixes columns.
    /// </summary>
    public class MatrixDataSource
    {
        private List<MatrixDisplayItem> rowHeaders = new List<MatrixDisplayItem>();
        private List<MatrixDisplayItem> columnHeaders = new List<MatrixDisplayItem>();
        private Dictionary<Tuple<string, string>, MatrixCrosspoint> crosspoints = new Dictionary<Tuple<string, string>, MatrixCrosspoint>();
        private int mouseOverRow = -1;
        private int mouseOverColumn = -1;

        /// <summary>
        /// Raised when an attribute of one of its crosspoints changes.
        /// </summary>
        public event AttributeChangedEvent CrosspointAttributeChanged;

        internal void OnCrosspointAttributeChanged(IAttributeStore store, IAttribute att, bool isDeviceUpdate)
        {
            if (CrosspointAttributeChanged != null)
                CrosspointAttributeChanged(store, att, isDeviceUpdate);
        }

        public IEnumerable<MatrixCrosspoint> Crosspoints
        {
            get { return crosspoints.Values; }
        }

        public List<MatrixDisplayItem> MatrixRowHeaders
        {
            get { return rowHeaders; }
        }

        public List<MatrixDisplayItem> MatrixColumnHeaders
        {
            get { return columnHeaders; }
        }

        public int MouseOverRow
        {
            get { return mouseOverRow; }
            set { mouseOverRow = value; }
        }

        public int MouseOverColumn
        {
            get { return mouseOverColumn; }
            set { mouseOverColumn = value; }
        }

        /// <summary>
        /// The crosspoint of an input (row) and an output (column) channel, or null.
        /// </summary>
        public MatrixCrosspoint this[string rowName, string colName]
        {
            get
            {
                MatrixCrosspoint crosspoint;
                crosspoints.TryGetValue(Tuple.Create(rowName, colName), out crosspoint);
                return crosspoint;
            }
        }

        /// <summary>
        /// Adds the crosspoint, or replaces the one of the same two channels.
        /// </summary>
        public void AddCrosspoint(MatrixCrosspoint crosspoint)
        {
            crosspoints[Tuple.Create(crosspoint.RowName, crosspoint.ColumnName)] = crosspoint;
        }

        /// <summary>
        /// Removes each crosspoint whose row or column is no longer a row or column channel or
        /// group of the manager (IsMatrixChannel, as CreateCrosspoints): a removed channel or group,
        /// or a group that lost all its channels.
        /// </summary>
        public void RemoveCrosspoints(IChannelManager chanMgr)
        {
            foreach (Tuple<string, string> key in new List<Tuple<string, string>>(crosspoints.Keys))
            {
                IChannel row = chanMgr.LookupChannel(key.Item1), column = chanMgr.LookupChannel(key.Item2);
                if (row == null || column == null || !IsMatrixChannel(row, true) || !IsMatrixChannel(column, false))
                    crosspoints.Remove(key);
            }
        }

        /// <summary>
        /// Gives the crosspoints of a renamed channel or group the new name.
        /// </summary>
        public void RenameChannel(string oldName, string newName)
        {
            foreach (MatrixCrosspoint crosspoint in crosspoints.Values.Where(mp => mp.RowName == oldName || mp.ColumnName == oldName).ToList())
            {
                crosspoints.Remove(Tuple.Create(crosspoint.RowName, crosspoint.ColumnName));
                crosspoint.Rename(oldName, newName);
                AddCrosspoint(crosspoint);
            }
        }

        /// <summary>
        /// Whether the channel, or the channels of the group, are audio channels of a row (not
        /// an output) or of a column (not an input).
        /// </summary>
        public static bool IsMatrixChannel(IChannel channel, bool row)
        {
            VirtualChannelGroup group = channel as VirtualChannelGroup;
            VirtualChannel vc = group == null ? channel as VirtualChannel : group.Channels.FirstOrDefault();
            return vc != null && vc.VirtualChannelType != VirtualChannelType.Control && vc.VirtualChannelType != VirtualChannelType.ControlArray
                && vc.SignalDirection != (row ? SignalDirection.Output : SignalDirection.Input);
        }

        /// <summary>
        /// Makes through the factory, with its routing defaults, each crosspoint still missing
        /// between a row and another column channel or group of the manager.
        /// </summary>
        public void CreateCrosspoints(IChannelManager chanMgr, bool generateCommand)
        {
            List<IChannel> all = chanMgr.Channels.Concat(chanMgr.ChannelGroups).ToList();
            foreach (IChannel row in all.Where(ch => IsMatrixChannel(ch, true)))
            {
                foreach (IChannel column in all.Where(ch => ch != row && IsMatrixChannel(ch, false) && this[row.Name, ch.Name] == null))
                    AddCrosspoint(MatrixCrosspointFactory.Instance.CreateCrosspoint(chanMgr, this, row.Name, column.Name, true, generateCommand));
            }
        }

        public void Clear()
        {
            crosspoints.Clear();
        }

        /// <summary>
        /// Rebuilds the headers from the display items of each side: first a blank per fixed grid
        /// row or column, then the items, leaving out the channels of collapsed groups; a blank
        /// item separates what comes before it from what follows, and is dropped where nothing
        /// shown would be separated.
        /// </summary>
        public void RebuildHeaders(IEnumerable<MatrixDisplayItem> rowItems, IEnumerable<MatrixDisplayItem> columnItems, int fixedRows, int fixedColumns)
        {
            BuildHeaders(rowHeaders, rowItems, fixedRows);
            BuildHeaders(columnHeaders, columnItems, fixedColumns);
            mouseOverRow = -1;
            mouseOverColumn = -1;
        }

        private static void BuildHeaders(List<MatrixDisplayItem> headers, IEnumerable<MatrixDisplayItem> items, int fixedCount)
        {
            headers.Clear();
            for (int i = 0; i < fixedCount; i++)
                headers.Add(new MatrixDisplayItem());
            bool separate = false;
            foreach (MatrixDisplayItem item in items)
            {
                if (item.IsBlank)
                {
                    separate = headers.Count > fixedCount;
                }
                else if (item.Group == null || item.Group.Expanded)
                {
                    if (separate)
                        headers.Add(new MatrixDisplayItem());
                    separate = false;
                    headers.Add(item);
                }
            }
        }
    }
}
