/*
 * Grid cell view that recolours itself on every draw by row number, alternating the two shared row
 * colours.
 */
using SourceGrid.Cells.Views;

namespace Brarelor.WELVALIX.GridStuff
{
	internal class DriverListCellView : Cell
	{
		protected override void PrepareView (SourceGrid.CellContext context)
		{
			this.BackColor = DB.alternateRowColors [(context.Position.Row + 1) % 2];
			base.PrepareView (context);
		}

		internal static readonly DriverListCellView Default = new DriverListCellView ();
	}
}
