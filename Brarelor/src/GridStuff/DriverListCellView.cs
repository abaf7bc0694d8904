/*
 * Gives a SourceGrid cell view that chooses its background from the row being drawn, alternating
 * between the two DB.alternateRowColors entries.
 */
using SourceGrid.Cells.Views;
using SourceGrid;

namespace Brarelor.GridStuff
{
    class DriverListCellView : SourceGrid.Cells.Views.Cell
    {
        public DriverListCellView()
        {
        }

        internal static readonly DriverListCellView Default = new DriverListCellView();

        protected override void PrepareView(CellContext context)
        {
            // Row 0 gets entry 1 and row 1 gets entry 0. The colour is set before the base call so
            // that it applies to this draw.
            BackColor = DB.alternateRowColors[(context.Position.Row + 1) % 2];
            base.PrepareView(context);
        }
    }
}
