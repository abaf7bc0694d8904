// Stand-in for the SourceGrid/DevAge grid library, written from the program's calls
// (not from the library's source): the grid control itself.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
	/// <summary>
	/// A custom-painted table of cells. Rows are DefaultHeight high; the first FixedRows rows and
	/// FixedColumns columns stay in place while the rest scrolls.
	/// </summary>
	public class Grid : Control
	{
		private const int DefaultColumnWidth = 50;

		private readonly HScrollBar hScroll = new HScrollBar { Visible = false };
		private readonly VScrollBar vScroll = new VScrollBar { Visible = false };
		private Cells.Cell[,] cells = new Cells.Cell[0, 0];
		private int[] widths = new int[0];
		private int defaultHeight = 16;
		private int fixedRows;
		private int fixedColumns;
		private Rectangle viewport;

		public Grid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			Selection = new GridSelection(this);
			Columns = new GridColumns(this);
			hScroll.ValueChanged += (sender, e) => Invalidate();
			vScroll.ValueChanged += (sender, e) => Invalidate();
			Controls.Add(hScroll);
			Controls.Add(vScroll);
		}

		public GridSelection Selection { get; }
		public GridColumns Columns { get; }
		public CellOptimizeMode OptimizeMode { get; set; }
		public GridSelectionMode SelectionMode { get; set; }
		public string ToolTipText { get; set; }
		public int RowsCount => cells.GetLength(0);
		public int ColumnsCount => cells.GetLength(1);

		public int DefaultHeight
		{
			get { return defaultHeight; }
			set { defaultHeight = Math.Max(1, value); LayoutChanged(); }
		}

		public int FixedRows
		{
			get { return fixedRows; }
			set { fixedRows = Math.Max(0, value); LayoutChanged(); }
		}

		public int FixedColumns
		{
			get { return fixedColumns; }
			set { fixedColumns = Math.Max(0, value); LayoutChanged(); }
		}

		/// <summary>The cell at a place, null where none was set.</summary>
		public Cells.Cell this[int row, int col]
		{
			get { return cells[row, col]; }
			set {
				Cells.Cell old = cells[row, col];
				if (old != null && old != value)
					old.Grid = null;
				cells[row, col] = value;
				if (value != null) {
					value.Grid = this;
					value.Position = new Position(row, col);
				}
				Invalidate();
			}
		}

		/// <summary>Resizes the table; cells inside both the old and the new size are kept.</summary>
		public void Redim(int rows, int cols)
		{
			var newCells = new Cells.Cell[rows, cols];
			var newWidths = new int[cols];
			for (int c = 0; c < cols; c++)
				newWidths[c] = c < widths.Length ? widths[c] : DefaultColumnWidth;
			for (int r = 0; r < RowsCount; r++)
				for (int c = 0; c < ColumnsCount; c++)
					if (r < rows && c < cols)
						newCells[r, c] = cells[r, c];
					else if (cells[r, c] != null)
						cells[r, c].Grid = null;
			Replace(newCells, newWidths);
		}

		/// <summary>Fits every column to its widest cell.</summary>
		public void AutoSizeCells()
		{
			for (int c = 0; c < ColumnsCount; c++)
				AutoSizeColumn(c, 0, RowsCount - 1);
		}

		internal void RemoveColumns(int start, int count)
		{
			int cols = ColumnsCount - count;
			var newCells = new Cells.Cell[RowsCount, cols];
			var newWidths = new int[cols];
			for (int c = 0; c < ColumnsCount; c++) {
				bool removed = c >= start && c < start + count;
				int to = c < start ? c : c - count;
				if (!removed)
					newWidths[to] = widths[c];
				for (int r = 0; r < RowsCount; r++) {
					Cells.Cell cell = cells[r, c];
					if (cell == null)
						continue;
					if (removed) {
						cell.Grid = null;
					} else {
						newCells[r, to] = cell;
						cell.Position = new Position(r, to);
					}
				}
			}
			Replace(newCells, newWidths);
		}

		internal void AutoSizeColumn(int col, int startRow, int endRow)
		{
			int width = 0;
			for (int r = Math.Max(0, startRow); r <= Math.Min(endRow, RowsCount - 1); r++) {
				Cells.Cell cell = cells[r, col];
				if (cell == null)
					continue;
				Cells.Views.Cell view = Prepare(cell, r, col);
				width = Math.Max(width, cell.MeasureContent(view.Font ?? Font));
			}
			if (width > 0) {
				widths[col] = width;
				LayoutChanged();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutChanged();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int fr = Math.Min(fixedRows, RowsCount), fc = Math.Min(fixedColumns, ColumnsCount);
			int fixedWidth = Left(fc, false), fixedHeight = fr * defaultHeight;
			if (hScroll.Visible && vScroll.Visible)
				g.FillRectangle(SystemBrushes.Control, vScroll.Left, hScroll.Top, vScroll.Width, hScroll.Height);
			// Scrolling part first, then the fixed rows, the fixed columns and their corner on top.
			PaintPart(g, Rectangle.FromLTRB(fixedWidth, fixedHeight, viewport.Right, viewport.Bottom), fr, RowsCount, fc, ColumnsCount);
			PaintPart(g, Rectangle.FromLTRB(fixedWidth, 0, viewport.Right, fixedHeight), 0, fr, fc, ColumnsCount);
			PaintPart(g, Rectangle.FromLTRB(0, fixedHeight, fixedWidth, viewport.Bottom), fr, RowsCount, 0, fc);
			PaintPart(g, Rectangle.FromLTRB(0, 0, fixedWidth, fixedHeight), 0, fr, 0, fc);
			g.ResetClip();
			base.OnPaint(e);
		}

		/// <summary>
		/// Any button selects the clicked row (a right click keeps a selection holding it, and the
		/// menu of the grid or its parent still opens). A left click on a check box toggles it.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
			int row, col;
			if (!HitTest(e.Location, out row, out col) || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right))
				return;
			if (row >= Math.Min(fixedRows, RowsCount))
				Selection.Click(row, col, e.Button == MouseButtons.Right,
					(ModifierKeys & Keys.Control) != 0, (ModifierKeys & Keys.Shift) != 0);
			if (e.Button == MouseButtons.Left)
				Toggle(cells[row, col] as Cells.CheckBox);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (vScroll.Visible)
				ScrollTo(vScroll, vScroll.Value - Math.Sign(e.Delta) * 3 * defaultHeight);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			Position active = Selection.Active;
			if (e.KeyCode == Keys.Space && active.Row >= 0) {
				Toggle(cells[active.Row, active.Column] as Cells.CheckBox);
				e.Handled = true;
			}
		}

		private static void Toggle(Cells.CheckBox box)
		{
			if (box != null)
				box.Checked = box.Checked != true;
		}

		private Cells.Views.Cell Prepare(Cells.Cell cell, int row, int col)
		{
			Cells.Views.Cell view = cell.View ?? new Cells.Views.Cell();
			view.Prepare(new CellContext(new Position(row, col)));
			return view;
		}

		private void PaintPart(Graphics g, Rectangle clip, int rowFrom, int rowTo, int colFrom, int colTo)
		{
			clip.Intersect(viewport);
			if (clip.Width <= 0 || clip.Height <= 0)
				return;
			g.SetClip(clip);
			if (rowFrom >= fixedRows)
				rowFrom = Math.Max(rowFrom, fixedRows + vScroll.Value / defaultHeight);
			for (int r = rowFrom; r < rowTo; r++) {
				int top = Top(r);
				if (top >= clip.Bottom)
					break;
				for (int c = colFrom; c < colTo; c++) {
					var bounds = new Rectangle(Left(c, true), top, widths[c], defaultHeight);
					if (bounds.Right > clip.Left && bounds.Left < clip.Right && cells[r, c] != null)
						PaintCell(g, cells[r, c], r, c, bounds);
				}
			}
		}

		private void PaintCell(Graphics g, Cells.Cell cell, int row, int col, Rectangle bounds)
		{
			Cells.Views.Cell view = Prepare(cell, row, col);
			view.DrawBackground(g, bounds, BackColor);
			if (Selection.IsSelectedRow(row)) {
				using (var brush = new SolidBrush(Color.FromArgb(70, SystemColors.Highlight)))
					g.FillRectangle(brush, bounds);
			}
			cell.DrawContent(g, bounds, view.Font ?? Font,
				view.ForeColor.IsEmpty ? ForeColor : view.ForeColor, view.TextAlignment);
		}

		/// <summary>The top of a row on screen; rows below the fixed ones move with the scroll bar.</summary>
		private int Top(int row)
		{
			return row * defaultHeight - (row < fixedRows ? 0 : vScroll.Value);
		}

		/// <summary>The left of a column, on screen when scrolled, else within the whole table.</summary>
		private int Left(int col, bool scrolled)
		{
			int x = 0;
			for (int c = 0; c < col; c++)
				x += widths[c];
			return scrolled && col >= fixedColumns ? x - hScroll.Value : x;
		}

		private bool HitTest(Point p, out int row, out int col)
		{
			row = col = -1;
			if (!viewport.Contains(p))
				return false;
			int fixedHeight = Math.Min(fixedRows, RowsCount) * defaultHeight;
			row = p.Y < fixedHeight ? p.Y / defaultHeight : (p.Y + vScroll.Value) / defaultHeight;
			// Fixed columns come first, so a point over them never reaches a column scrolled beneath.
			for (int c = 0; c < ColumnsCount; c++) {
				int left = Left(c, true);
				if (p.X >= left && p.X < left + widths[c]) {
					col = c;
					break;
				}
			}
			return row < RowsCount && col >= 0;
		}

		private void Replace(Cells.Cell[,] newCells, int[] newWidths)
		{
			cells = newCells;
			widths = newWidths;
			Selection.Trim(RowsCount, ColumnsCount);
			LayoutChanged();
		}

		/// <summary>Shows the scroll bars the table needs and keeps their values in range.</summary>
		private void LayoutChanged()
		{
			int totalWidth = Left(ColumnsCount, false), totalHeight = RowsCount * defaultHeight;
			int fixedWidth = Left(Math.Min(fixedColumns, ColumnsCount), false);
			int fixedHeight = Math.Min(fixedRows, RowsCount) * defaultHeight;
			Size client = ClientSize;
			bool needH = false, needV = false;
			for (int pass = 0; pass < 2; pass++) {
				needH = totalWidth > client.Width - (needV ? vScroll.Width : 0);
				needV = totalHeight > client.Height - (needH ? hScroll.Height : 0);
			}
			viewport = new Rectangle(0, 0, client.Width - (needV ? vScroll.Width : 0), client.Height - (needH ? hScroll.Height : 0));
			hScroll.SetBounds(0, viewport.Bottom, viewport.Width, hScroll.Height);
			vScroll.SetBounds(viewport.Right, 0, vScroll.Width, viewport.Height);
			SetBar(hScroll, needH, totalWidth - fixedWidth, viewport.Width - fixedWidth, 20);
			SetBar(vScroll, needV, totalHeight - fixedHeight, viewport.Height - fixedHeight, defaultHeight);
			Invalidate();
		}

		private static void SetBar(ScrollBar bar, bool visible, int content, int page, int step)
		{
			bar.Visible = visible;
			bar.Minimum = 0;
			bar.Maximum = Math.Max(0, content - 1);
			bar.LargeChange = Math.Max(1, page);
			bar.SmallChange = step;
			ScrollTo(bar, visible ? bar.Value : 0);
		}

		private static void ScrollTo(ScrollBar bar, int value)
		{
			bar.Value = Math.Max(0, Math.Min(value, bar.Maximum - bar.LargeChange + 1));
		}
	}
}
