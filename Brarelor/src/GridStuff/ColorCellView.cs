/*
 * Supplies SourceGrid cell views that differ only in background colour, as shared static instances
 * for fastest laps, pit stops and alternating row shading.
 */
using System.Drawing;

namespace Brarelor.GridStuff
{
    class ColorCellView : SourceGrid.Cells.Views.Cell
    {
        internal ColorCellView(Color color)
        {
            this.BackColor = color;
        }

        /// <summary>
        /// The copy takes only the background colour from the source view.
        /// </summary>
        internal ColorCellView(ColorCellView view)
        {
            this.BackColor = view.BackColor;
        }

        internal static readonly ColorCellView CompetitorFastest = new ColorCellView(Color.FromArgb(0xE0, 0xFF, 0xE0));

        internal static readonly ColorCellView EventFastest = new ColorCellView(Color.PaleGreen);
        
        internal static readonly ColorCellView Pitstop = new ColorCellView(Color.FromArgb(0xF0, 0xE0, 0xFF));

        /// <summary>
        /// OddRow uses colour entry 1 and EvenRow entry 0, the same pairing DriverListCellView
        /// gives grid rows 0 and 1.
        /// </summary>
        internal static readonly ColorCellView OddRow = new ColorCellView(DB.alternateRowColors[1]);

        internal static readonly ColorCellView EvenRow = new ColorCellView(DB.alternateRowColors[0]);
    }
}
