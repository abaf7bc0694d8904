/*
 * Supplies legend colours from two fixed palettes: the primary colour cycles every 15 indices, and
 * the secondary changes after each full primary cycle, so the pairs repeat every 60 indices.
 */
using System.Drawing;

namespace Brarelor
{
	static class LegendColors
	{
		static int[] primaryColorCodes;
		static int[] secondaryColorCodes;
		static Color[] primaryColors;
		static Color[] secondaryColors;

		static LegendColors()
		{
			primaryColorCodes = new int[]{ 0xFF0000, 0x00CC00, 0x0000FF, 0xCC33FF, 0xFF88AA, 0x229922, 0x0099FF, 0xDDDD00, 0x993399, 0x1100BB, 0x999999, 0x333333, 0x33CCCC, 0xAACC66, 0x888844 };
			secondaryColorCodes = new int[]{ 0xFFFFFF, 0xFFFF00, 0x00FFFF, 0xFF80FF };

			primaryColors = new Color [primaryColorCodes.Length];
			// Subtracting 0x1000000 sets the alpha byte to FF in the int, e.g. 0xFF0000 becomes
			// 0xFFFF0000, fully opaque.
			for ( int i = 0; i < primaryColorCodes.Length; i++ ) primaryColors[i] = Color.FromArgb( primaryColorCodes[i] - 0x1000000 );

			secondaryColors = new Color [secondaryColorCodes.Length];
			for ( int i = 0; i < secondaryColorCodes.Length; i++ ) secondaryColors[i] = Color.FromArgb( secondaryColorCodes[i] - 0x1000000 );
		}

		public static Color GetPrimaryColor( int index )
		{
			return primaryColors[index % primaryColorCodes.Length];
		}

		/// <summary>
		/// E.g. index 17 gives primary 17 % 15 = 2 and secondary 17 / 15 = 1.
		/// </summary>
		public static Color GetSecondayColor( int index )
		{
			int div = index / primaryColorCodes.Length;
			return secondaryColors[div % secondaryColorCodes.Length];
		}	
	}
}
