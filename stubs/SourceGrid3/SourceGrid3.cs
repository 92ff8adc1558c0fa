// Stand-in for the SourceGrid3 grid library, which no package registry serves. It holds only the
// types and members the matrix view (MatrixView, MatrixGrid, CommonDelegates, EditCellsEvent) uses,
// written from those callers; GridVirtual is in GridVirtual.cs.
using System;
using System.Collections.Generic;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;

namespace SourceGrid3
{
    /// <summary>
    /// A cell's row and column; a negative row or column means no cell.
    /// </summary>
    public struct Position
    {
        public static readonly Position Empty = new Position(-1, -1);
        private int row;
        private int column;

        public Position(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        public int Row { get { return row; } }
        public int Column { get { return column; } }

        public bool IsEmpty()
        {
            return row < 0 || column < 0;
        }
    }

    /// <summary>
    /// A cell of a grid at a position; Cell is null where the grid has no cell.
    /// </summary>
    public struct CellContext
    {
        public static readonly CellContext Empty = new CellContext(null, Position.Empty, null);
        public readonly GridVirtual Grid;
        public readonly Position Position;
        public readonly Cells.ICellVirtual Cell;

        public CellContext(GridVirtual grid, Position position, Cells.ICellVirtual cell)
        {
            Grid = grid;
            Position = position;
            Cell = cell;
        }
    }

    /// <summary>
    /// The selected cells; the last one added is the active cell.
    /// </summary>
    public class Selection
    {
        private List<Position> positions = new List<Position>();

        public bool IsEmpty()
        {
            return positions.Count == 0;
        }

        public bool Contains(Position position)
        {
            return positions.Contains(position);
        }

        public void Add(Position position)
        {
            positions.Remove(position);
            positions.Add(position);
        }

        public void Clear()
        {
            positions.Clear();
        }

        public Position ActivePosition
        {
            get { return positions.Count == 0 ? Position.Empty : positions[positions.Count - 1]; }
        }
    }

    public delegate void GridEventHandler(GridVirtual sender, EventArgs e);

    /// <summary>
    /// The keys the grid handles itself.
    /// </summary>
    [Flags]
    public enum GridSpecialKeys
    {
        None = 0,
        Arrows = 1,
        Tab = 2,
        PageDownUp = 4,
        Enter = 8,
        Escape = 16,
        Control = 32,
        Shift = 64,
    }

    public class RowInfo
    {
        public RowInfo(int height) { Height = height; }
        public int Height { get; set; }
    }

    public class ColumnInfo
    {
        public ColumnInfo(int width) { Width = width; }
        public int Width { get; set; }
    }
}

namespace SourceGrid3.Cells
{
    public interface ICellVirtual
    {
        ModelContainer Model { get; }
        EditorBase Editor { get; }
    }

    /// <summary>
    /// A cell whose value comes from a value model, so one cell serves many positions.
    /// </summary>
    public class CellVirtual : ICellVirtual
    {
        private ModelContainer model = new ModelContainer();
        private EditorBase editor = new EditorBase();

        public CellVirtual(IValueModel valueModel)
        {
            model.ValueModel = valueModel;
        }

        public ModelContainer Model { get { return model; } }
        public EditorBase Editor { get { return editor; } }
    }
}

namespace SourceGrid3.Cells.Models
{
    public interface IValueModel
    {
        object GetValue(CellContext cellContext);
        void SetValue(CellContext cellContext, object value);
    }

    public class ModelContainer
    {
        public IValueModel ValueModel { get; set; }
    }
}

namespace SourceGrid3.Cells.Editors
{
    public class EditorBase
    {
        /// <summary>
        /// Writes the value through the cell's value model and repaints the cell.
        /// </summary>
        public void SetCellValue(CellContext cellContext, object newValue)
        {
            cellContext.Cell.Model.ValueModel.SetValue(cellContext, newValue);
            if (cellContext.Grid != null)
                cellContext.Grid.InvalidateCell(cellContext.Position);
        }
    }
}

namespace SourceGrid3.Styles
{
    /// <summary>
    /// The grid-wide style; the program sets none, so it carries nothing.
    /// </summary>
    public class StyleGrid
    {
    }
}
