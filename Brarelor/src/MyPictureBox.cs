/*
 * Picture box that paints everything itself with double buffering and redraws on every resize,
 * which reduces flicker.
 */
using System.Windows.Forms;

namespace Brarelor
{
	public class MyPictureBox: PictureBox
	{
		public MyPictureBox()
		{
			this.SetStyle( ControlStyles.UserPaint, true );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.DoubleBuffer, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			this.UpdateStyles();
		}
	}
}
