using System;
using System.Text.RegularExpressions;

namespace Brarelor
{
	/// <summary>
	/// Driver is the object that represents a driver that took part in the championship
	/// </summary>
	public class Driver : IComparable
	{
		/// <summary>
		/// The name of the driver
		/// </summary>
		public string name;

		/// <summary>
		/// Initializes this object with a specified name.
		/// </summary>
		/// <param name="name">Name of the driver to set</param>
		public Driver(string name)
		{
			this.name = name;
		}


		/// <summary>
		/// Shared sentinel used where a choice means all drivers.
		/// </summary>
		internal static Driver anyDriver = new Driver("=== Any driver =============");

		/// <summary>
		/// Provides the information about the humanity or robotity of the Driver.
		/// </summary>
		public Humanity humanity = Humanity.Unknown;


		/// <summary>
		/// Static, so switching it changes how every Driver is shown at once.
		/// </summary>
		internal static bool showLastName = false;
		/// <summary>
		/// Takes the last run of word characters, skipping trailing non-word ones: "John Smith."
		/// gives "Smith".
		/// </summary>
		static Regex lastNameRegex = new Regex(@"(?<lastname>\w+)\W*$",RegexOptions.Compiled);
		/// <summary>
		/// Overrides the <i>ToString</i> of the Object class. 
		/// If the <i>showLastName</i> is true, only the last name is displayed without first name 
		/// 
		/// </summary>
		/// <seealso href="ms-help://MS.NETFrameworkSDK.v1/cpref/html/frlrfsystemobjectclasstostringtopic.htm">Object.ToString Method</seealso>
		/// <returns>Name or last neme of driver if ommited F<i>irstname</i> is ommited and only Lastname returned</returns>
		public override string ToString()
		{
			if( showLastName )
			{
				Match match = lastNameRegex.Match(name);
				if( !match.Success )
				{
					// A name without any word character is shown in full.
					return name;
				}
				else
				{
					return match.Result("${lastname}");
				}
			}
			else
			{
				return name;
			}
		}
		#region IComparable Members

		/// <summary>
		///  Compares the current instance with another object of the same type.
		/// </summary>
		/// <seealso href="ms-help://MS.NETFramework.v11/MS.NETFrameworkSDKv1.1/cpref/html/frlrfsystemicomparableclasscompareto.htm">IComparable.CompareTo Method</seealso>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>A Object that indicates the relative order of the objects being compared.</returns>
		public int CompareTo(object obj)
		{
			// Ordinal-culture string comparison by name only; a non-Driver argument throws
			// InvalidCastException and a null name throws NullReferenceException.
			return name.CompareTo(((Driver)obj).name);
		}

		#endregion
	}
}
