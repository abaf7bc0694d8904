/*
 * String markers, each an HTML comment, that name places in report text. They cover per-competitor
 * fields, a repeated competitor block, graph pictures and legends, summary values, the version,
 * the table body and the outer content.
 */
namespace Brarelor.WELVALIX
{
	static class ValueMarker
	{
		/// <summary>
		/// Each value is a complete HTML comment, so a marker left in a page stays invisible when a
		/// browser renders it.
		/// </summary>
		internal const string CompetitorCar = "<!-- Car -->";

		internal const string CompetitorCarClass = "<!-- CarClass -->";

		internal const string CompetitorDriver = "<!-- Driver -->";

		internal const string CompetitorFastestLap = "<!-- FastestLap -->";

		internal const string CompetitorFinish = "<!-- Finish -->";

		internal const string CompetitorLaps = "<!-- Laps -->";

		internal const string CompetitorQualTime = "<!-- QualTime -->";

		internal const string CompetitorRaceTime = "<!-- RaceTime -->";

		/// <summary>
		/// The begin and end markers are different strings, so the two ends of a competitor block
		/// can be told apart.
		/// </summary>
		internal const string CompetitorRepeatBegin = "<!-- CompetitorRepeatStart -->";

		internal const string CompetitorRepeatEnd = "<!-- CompetitorRepeatStop -->";

		internal const string CompetitorStart = "<!-- Start -->";

		/// <summary>
		/// GapsLegend, PositionsLegend and RaceGraphLegend hold the same string, so a search for
		/// any one of them finds every legend marker alike.
		/// </summary>
		internal const string GapsLegend = "<!-- LegendPicture -->";

		internal const string GapsPicture = "<!-- GapsPicture -->";

		internal const string PositionsLegend = "<!-- LegendPicture -->";

		internal const string PositionsPicture = "<!-- PositionsPicture -->";

		internal const string RaceGraphLegend = "<!-- LegendPicture -->";

		internal const string RaceGraphPicture = "<!-- RaceGraphPicture -->";

		internal const string SummaryAverageSpeed = "<!-- AverageSpeed -->";

		internal const string SummaryDriversCount = "<!-- DriversCount -->";

		internal const string SummaryFastestLapOwner = "<!-- FastestLapOwner -->";

		internal const string SummaryFastestLapTime = "<!-- FastestLapTime -->";

		internal const string SummaryLapsCount = "<!-- LapsCount -->";

		internal const string SummaryPolePosition = "<!-- PolePosition -->";

		internal const string SummaryPolePositionTime = "<!-- PolePositionTime -->";

		internal const string SummaryQualificationDateTime = "<!-- QualificationDateTime -->";

		internal const string SummaryRaceDateTime = "<!-- RaceDateTime -->";

		internal const string SummarySimulator = "<!-- Simulator -->";

		internal const string SummaryTrack = "<!-- Track -->";

		internal const string SummaryWinner = "<!-- Winner -->";

		/// <summary>
		/// Marks where table rows go, separate from Wrapper, which marks the outer content.
		/// </summary>
		internal const string TableBody = "<!-- TableContent -->";

		internal const string Version = "<!-- Version -->";

		internal const string Wrapper = "<!-- Content -->";
	}
}
