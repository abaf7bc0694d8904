/*
 * Styles for drawing lines: legend, plus active and inactive styles per chart.
 */
namespace Brarelor.WELVALIX
{
	enum LineDrawerStyle
	{
		Legend=0,
		PositionsActive=1,
		PositionsInactive=2,
		GapsActive=3,
		GapsInactive=4,
		LaptimesActive=5,
		LaptimesInactive=6
	}
}
