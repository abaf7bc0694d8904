using System;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// This class is used to store an item of career mode TreeView
	/// </summary>
	class CareerItemData : IComparable
	{
		internal String text;
		internal String textToAdd;
		/// <summary>
		/// Sorts items by track name; both items must have a track, and the other object must be a
		/// CareerItemData.
		/// </summary>
		int IComparable.CompareTo(Object obj)
		{
			return String.Compare(track.name, (obj as CareerItemData).track.name);
		}
		internal int calcLaps = 0;
		internal double calcLaptime = 0.0;
		internal Car car = null;
		internal CareerItemFlag flag = CareerItemFlag.NormalItem;
		internal int laps = 0;
		internal double laptime = 0.0;
		internal double referenceLaptime = 0.0;
		internal Track track = null;
	}
}
