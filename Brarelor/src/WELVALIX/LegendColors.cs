/*
 * Maps an index to colours from fixed palettes: the primary colour cycles through the first table,
 * and the secondary colour advances each time that table wraps round.
 */
using System.Drawing;

namespace Brarelor.WELVALIX
{
	internal static class LegendColors
	{
		private static readonly int[] primaryColorCodes;
		private static readonly Color[] primaryColors;

		private static readonly int[] secondaryColorCodes;
		private static readonly Color[] secondaryColors;

		static LegendColors ()
		{
			primaryColorCodes = new int[]
				{
					0xFF0000,
					0x00CC00,
					0x0000FF,
					0xCC33FF,
					0xFF88AA,
					0x229922,
					0x0099FF,
					0xDDDD00,
					0x993399,
					0x1100BB,
					0x999999,
					0x333333,
					0x33CCCC,
					0xAACC66,
					0x888844
				};
			secondaryColorCodes = new int[]
				{
					0xFFFFFF,
					0xFFFF00,
					0x00FFFF,
					0xFF80FF
				};
			primaryColors = new Color[primaryColorCodes.Length];
			for (int i = 0; i < primaryColorCodes.Length; i++)
				primaryColors [i] = Color.FromArgb (primaryColorCodes [i] - 0x1000000);

			secondaryColors = new Color[secondaryColorCodes.Length];
			for (int i = 0; i < secondaryColorCodes.Length; i++)
				secondaryColors [i] = Color.FromArgb (secondaryColorCodes [i] - 0x1000000);
		}


		public static Color GetPrimaryColor (int index)
		{
			return primaryColors [index % primaryColorCodes.Length];
		}

		public static Color GetSecondayColor (int index)
		{
			// With 15 primary codes, index 17 gives primary 2 and secondary 1, since 17 / 15 is 1.
			int secondaryStride = index / primaryColorCodes.Length;
			return secondaryColors [secondaryStride % secondaryColorCodes.Length];
		}
	}
}
