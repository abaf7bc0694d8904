/*
 * Holds the program's user settings as one serializable object and persists it with
 * BinaryFormatter, either as a binary value under a current-user registry key or in a file in the
 * working directory. GetDefaultOptions builds a complete default set. LoadOptions reads the file
 * when it exists and otherwise the registry, falls back to defaults when neither yields an object,
 * then repairs null or out-of-range fields. Save writes to whichever store
 * storePreferencesInRegistry selects and deletes the file when the registry is chosen, so the next
 * LoadOptions reads the registry. Reads pass through OptionsBinder, which restricts the types the
 * formatter may create.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;
using Brarelor.WELVALIX.Properties;

namespace Brarelor.WELVALIX
{
	[Serializable]
	internal class Options
	{

		/// <summary>
		/// Relative name, so the file is resolved against the process's current directory at each
		/// access.
		/// </summary>
		internal const string OptionsFileName = "options.bin";

		internal List<String> paths;

		/// <summary>
		/// imperial measures
		/// </summary>
		internal bool imperial;
		internal bool ignoreOfflineRaces;
		internal bool importOnlineLogs;
		internal bool verifyExtraStatsValue;
		internal bool autoAny;
		internal bool autoGenerateResults;
		internal bool workOffline;
		internal String[] favouritePaths;
		internal bool showFullNamesInTables;
		internal bool storePreferencesInRegistry;

		internal String lastWebReport2ExportPath;

		internal String nicks;

		internal bool highlightGapsTable;
		internal bool ignoreAbortedRaces;

		internal bool exportShowCarNumbers;
		internal int exportQualificationColumnsCount;
		internal int exportQualificationSort;
		internal int exportQualificationDriverNumber;
		internal Boolean exportQualificationHighlightFastestLaps;

		internal int exportRaceColumnsCount;
		internal int exportRaceSort;
		internal int exportRaceDriverNumber;
		internal Boolean exportRaceHighlightFastestLaps;

		internal int exportLegendWidth;
		internal Size exportRaceLapsGraphResolution;
		internal Size exportGapsGraphResolution;
		internal Size exportPositionsGraphResolution;
		internal int exportGapsColumnsCount;

		internal bool exportCreateSubfolder;
		internal String exportSubfolderName;

		internal bool exportAddReplayLink;
		internal String exportReplayLink;

		internal int maxVisibleGap;

		internal bool exportShowQualDiff;
		internal bool exportShowRaceDiff;
		internal bool exportShowCarClass;

		/// <summary>
		/// Three-way column choices for the web export, defaulting to ShowColumn.Auto.
		/// </summary>
		internal ShowColumn exportShowBallast;
		internal ShowColumn exportShowPenalty;
		internal ShowColumn exportShowTeam;

		internal bool showStartColumn;
		internal bool showFinishColumn;
		internal bool showTeamColumn;
		internal bool showCarColumn;
		internal bool showCarClassColumn;
		internal bool showLapsColumn;
		internal bool showRaceTimeColumn;
		internal bool showGapColumn;
		internal bool showFastestLapColumn;
		internal bool showQualLaptimeColumn;
		internal bool showQualDifference;
		internal bool showPositionsWonColumn;
		internal bool showLapsLedColumn;
		internal bool showAverageSpeedColumn;
		internal bool showPitStopsColumn;
		internal bool showPenaltyColumn;
		internal bool showOvertakesColumn;
		internal bool showBallastColumn;

		/// <summary>
		/// These two initializers apply whenever the constructor runs, but a deserialized instance
		/// takes its stored values instead.
		/// </summary>
		internal bool showInfoPanel = true;
		internal bool checkForUpdates = true;

		internal string ftpCacheFolder;
		internal bool ftpCheckSubfolders;

		internal string checkForUpdatesURL;
		internal DateTime lastCheckForUpdates;

		internal string gtlReferenceTimesURL;

		/// <summary>
		/// Overwritten with the running application's version by GetDefaultOptions, by LoadOptions
		/// when null, and by every Save.
		/// </summary>
		internal string optionsVersion;

		/// <summary>
		/// Kept within 1..50 by LoadOptions.
		/// </summary>
		internal int recordsPerTrack;
		internal RecordsGrouping recordsGrouping;
		internal StatisticsPeriod statisticsPeriod;

		/// <summary>
		/// Restricts deserialization to the exact types listed, which are the types of this class's
		/// fields plus Options itself.
		/// </summary>
		private sealed class OptionsBinder : SerializationBinder
		{
			private static readonly Type[] allowedTypes = new Type[]
			{
				typeof(Options), typeof(List<string>), typeof(string[]), typeof(string),
				typeof(Size), typeof(DateTime), typeof(ShowColumn),
				typeof(RecordsGrouping), typeof(StatisticsPeriod)
			};

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Resolves the pair without throwing; an unresolvable name gives null and is
				// rejected below.
				Type type = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName), false);

				// Any type not in the list aborts deserialization with SerializationException,
				// which both load methods turn into default options.
				if (type == null || Array.IndexOf(allowedTypes, type) < 0)
					throw new SerializationException("Unexpected type in settings data.");

				return type;
			}
		}

		/// <summary>
		/// Returns a fresh, fully populated instance with every list and string set to a non-null
		/// value; LoadOptions also uses it whenever nothing could be read.
		/// </summary>
		internal static Options GetDefaultOptions()
		{
			Options options = new Options();
			
			// Defaults to registry storage, so a first Save writes to the registry and removes any
			// options file.
			options.storePreferencesInRegistry = true;
			options.autoGenerateResults = true;
			options.paths = new List<string>();
			options.imperial = false;
			options.ignoreOfflineRaces = true;
			options.importOnlineLogs = true;
			options.verifyExtraStatsValue = true;
			options.autoAny = true;
			options.favouritePaths = new String[0];
			options.showFullNamesInTables = false;
			options.workOffline = false;
			options.nicks = "";
			options.highlightGapsTable = true;
			options.ignoreAbortedRaces = false;
			options.exportShowCarNumbers = false;

			options.exportQualificationColumnsCount = 6;
			options.exportQualificationSort = 0;
			options.exportQualificationDriverNumber = 0;
			options.exportQualificationHighlightFastestLaps = true;

			options.exportRaceColumnsCount = 6;
			options.exportRaceSort = 0;
			options.exportRaceDriverNumber = 0;
			options.exportRaceHighlightFastestLaps = true;
			
			options.exportLegendWidth = 800;
			options.exportRaceLapsGraphResolution = new Size(800, 400);
			options.exportGapsGraphResolution = new Size(800, 400);
			options.exportPositionsGraphResolution = new Size(800, 400);
			options.exportGapsColumnsCount = 5;

			options.exportCreateSubfolder = false;
			// Template with % placeholders that other code expands into a folder name.
			options.exportSubfolderName = "%year.%month.%day_%hour.%minute_%simulator_%track";

			options.exportAddReplayLink = false;
			options.exportReplayLink = "http://";

			options.maxVisibleGap = 0;

			options.exportShowCarClass = true;
			options.exportShowRaceDiff = false;
			options.exportShowQualDiff = false;
			options.exportShowBallast = ShowColumn.Auto;
			options.exportShowPenalty = ShowColumn.Auto;
			options.exportShowTeam = ShowColumn.Auto;

			options.showStartColumn = true;
			options.showFinishColumn = true;
			options.showTeamColumn = true;
			options.showCarColumn = true;
			options.showCarClassColumn = true;
			options.showLapsColumn = true;
			options.showRaceTimeColumn = true;
			options.showGapColumn = true;
			options.showFastestLapColumn = true;
			options.showQualLaptimeColumn = true;
			options.showQualDifference = true;
			options.showPositionsWonColumn = true;
			options.showLapsLedColumn = true;
			options.showAverageSpeedColumn = true;
			options.showPitStopsColumn = true;
			options.showPenaltyColumn = true;
			options.showOvertakesColumn = true;
			options.showBallastColumn = true;

			options.showInfoPanel = true;

			// Depends on DB.rootDirectory already being set when defaults are built.
			options.ftpCacheFolder = DB.rootDirectory + "\\_ftpCache";
			options.ftpCheckSubfolders = false;

			options.checkForUpdates = true;
			options.checkForUpdatesURL = "http://www.sim-analyzer.example/downloads/" + 
				"uploads/lastversion.txt";
			// MinValue makes any comparison with the current time treat the last check as long
			// ago.
			options.lastCheckForUpdates = DateTime.MinValue;
			// The same URL is restored in LoadOptions when the stored value is null.
			options.gtlReferenceTimesURL = "http://gtl.gplrank.info/refTimes";

			options.optionsVersion = Brarelor.WELVALIX.Properties.Settings.Default.Version;
			options.recordsPerTrack = 5;

			options.recordsGrouping = RecordsGrouping.ByDriver;
			options.statisticsPeriod = StatisticsPeriod.All;

			return options;
		}

		/// <summary>
		/// Opens the same key as GetMainRegistryKey, closes it straight away and reports only
		/// whether it could be opened or created.
		/// </summary>
		internal static Boolean IsMainRegistryKeyAccessable()
		{
			RegistryKey key;

			try
			{
				// OpenSubKey returns null when SOFTWARE can't be opened, and the next call then
				// throws; the catch-all turns that and any permission error into false.
				key = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
				key = key.CreateSubKey("FenbeTec",
								 RegistryKeyPermissionCheck.ReadWriteSubTree);

				if (key != null)
				{
					key.Close();
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the settings key opened for writing, creating it if needed, or null on any
		/// failure; the caller must Close it.
		/// </summary>
		internal static RegistryKey GetMainRegistryKey()
		{
			RegistryKey key;

			try
			{
				key = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
				key = key.CreateSubKey("FenbeTec",
										RegistryKeyPermissionCheck.ReadWriteSubTree);
			}
			catch
			{
				return null;
			}

			return key;
		}

		/// <summary>
		/// Shows an error box and returns without saving when the key can't be opened.
		/// </summary>
		internal static void SaveToRegistry(Options options)
		{
			RegistryKey key = GetMainRegistryKey();

			if (key == null)
			{
				MessageBox.Show("Can't save settings to Windows registry.",
								"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			BinaryFormatter serializer = new BinaryFormatter();

			MemoryStream stream = new MemoryStream();
			serializer.Serialize(stream, options);

			// GetBuffer returns the whole internal buffer, which can be longer than the data, so
			// exactly stream.Length bytes are copied.
			Byte[] serializedBytes = new Byte[stream.Length];
			Array.Copy(stream.GetBuffer(), serializedBytes, stream.Length);
			stream.Close();

			key.SetValue("Settings", serializedBytes, RegistryValueKind.Binary);
			key.Close();
		}

		/// <summary>
		/// Returns null when the key is unavailable or has no binary Settings value, letting
		/// LoadOptions choose defaults; unreadable data gives defaults here directly.
		/// </summary>
		internal static Options LoadFromRegistry()
		{
			RegistryKey key = GetMainRegistryKey();

			if (key == null)
				return null;

			Byte[] serializedBytes = key.GetValue("Settings", null) as Byte[];

			if (serializedBytes == null)
			{
				return null;
			}
			
			MemoryStream stream = new MemoryStream(serializedBytes);
			
			BinaryFormatter serializer = new BinaryFormatter();
			serializer.Binder = new OptionsBinder();

			Options options;

			try
			{
				// Data of another root type makes the as-cast return null, which LoadOptions also
				// replaces with defaults.
				options = serializer.Deserialize(stream) as Options;
			}
			catch (SerializationException)
			{
				options = GetDefaultOptions();
			}

			stream.Close();

			return options;
		}

		internal static void SaveToFile(Options options)
		{
			try
			{
				// Creates an empty file first so OpenWrite has one to open.
				if (!File.Exists(OptionsFileName)) File.Create(OptionsFileName).Close();

				using (Stream stream = File.OpenWrite(OptionsFileName))
				{

					BinaryFormatter serializer = new BinaryFormatter();

					serializer.Serialize(stream, options);

					stream.Close();
				}
			}
// ReSharper disable EmptyGeneralCatchClause
			catch (IOException) { }
			catch (SerializationException) { }
// ReSharper restore EmptyGeneralCatchClause
		}

		/// <summary>
		/// An IOException leaves null and LoadOptions then builds defaults; corrupt data gives
		/// defaults here.
		/// </summary>
		internal static Options LoadFromFile()
		{
			Options options = null;

			try
			{
				using (Stream stream = File.OpenRead(OptionsFileName))
				{
					BinaryFormatter serializer = new BinaryFormatter();
					serializer.Binder = new OptionsBinder();

					options = serializer.Deserialize(stream) as Options;

					stream.Close();
				}
			}
// ReSharper disable EmptyGeneralCatchClause
			catch (IOException) { }
// ReSharper restore EmptyGeneralCatchClause
			catch (SerializationException)
			{
				options = GetDefaultOptions();
			}

			return options;
		}

		internal static Options LoadOptions()
		{
			Options options;

			// The file takes precedence over the registry whenever it exists.
			if (File.Exists(OptionsFileName))
			{
				options = LoadFromFile();
			}
			else
			{
				options = LoadFromRegistry();
			}
				
			if (options == null)
			{
				options = GetDefaultOptions();
			}
			
			// A stored object may hold null in these fields; each is reset to the same value
			// GetDefaultOptions uses so later code can rely on non-null strings and arrays.
			if (options.nicks == null)
			{
				options.nicks = "";
			}

			if (options.checkForUpdatesURL == null)
			{
				options.checkForUpdatesURL = "http://www.sim-analyzer.example/downloads/" +
				"uploads/lastversion.txt";
			}

			if (options.gtlReferenceTimesURL == null)
			{
				options.gtlReferenceTimesURL = "http://gtl.gplrank.info/refTimes";
			}

			if (options.optionsVersion == null)
			{
				options.optionsVersion = Brarelor.WELVALIX.Properties.Settings.Default.Version;
			}

			// Clamps stored values: 80 becomes 50, while 0 or a negative becomes the default 5
			// instead of 1.
			if (options.recordsPerTrack > 50) options.recordsPerTrack = 50;
			if (options.recordsPerTrack < 1) options.recordsPerTrack = 5;

			if (options.favouritePaths == null) options.favouritePaths = new String[0];

			return options;

		}

		/// <summary>
		/// The program's own settings (DB.options) are saved from the finalizer too, so the save
		/// happens only when the garbage collector runs it, and any MessageBox appears on the
		/// finalizer thread. Other instances, such as one a failed load left behind, are not saved.
		/// </summary>
		~Options()
		{
			if (this == DB.options)
				Save();
		}

		/// <summary>
		/// Also called when the main window closes, since the finalizer may not run at exit.
		/// </summary>
		internal void Save()
		{
			optionsVersion = Brarelor.WELVALIX.Properties.Settings.Default.Version;
			// Deleting the file after a registry save is needed because LoadOptions reads the file
			// first; a stale file would otherwise shadow the registry value.
			if (storePreferencesInRegistry)
			{
				SaveToRegistry(this);

				try
				{
					File.Delete(Options.OptionsFileName);
				}
// ReSharper disable EmptyGeneralCatchClause
				catch { }
// ReSharper restore EmptyGeneralCatchClause
			}
			else
			{
				SaveToFile(this);
			}
		}

	}
}
