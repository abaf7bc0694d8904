/*
 * Shared declarations for the rest of the program: callback delegates, option and status enums,
 * the HTML comment placeholders used as report template markers, and the interfaces that
 * log-converter and report plugins implement. Report-related pieces link up through
 * ReportPluginContext, which the ReportPluginAction delegate and IReportPlugin.Export both take.
 * FinishStatus carries Description texts that Competitor reads by reflection when it has no status
 * string of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Editors;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml.XPath;
using System.Data.SqlClient;

namespace Brarelor
{
	#region delegates

	/// <summary>
	/// Callback for a button press that carries AbcEventArgs alongside the sender.
	/// </summary>
	delegate void ButtonPressedDelegate(object sender, AbcEventArgs e);
	public delegate void ReportPluginAction(ReportPluginContext context);
	/// <summary>
	/// Progress callback that receives the completion amount as a double.
	/// </summary>
	public delegate void ReportProgress(double percent);

	#endregion

	#region enums

	/// <summary>
	/// Each member is a distinct power of two so pages can be combined with bitwise OR; for example
	/// GapsTable | GapsGraph is 8 + 16 = 24.
	/// </summary>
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
		/// <summary>
		/// Sum of every single-page bit, 511, so All selects each page at once.
		/// </summary>
		All = 1 + 2 + 4 + 8 + 16 + 32 + 64 + 128 + 256,
	}

	/// <summary>
	/// Marks how a career entry is to be handled: added, removed, flagged as wrong, or left as is.
	/// </summary>
	enum CareerItemFlag
	{
		ItemToBeAdded, ItemToBeRemoved, WrongItem, NormalItem
	}

	enum ShowColumn
	{
		/// <summary>
		/// Auto is a third choice besides forcing a column to be shown or hidden.
		/// </summary>
		Show, Hide, Auto
	}

	enum LineDrawerStyle
	{
		/// <summary>
		/// Active and inactive variants exist for each graph kind, plus one for the legend.
		/// </summary>
		Legend,
		PositionsActive, PositionsInactive,
		GapsActive, GapsInactive,
		LaptimesActive, LaptimesInactive
	}
	enum ReportPage
	{
		Qualification, Race, RaceGraph, Gaps, GapsGraph, PositionsGraph, LapByLap, FastestLaps
	}

	enum RecordsGrouping
	{
		ByDriver, ByCar
	}

	enum GroupStatisticsBy
	{
		Driver, Track, Car
	}

	enum StatisticsPeriod
	{
		/// <summary>
		/// Since, Until and Period are the choices that need dates supplied from outside this enum.
		/// </summary>
		All, Today, LastWeek, LastMonth, Since, Until, Period
	}

	public enum EventType
	{
		Online, Offline, Unknown
	}

	public enum StartType
	{
		Standing, Rolling, Unknown
	}

	public enum Humanity
	{
		Human,
		Bot,
		Unknown
	}

	/// <summary>
	/// Each Description text is what Competitor.FinishStatusString falls back to when no explicit
	/// status string has been set.
	/// </summary>
	public enum FinishStatus
	{
		[DescriptionAttribute("Finished")]
		Finished = 0,
		[DescriptionAttribute("Did not finish")]
		DNF,
		[DescriptionAttribute("Did not start")]
		DNS,
		[DescriptionAttribute("Disqualification")]
		DQ,
		[DescriptionAttribute("Engine failure")]
		Engine,
		[DescriptionAttribute("Gearbox failure")]
		Gearbox,
		[DescriptionAttribute("Clutch failure")]
		Clutch,
		[DescriptionAttribute("Suspension  failure")]
		Suspension,
		[DescriptionAttribute("Breaks failure")]
		Breaks,
		[DescriptionAttribute("Collision")]
		Collision,
		[DescriptionAttribute("Engine stalled")]
		EngineStalled,
		[DescriptionAttribute("Electronics failure")]
		Electronics,
		[DescriptionAttribute("Out of fuel")]
		Fuel,
		[DescriptionAttribute("Unknown reason")]
		Unknown
	}

	#endregion

	#region value markers

	/// <summary>
	/// Placeholders written as HTML comments, which a template can hold without rendering them and
	/// which the report code swaps for real content.
	/// </summary>
	static class ValueMarker
	{
		internal const string Wrapper = "<!-- Content -->";
		internal const string Version = "<!-- Version -->";
		internal const string SummarySimulator = "<!-- Simulator -->";
		internal const string SummaryPolePosition = "<!-- PolePosition -->";
		internal const string SummaryTrack = "<!-- Track -->";
		internal const string SummaryPolePositionTime = "<!-- PolePositionTime -->";
		internal const string SummaryRaceDateTime = "<!-- RaceDateTime -->";
		internal const string SummaryWinner = "<!-- Winner -->";
		internal const string SummaryQualificationDateTime = "<!-- QualificationDateTime -->";
		internal const string SummaryAverageSpeed = "<!-- AverageSpeed -->";
		internal const string SummaryLapsCount = "<!-- LapsCount -->";
		internal const string SummaryFastestLapOwner = "<!-- FastestLapOwner -->";
		internal const string SummaryDriversCount = "<!-- DriversCount -->";
		internal const string SummaryFastestLapTime = "<!-- FastestLapTime -->";
		/// <summary>
		/// The begin and end markers enclose a block of the template that is emitted once per
		/// competitor.
		/// </summary>
		internal const string CompetitorRepeatBegin = "<!-- CompetitorRepeatStart -->";
		internal const string CompetitorRepeatEnd = "<!-- CompetitorRepeatStop -->";
		internal const string CompetitorStart = "<!-- Start -->";
		internal const string CompetitorFinish = "<!-- Finish -->";
		internal const string CompetitorDriver = "<!-- Driver -->";
		internal const string CompetitorCar = "<!-- Car -->";
		internal const string CompetitorCarClass = "<!-- CarClass -->";
		internal const string CompetitorLaps = "<!-- Laps -->";
		internal const string CompetitorRaceTime = "<!-- RaceTime -->";
		internal const string CompetitorFastestLap = "<!-- FastestLap -->";
		internal const string CompetitorQualTime = "<!-- QualTime -->";
		internal const string TableBody = "<!-- TableContent -->";
		internal const string PositionsPicture = "<!-- PositionsPicture -->";
		/// <summary>
		/// PositionsLegend, GapsLegend and RaceGraphLegend hold the same text, so any one of them
		/// matches the legend placeholder of every graph template.
		/// </summary>
		internal const string PositionsLegend = "<!-- LegendPicture -->";
		internal const string GapsPicture = "<!-- GapsPicture -->";
		internal const string GapsLegend = "<!-- LegendPicture -->";
		internal const string RaceGraphPicture = "<!-- RaceGraphPicture -->";
		internal const string RaceGraphLegend = "<!-- LegendPicture -->";
	}

	#endregion

	#region plugin interfaces

	/// <summary>
	/// Common base of both converter kinds: a file check, about text, and a one-time setup call
	/// that receives a directory.
	/// </summary>
	public interface ILogConverter
	{
		bool IsSupportedLogFile(string fileName);
		string GetAboutInfo();
		void Initialize(string dir);
	}

	public interface INativeConverter : ILogConverter
	{
		/// <summary>
		/// Writes its result through the supplied NativePluginContext and returns nothing.
		/// </summary>
		void ConvertToChampionship(NativePluginContext context);
	}

	public interface ICommonFormatConverter : ILogConverter
	{
		/// <summary>
		/// Returns its result as a list of strings built from the given PluginContext.
		/// </summary>
		List<string> ConvertToCommonFormat(PluginContext context);
	}

	/// <summary>
	/// Contract for a report exporter: the caption and image describe its button, and Export does
	/// the work with the context it is handed.
	/// </summary>
	public interface IReportPlugin
	{
		string GetAboutInfo();
		string GetButtonCaption();
		Image GetButtonImage();
		void SetWorkingDirectory(string workingDirectory);
		ReportPluginCapabilities GetCapatibilities();
		void Export(ReportPluginContext context);
	}
	#endregion
}
