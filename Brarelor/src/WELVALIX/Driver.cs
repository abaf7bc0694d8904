using System;
using System.Text.RegularExpressions;

namespace Brarelor.WELVALIX
{
	public class Driver : IComparable
	{
		static internal Driver anyDriver = new Driver("=== Any driver =============");
		/// <summary>
		/// Takes the last run of word characters before any trailing non-word characters; for
		/// example "Max Rider!" gives "Rider".
		/// </summary>
		static readonly Regex lastNameRegex = new Regex("(?<lastname>\\w+)\\W*$", RegexOptions.Compiled);
		/// <summary>
		/// Static, so switching it changes ToString for every Driver at once.
		/// </summary>
		static internal bool showLastName = false;

		public string name;
		public Humanity humanity = Humanity.Unknown;

		public Driver(string name)
		{
			this.name = name;
		}

		public int CompareTo(object obj)
		{
			// A non-Driver argument throws InvalidCastException; the string comparison is
			// culture-sensitive.
			return name.CompareTo(((Driver) obj).name);
		}
		
		public override string ToString()
		{
			if (showLastName)
			{
				Match m = lastNameRegex.Match(name);
				if (!m.Success)
					return name;
				return m.Result("${lastname}");
			}
			else
				return name;
		}
	}
}
