/*
 * Holds a car's full name, short name and class; sorting compares full names with culture-aware
 * string comparison, and ToString shows the full name.
 */
using System;

namespace Brarelor.WELVALIX
{
	public class Car : IComparable
	{
		public string carClass;
		public string name;
		public string shortName;

		public Car (string name, string shortName, string carClass)
		{
			this.shortName = shortName;
			this.name = name;
			this.carClass = carClass;
		}

		public int CompareTo (object obj)
		{
			return name.CompareTo ((obj as Car).name);
		}

		public override string ToString ()
		{
			return name;
		}
	}
}
