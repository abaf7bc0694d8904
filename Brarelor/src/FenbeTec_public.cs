using System;
using Brarelor;
using System.Collections.Generic;
using Brarelor.DataTypes;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Brarelor
{
	/////////////////////////////////////////
	//     FenbeTec public API      //
	/////////////////////////////////////////



	/// <summary>
	/// Encapsulates information about a Grand Prix. <br/>
	/// Each instance of this class includes:
	/// - a track where the Grand Prix took place
	/// - a list of competitors and their results of the race event. 
	/// - polesitter competitor
	/// - pointer to the one who has achieved the fatest lap(s)
	/// - the date/time of the race event. 
	/// </summary>
	public class GrandPrixInfo
	{
		#region Fields

		GrandPrix grandPrix;
		CompetitorInfo[] items;

		#endregion

		#region Constructors
		/// <summary>
		/// Non-instantiable from outside of this class
		/// </summary>
		private GrandPrixInfo()
		{
		}
		#endregion

		#region Methods


		/// <summary>
		/// Analyzes passed log files and converts it into a list of available GrandPrixInfo objects.
		/// </summary>
		/// <param name="logFileNames">This list of strings specifies every log file that should be loaded and analyzed</param>
		/// <returns>Array of GrandPrixInfo objects that unveil every loaded Grand Prix being a part of the championship</returns>
		public static GrandPrixInfo[] Generate(List<string> logFileNames)
		{
			// Each call starts a new shared championship, so all converters below fill the same
			// object and earlier results are dropped.
			DB.championship = new Championship();
			// Holds one list per converter, in converter order; a log accepted by several
			// converters is put in each of their lists and converted more than once.
			List<List<string>> lfileNames = new List<List<string>>(); // i-th element contains a list of logs that are convertible by Plugins.converters in i-th iteration.
			int filenamesListsTotalCount = 0;
			for( int p=0; p<Plugins.converters.Count; p++ )
			{
				lfileNames.Add( new List<string>() );
				for( int f=0; f<logFileNames.Count; f++ )
				{
					if( Plugins.converters[p].IsSupportedLogFile(logFileNames[f]) ) lfileNames[(int)p].Add(logFileNames[f]);
				}
				filenamesListsTotalCount += lfileNames[(int)p].Count; 
			}
			// Fails before any converter runs when no converter accepts any of the given files.
			if( filenamesListsTotalCount == 0 )
			{// No convertible files found >> break - exit parsing.
				throw new Exception("No useful logs found.");
			}

			for( int pID=0; pID < Plugins.converters.Count; pID++ )
			{// Each pID iteration uses converter in Plugins.converters only for convertible logs that are in lfileNames[ pID].
				// Converters that accept none of the files are skipped, so no context is built for
				// them.
				if( lfileNames[ pID].Count > 0 )
				{
					NativePluginContext context = new NativePluginContext();
					context.championship = DB.championship;
					context.ignoreOfflineGPs = DB.options.ignoreOfflineRaces;
					// Native converters write straight into the championship; common-format
					// converters first produce intermediate files that the shared cfConverter then
					// reads.
					if( Plugins.converters[ pID] as INativeConverter != null )
					{
						context.fileNames = lfileNames[ pID];
						try
						{
							(Plugins.converters[ pID] as INativeConverter).ConvertToChampionship(context);
						}
						catch(Exception ex)
						{
							// Any converter failure stops the whole import, with the plugin type
							// in the message and the original error kept as the inner exception.
							throw new Exception("Some problems encountered with '"+Plugins.converters[ pID].GetType().ToString()+"' plugin. Process has been terminated.", ex);
						}
					}
					else if( Plugins.converters[ pID] as ICommonFormatConverter != null )
					{
						context.fileNames = lfileNames[ pID];
						try
						{
							// The file list is replaced by the converter's output, so cfConverter
							// sees only the produced files and never the source logs.
							context.fileNames = (Plugins.converters[ pID] as ICommonFormatConverter).ConvertToCommonFormat(context);
						}
						catch(Exception ex)
						{
							throw new Exception("Some problems encountered with '"+Plugins.converters[ pID].GetType().ToString()+"' plugin. Process has been terminated.", ex);
						}
						try
						{
							Plugins.cfConverter.ConvertToChampionship(context);
						}
						catch(Exception ex)
						{
							throw new Exception("Some problems encountered with '"+Plugins.cfConverter.GetType().ToString()+"' plugin. Process has been terminated.", ex);
						}
					}
				}
			}

			// Logs can be accepted and still yield no Grand Prix, for example when offline races
			// are ignored.
			if( DB.championship.grandPrixItems.Count < 1 ) throw new FenbeTecWrongLogFilesException("Import failure. No Grand Prix available.");

			GrandPrixInfo[] info = new GrandPrixInfo[DB.championship.grandPrixItems.Count];
			for( int i=0; i<info.Length; i++ )
			{
				info[i] = new GrandPrixInfo();
				// Extra data is computed before the results are read, so GetResults sees it.
				DB.championship.grandPrixItems[i].CalculateAdditionalInformation();
				info[i].grandPrix = DB.championship.grandPrixItems[i];
				info[i].items = info[i].grandPrix.GetResults();
			}
			return info;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the list of competitors, ordered as on the race result list
		/// </summary>
		public CompetitorInfo[] Competitors
		{
			get
			{
				return items;
			}
		}

		/// <summary>
		/// Gets the Track object that reveals the place and other details of the actually analyzed Grand Prix.
		/// </summary>
		public TrackInfo Track
		{
			get
			{
				// A new TrackInfo is built on each read, so two reads do not return the same
				// object.
				return new TrackInfo(grandPrix.track, grandPrix.track.countryAlpha3);
			}
		}

		/// <summary>
		/// Gets the CompetitorInfo object that symbolysizes a driver having achieved the polesitter's position.
		/// </summary>
		public CompetitorInfo PoleOwner
		{
			get
			{
				// Each read wraps the pole position competitor in a new CompetitorInfo.
				return new CompetitorInfo(grandPrix.qualification.polePosition);
			}
		}

		/// <summary>
		/// Gets the CompetitorInfo object that symbolysizes a driver having achieved the fastest lap in the race.
		/// </summary>
		public CompetitorInfo FastestLapInRaceOwner
		{
			get
			{
				// Each read wraps the fastest lap competitor in a new CompetitorInfo.
				return new CompetitorInfo(grandPrix.race.fastestLap.competitor);
			}
		}

		/// <summary>
		/// DateTime object that indicates or intents the race start time and date.
		/// </summary>
		public DateTime RaceDateTime
		{
			get
			{
				return grandPrix.race.start;
			}
		}
		#endregion

	}
}
