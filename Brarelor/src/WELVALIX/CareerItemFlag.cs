using System;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Flags for each career mode item for indicate what we have to do with it
	/// </summary>
	enum CareerItemFlag
	{
		/// <summary>
		/// Tells what to do with a career item when changes are applied.
		/// </summary>
		ItemToBeAdded = 0,		// mark an item as "to be added"
		ItemToBeRemoved = 1,	// item will be removed
		WrongItem = 2,			// item is invalid
		NormalItem = 3			// item will be unchanged
	}
}
