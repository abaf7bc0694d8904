// Stand-in for the SourceGrid/DevAge grid library, written from the program's calls
// (not from the library's source): positions, options, columns and row selection of a Grid.
using System;
using System.Collections.Generic;

namespace SourceGrid
{
	public enum CellOptimizeMode { ForRows, ForColumns }

	public enum GridSelectionMode { Row }

	public enum FocusStyle { FocusRow }

	/// <summary>A cell's row and column in its grid.</summary>
	public struct Position
	{
		internal Position(int row, int column)
		{
			Row = row;
			Column = column;
		}

		public int Row { get; }
		public int Column { get; }
	}

	/// <summary>What a view or controller is told about the cell it works on.</summary>
	public struct CellContext
	{
		internal CellContext(Position position)
		{
			Position = position;
		}

		public Position Position { get; }
	}

	/// <summary>The columns of a grid: removal and width fitting.</summary>
	public class GridColumns
	{
		private readonly Grid grid;

		internal GridColumns(Grid grid)
		{
			this.grid = grid;
		}

		public void RemoveRange(int start, int count)
		{
			grid.RemoveColumns(start, count);
		}

		/// <summary>Fits the column to the widest content among rows startRow to endRow.</summary>
		public void AutoSizeColumn(int col, bool useRowHeight, int startRow, int endRow)
		{
			grid.AutoSizeColumn(col, startRow, endRow);
		}
	}

	/// <summary>Whole-row selection, with the last clicked cell as the active one.</summary>
	public class GridSelection
	{
		private readonly Grid grid;
		private readonly SortedSet<int> rows = new SortedSet<int>();
		private int anchorRow = -1;

		internal GridSelection(Grid grid)
		{
			this.grid = grid;
		}

		public bool EnableMultiSelection { get; set; } = true;
		public FocusStyle FocusStyle { get; set; }

		/// <summary>The cell last clicked, or a row of -1.</summary>
		internal Position Active { get; private set; } = new Position(-1, -1);

		public bool IsEmpty()
		{
			return rows.Count == 0;
		}

		public bool IsSelectedRow(int row)
		{
			return rows.Contains(row);
		}

		public SelectionRegion GetSelectionRegion()
		{
			var positions = new List<Position>();
			if (rows.Contains(Active.Row))
				positions.Add(Active);
			foreach (int row in rows)
				for (int col = 0; col < grid.ColumnsCount; col++)
					if (row != Active.Row || col != Active.Column)
						positions.Add(new Position(row, col));
			return new SelectionRegion(positions);
		}

		/// <summary>
		/// A plain click selects only the clicked row; Ctrl toggles a row and Shift extends from
		/// the last clicked row when multi-selection is on. A right click keeps a selection that
		/// already holds the row, so a menu can act on all of it.
		/// </summary>
		internal void Click(int row, int column, bool right, bool control, bool shift)
		{
			Active = new Position(row, column);
			if (right) {
				if (!rows.Contains(row))
					SelectOnly(row);
			} else if (EnableMultiSelection && control) {
				if (!rows.Remove(row))
					rows.Add(row);
				anchorRow = row;
			} else if (EnableMultiSelection && shift && anchorRow >= 0) {
				rows.Clear();
				for (int r = Math.Min(anchorRow, row); r <= Math.Max(anchorRow, row); r++)
					rows.Add(r);
			} else {
				SelectOnly(row);
			}
			grid.Invalidate();
		}

		/// <summary>Drops what lies outside a grid of the given size.</summary>
		internal void Trim(int rowsCount, int columnsCount)
		{
			rows.RemoveWhere(r => r >= rowsCount);
			if (Active.Row >= rowsCount || Active.Column >= columnsCount)
				Active = new Position(-1, -1);
			if (anchorRow >= rowsCount)
				anchorRow = -1;
		}

		private void SelectOnly(int row)
		{
			rows.Clear();
			rows.Add(row);
			anchorRow = row;
		}
	}

	/// <summary>The selected cells, the active one first.</summary>
	public class SelectionRegion
	{
		private readonly List<Position> positions;

		internal SelectionRegion(List<Position> positions)
		{
			this.positions = positions;
		}

		public IEnumerable<Position> GetCellsPositions()
		{
			return positions;
		}
	}
}
