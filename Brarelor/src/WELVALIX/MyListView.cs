/*
 * ListView with double buffering and text caching turned on to reduce flicker on redraw.
 */
using System.Windows.Forms;


namespace Brarelor.WELVALIX
{
    public class MyListView: ListView
    {
        public MyListView()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.CacheText, true);
            this.UpdateStyles();
        }
    }
}
