using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Brarelor
{
	/// <summary>
	/// Sorts the columns of a listview control by a priority order of columns, comparing values
	/// that parse as numbers numerically and all other values as text.
	/// </summary>
	class Sorter : IComparer {
		#region Static fields - regular expressions and number format
		static NumberFormatInfo nf;
		static Regex doubleReg;
		
		static Sorter() {
			// Clone first, because the culture's own number format may be read-only; only the
			// decimal separator is forced to "." so that "1.5" parses the same in every culture.
			nf = Application.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
			nf.NumberDecimalSeparator = ".";
			doubleReg = new Regex(@"^\d+(\.\d+)?\%?$", RegexOptions.Compiled);
		}
		#endregion
		
		#region Fields
		/// <summary>A string of column indexes in which to sort.  With the first character being the 
		/// primary key, second character being the secondary key etc.
		/// Each column index is stored as a letter counted from 'a'.</summary>
		string order;
		/// <summary>1 or -1 to denote whether it should be a normal or reverse sort</summary>
		int direction;
		#endregion
		
		#region Constructors
		/// <summary>Creates a sort object initialised to sort the column at a ascending order
		/// as required by the ColumnClick event of the ListView</summary>
		internal Sorter(int column) {
			order = ((char)('a' + column)).ToString();
			direction = 1;
		}
		
		/// <summary>Creates a sort object with the column at the front of the sorting priority.
		/// If the first column in the order is the column specified then the direction of the
		/// previous sorter is reversed, otherwise it is kept.
		/// <para>This is so that if you click on the same column in the ListView multiple times
		/// it toggles between forwards and backwards sorting.</para>
		/// <para>At most 20 columns are kept in the sort order.</para>
		/// </summary>
		internal Sorter(int column, Sorter sorter) {
			char c = (char)('a' + column);
			direction = sorter.direction;
			if (c == sorter.order[0]) {
				direction = -direction;
			}
			
			// Moves the column to the front and drops its earlier place, so each column appears
			// once. For example, order "bca" with a click on column c gives "cba".
			order = c + sorter.order.Replace(c.ToString(), "");
			// Caps the order at 20 keys.
			order = order.Substring(0, order.Length > 20 ? 20 : order.Length);
		}
		#endregion
		
		#region IComparer Members
		/// <summary>Compares two listview items using the sort order in the current object</summary>
		public int Compare(object x, object y) {
			int result;
			int i = -1;
			do {
				i++;
				// Turns the stored letter back into a subitem index; both items must have that
				// many subitems.
				int index = order[i] - (int)'a';
				string a = ((ListViewItem)x).SubItems[index].Text.Trim();
				string b = ((ListViewItem)y).SubItems[index].Text.Trim();
				
				double xd, yd;
				// Removing the percent sign lets "12%" compare as the number 12.
				bool xr = double.TryParse(a.Replace("%", ""), NumberStyles.Any, nf, out xd);
				bool yr = double.TryParse(b.Replace("%", ""), NumberStyles.Any, nf, out yd);
				
				// A number always sorts before text, whatever the column.
				if (xr) {
					if (!yr) {
						result = -1;
					} else {
						result = xd.CompareTo(yd);
					}
				} else if (yr) {
					result = 1;
				} else {
					result = a.CompareTo(b);
				}
			} while (result == 0 & i < order.Length-1);
			// The direction flips the whole result, so the lower-priority keys also reverse.
			return result * direction;
		}
		#endregion
	}
}
