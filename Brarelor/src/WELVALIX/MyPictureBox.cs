/*
 * Picture box that paints only in its own paint handler, double-buffered, and redraws whenever
 * resized.
 */
using System.Windows.Forms;

namespace Brarelor.WELVALIX
{
	public class MyPictureBox : PictureBox
	{
		public MyPictureBox ()
		{
			SetStyle (ControlStyles.UserPaint, true);
			SetStyle (ControlStyles.AllPaintingInWmPaint, true);
			SetStyle (ControlStyles.DoubleBuffer, true);
			SetStyle (ControlStyles.ResizeRedraw, true);
			UpdateStyles ();
		}
	}
}
