/*
 * SourceGrid cell views that differ only by background colour; shared static instances cover
 * alternating rows, a competitor's or the event's fastest lap and pit stops, and the copy
 * constructor takes only another view's background colour.
 */
using System.Drawing;
using SourceGrid.Cells.Views;

namespace Brarelor.WELVALIX.GridStuff
{
	internal class ColorCellView : Cell
	{
		internal ColorCellView (Color color)
		{
			this.BackColor = color;
		}

		internal ColorCellView (ColorCellView view)
		{
			this.BackColor = view.BackColor;
		}

		internal static readonly ColorCellView CompetitorFastest = new ColorCellView (Color.FromArgb (224, 255, 224));
		internal static readonly ColorCellView EvenRow = new ColorCellView (DB.alternateRowColors [0]);
		internal static readonly ColorCellView EventFastest = new ColorCellView (Color.PaleGreen);
		internal static readonly ColorCellView OddRow = new ColorCellView (DB.alternateRowColors [1]);
		internal static readonly ColorCellView Pitstop = new ColorCellView (Color.FromArgb (240, 224, 255));
	}
}
