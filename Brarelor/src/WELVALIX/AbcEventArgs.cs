/*
 * Event data that carries a single character to ButtonPressedDelegate handlers.
 */
using System;

namespace Brarelor.WELVALIX
{
	class AbcEventArgs : EventArgs
	{
		private char _letter;

		internal AbcEventArgs(char letter)
		{
			Letter = letter;
		}

		public char Letter
		{
			get { return _letter; }
			set { _letter = value; }
		}
	}
}
