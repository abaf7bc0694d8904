namespace Brarelor
{
	/// <summary>
	/// Summary description for HandicapItem.
	/// </summary>
	class HandicapItem
	{
		/// <summary>
		/// Holds a lap time for one track and car with a reference time and their difference, plus
		/// where the data came from.
		/// </summary>
		internal Track track;
		internal double time;
		internal double refTime;
		internal double diff;
		internal Car car;
		internal string source;
	}
}
