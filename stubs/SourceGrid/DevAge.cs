// Stand-in for the SourceGrid/DevAge grid library, written from the program's calls
// (not from the library's source): the DevAge types the program names.
namespace DevAge.Drawing
{
	/// <summary>How a grid cell places its content.</summary>
	public enum ContentAlignment
	{
		MiddleCenter,
		MiddleLeft,
	}
}

namespace DevAge.Windows.Forms
{
	/// <summary>A plain numeric up-down box.</summary>
	public class DevAgeNumericUpDown : System.Windows.Forms.NumericUpDown
	{
	}
}
