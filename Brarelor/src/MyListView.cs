/*
 * List view that turns on double buffering and text caching in its constructor.
 */
using System.Windows.Forms;

namespace Brarelor
{
    public class MyListView : ListView
    {
        public MyListView()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.CacheText, true);

            UpdateStyles();
        }
    }
}
