/*
 * Numbers the report pages, from Qualification (0) to FastestLaps (7).
 */
namespace Brarelor.WELVALIX
{
	enum ReportPage
	{
		Qualification=0,
		Race=1,
		RaceGraph=2,
		Gaps=3,
		GapsGraph=4,
		PositionsGraph=5,
		LapByLap=6,
		FastestLaps=7
	}
}
