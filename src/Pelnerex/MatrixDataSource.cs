using System;
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The matrix of a device chain: its row and column headers (blanks included, one per grid
    /// row and column), its crosspoints by row and column channel name, and the cell under the
    /// mouse (-1 when none).
    /// </summary>
    public class MatrixDataSource
    {
        private List<MatrixDisplayItem> rowHeaders = new List<MatrixDisplayItem>();
        private List<MatrixDisplayItem> columnHeaders = new List<MatrixDisplayItem>();
        private Dictionary<Tuple<string, string>, MatrixCrosspoint> crosspoints = new Dictionary<Tuple<string, string>, MatrixCrosspoint>();
        private int mouseOverRow = -1;
        private int mouseOverColumn = -1;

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
        /// Removes every crosspoint of the channel, as row or as column.
        /// </summary>
        public void RemoveCrosspoints(string channelName)
        {
            foreach (Tuple<string, string> key in new List<Tuple<string, string>>(crosspoints.Keys))
            {
                if (key.Item1 == channelName || key.Item2 == channelName)
                    crosspoints.Remove(key);
            }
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
