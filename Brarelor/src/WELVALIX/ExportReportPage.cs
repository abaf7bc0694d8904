/*
 * Bit flags selecting which report pages to export; All (511) is the sum of all nine bits.
 */
using System;

namespace Brarelor.WELVALIX
{
	[Flags]
	enum ExportReportPage
	{
		QualificationLaptimesTable = 1,
		RaceLaptimesTable = 2,
		RaceLaptimesGraph = 4,
		GapsTable = 8,
		GapsGraph = 16,
		PositionsGraph = 32,
		Histograms = 64,
		Statistics = 128,
		LapByLap = 256,
		All= 511
	}
}
