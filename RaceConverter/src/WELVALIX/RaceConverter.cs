using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Brarelor.WELVALIX;
using System.Globalization;

namespace Brarelor.WELVALIX 
{
	/// <summary>
	/// This class contains all code needed to convert RACE log file
	/// into <see cref="Brarelor.WELVALIX.Championship"/> instance.
	/// </summary>
	public class  RaceConverter
		: INativeConverter, ILogConverter
	{
		/// <summary>
		/// We precompile lapFormatRegexes. This is just a constant for the size of lapFormatRegex.
		/// </summary>
		private const int precompiledLapFormatRegexes = 60;

		private readonly Dictionary<string, string> carClasses;
		private readonly Dictionary<string, string> carNames;
		private readonly Encoding encoding;

		/// <summary>
		/// Each lapFormatRegex match lap number i.
		///  lapFormatRegex[3] e.g. matches Lap=(3,...
		/// </summary>
		private readonly Regex[] lapFormatRegex;
		/// <summary>
		/// Reference to the current championship.
		/// </summary>
		private Championship championship;
		/// <summary>
		/// Reference to the current context.
		/// </summary>
		private NativePluginContext context;
		/// <summary>
		/// Online nicks of human players.
		/// </summary>
		private List<string> nicks;
		/// <summary>
		/// Matches <see cref="Qualification"/> log file name.
		/// </summary>
		private Regex qualificationFormatRegex;

		/// <summary>
		/// Matches first <see cref="Race"/> log file name.
		/// </summary>
		private Regex race1FormatRegex;

		/// <summary>
		/// Matches second <see cref="Race"/> log file name.
		/// </summary>
		private Regex race2FormatRegex;

		/// <summary>
		/// Matches <see cref="Race"/> log file name.
		/// </summary>
		private Regex raceFormatRegex;

		private string workingDirectory;

		#region INativeConverter Members

		///<summary>
		/// Initializes all Plugin_RACE private variables.
		///</summary>
		public RaceConverter()
		{
			carNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			carClasses = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			encoding = Encoding.Default;

			lapFormatRegex = new Regex[precompiledLapFormatRegexes];
			for (int i = 0; i < precompiledLapFormatRegexes; i++)
			{
				// Lap number i is written into each pattern as a literal, so entry i only matches
				// "Lap=(i,start,time)". For example, entry 3 matches "Lap=(3,12.5,1:30.123)".
				lapFormatRegex[i] = new Regex("^Lap=\\(" + i + "\\,(?<start>.+)\\,(?<laptime>.+)\\)",
				                              RegexOptions.Multiline | RegexOptions.Compiled);
			}
		}

		///<summary>
		/// This method provides main convertion functionality.
		/// It actually read all the log files and create an instance of a Championship class.
		///</summary>
		///<param name="pluginContext">The <see cref="Brarelor.WELVALIX.NativePluginContext"/> in which this plugin works.</param>
		void INativeConverter.ConvertToChampionship(NativePluginContext pluginContext)
		{
			context = pluginContext;
			// wipe an existing log.txt on every plugin run
			InitializeLog();
			nicks = new List<string>();
			string[] nicksList =
				context.playerNicks.Split(';');
			foreach (string str in nicksList)
			{
				if (str.Trim() != "")
				{
					nicks.Add(str.Trim());
				}
			}
			championship = context.championship;
			// sort filenames, so that the logs of one event follow each other
			List<string> sortedFileNames = context.fileNames;
			sortedFileNames.Sort();
			for (int fileCounter = 0; fileCounter < sortedFileNames.Count; fileCounter++)
			{
				GrandPrix grandPrix1 = null;
				GrandPrix grandPrix2 = null;
				// Reaching this check means Race2 had no Race1 in front of it, so it is treated as
				// an event on its own with an empty qualification.
				if (IsRace2(sortedFileNames[fileCounter]))
				{
					grandPrix2 = new GrandPrix(championship);
					grandPrix2.qualification = new Qualification(grandPrix2);
					// An offline race skipped by ParseRaceFile makes no event.
					if (!ParseRaceFile(sortedFileNames[fileCounter], grandPrix2, false))
						continue;
				}
				if (IsRace1(sortedFileNames[fileCounter]))
				{
					grandPrix1 = new GrandPrix(championship);
					grandPrix1.qualification = new Qualification(grandPrix1);
					if (!ParseRaceFile(sortedFileNames[fileCounter],
					              grandPrix1, true))
						continue;
					// Race1 without a Qualify log uses each driver's QualTime from the race log as
					// a one-lap qualification.
					GenerateFakeQualification(grandPrix1);
					if (fileCounter + 1 < sortedFileNames.Count)
					{
						if (IsRace2(sortedFileNames[fileCounter + 1]))
						{
							grandPrix2 = new GrandPrix(championship);
							grandPrix2.previousGrandPrix = grandPrix1;
							grandPrix1.nextGrandPrix = grandPrix2;
							// The second race shares the first race's id and is linked both ways,
							// so the two races count as one event.
							grandPrix2.id = grandPrix1.id;
							grandPrix2.qualification = new Qualification(grandPrix2);
							ParseRaceFile(sortedFileNames[fileCounter + 1], grandPrix2, false);
							// The Race2 file has been used here, so it is skipped.
							fileCounter++;
						}
					}
				}
				if (IsQualification(sortedFileNames[fileCounter]))
				{
					if (fileCounter + 1 < sortedFileNames.Count)
					{
						if (IsRace1(sortedFileNames[fileCounter + 1]))
						{
							grandPrix1 = new GrandPrix(championship);
							grandPrix1.qualification = new Qualification(grandPrix1);
							// The race is parsed before the qualification log. ParseQualFile only
							// fills qualifying laps into competitors that already exist, and it
							// checks that the track matches the race.
							if (!ParseRaceFile(sortedFileNames[fileCounter + 1], grandPrix1, true))
								continue;
							ParseQualFile(sortedFileNames[fileCounter], grandPrix1);
							if (fileCounter + 2 < sortedFileNames.Count)
							{
								if (IsRace2(sortedFileNames[fileCounter + 2]))
								{
									grandPrix2 = new GrandPrix(championship);
									ParseRaceFile(sortedFileNames[fileCounter + 2],
									              grandPrix2, false);
									grandPrix2.previousGrandPrix = grandPrix1;
									grandPrix1.nextGrandPrix = grandPrix2;
									grandPrix2.id = grandPrix1.id;
									grandPrix2.qualification = new Qualification(grandPrix2);
									fileCounter++;
								}
							}
							// Race1 has been used here. Together with the skip above, this steps
							// over up to two files after the Qualify log.
							fileCounter++;
						}
					}
					else
					{
						grandPrix1 = new GrandPrix(championship);
						grandPrix1.qualification = new Qualification(grandPrix1);
						// A Qualify log that is the last file is loaded on its own. When the check
						// for the game name or version fails, the event is dropped.
						if (!ParseSingleQualFile(grandPrix1, sortedFileNames[fileCounter]))
						{
							grandPrix1 = null;
						}
					}
				}
				if (grandPrix1 != null)
				{
					// Both events go through the same finishing steps in the order Race1 and then
					// Race2, so the championship list keeps the order of the events.
					grandPrix1.FixGrandPrixData();
					grandPrix1.CalculateAdditionalInformation();
					championship.grandPrixItems.Add(grandPrix1);
				}
				if (grandPrix2 != null)
				{
					grandPrix2.FixGrandPrixData();
					grandPrix2.CalculateAdditionalInformation();
					championship.grandPrixItems.Add(grandPrix2);
				}
			}
		}

		#endregion

		string ILogConverter.GetAboutInfo()
		{
			return "RACE (v1.5)";
		}

		///<summary>
		/// Initializes the working directory and private regexes.
		///</summary>
		///<param name="dir">The working directory passed to the plugin. Just pass it through here!</param>
		public void Initialize(string dir)
		{
			workingDirectory = dir;
			// Step 1: get the car-data from this file. We grab the full name and the car class.
			// The RACE engine only logs the short name, which we use as unique id.
			#region Open cars.txt
    		StreamReader sr;
			Regex regEx;
			string text;
			Match match;

			try
			{
				sr = new StreamReader(workingDirectory + "\\RaceData\\cars.txt");
				// The expected format is "short;full;class". The \s* next to a greedy .+ does not
				// remove spaces at the end, so spaces before a ';' stay in the value.
				regEx = new Regex(@"^\s*(?<short>.+)\s*;\s*(?<full>.+)\s*;\s*(?<class>.+)\s*$");
				while (sr.Peek() > -1)
				{
					text = sr.ReadLine();
					match = regEx.Match(text);
					if (!match.Success)
					{
						continue;
					}

					// Dictionary.Add throws on a duplicate short name, because keys are compared
					// without regard to case. The catch below then stops reading, and later lines
					// of cars.txt are lost.
					carNames.Add(match.Result("${short}"), match.Result("${full}"));
					carClasses.Add(match.Result("${short}"), match.Result("${class}"));
				}
				sr.Close();
			}
			catch(Exception)
			{ 
				/* Don't freak out, carNames and carClasses simply stay
				 * (partly) empty if there is trouble with cars.txt.
				 */
			}
			#endregion

			#region Open LogNames.txt
			string racemodeString = "Race";
			string LogNamesFile = workingDirectory + "\\LogNames.txt";
			if (!File.Exists(LogNamesFile))
			{ /* File does not exist. Create one with the default RACE names. */
				try{
					TextWriter tw = new StreamWriter(File.Create(LogNamesFile));
					tw.Write("#UTF-8 encoding\r\n" + 
					         "Qualification = `Qualify1`\r\n" +
					         "Qualification = `Qualify2`\r\n" +
					         "Warmup = `Warmup`\r\n" +
					         "Race = `Race1`\r\n" +
					         "Race = `Race2`");
					tw.Close();
				}
				catch(Exception){ /* Nevermind, if we cannot create the file for some reason. */; }
			}

			try{
				TextReader tr = new StreamReader(LogNamesFile);
				text = tr.ReadToEnd();
				tr.Close();
				Regex r = new Regex(@"^\s*Race\s*=\s*`(?<race>.+)`\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				MatchCollection mc = r.Matches(text);
				foreach(Match m in mc) {
					// racemodeString collects the Race names from LogNames.txt, but the file-name
					// patterns below still only use Race1, Race2 and Qualify.
					racemodeString = racemodeString + "|" + m.Result("${race}");
				}
			}
			catch(Exception){ /* Nevermind, if the file cannot be read. */; }
			#endregion

			// File names must end in a timestamp of the form yyyy_MM_dd_HH_mm_ss followed by the
			// session name. For example, "2008_05_01_20_15_00_Race1.txt".
			raceFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Race1|Race2)\.txt",
			                            RegexOptions.IgnoreCase | RegexOptions.Compiled);
			race1FormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_Race1\.txt",
			                             RegexOptions.IgnoreCase | RegexOptions.Compiled);
			race2FormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_Race2\.txt",
			                             RegexOptions.IgnoreCase | RegexOptions.Compiled);
			qualificationFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Qualify)\.txt",
			                                     RegexOptions.IgnoreCase | RegexOptions.Compiled);
		}


		bool ILogConverter.IsSupportedLogFile(string fileName)
		{
			return IsRace(fileName) || IsQualification(fileName);
		}


		///<summary>
		/// Uses <see cref="lapFormatRegex"/> to parse the lap time and start time
		/// from RACE log string.
		///</summary>
		///<param name="grandPrix">The <see cref="Brarelor.WELVALIX.GrandPrix"/> instance in which database lap is to be saved.</param>
		///<param name="fileName">The path to <paramref name="grandPrix"/>'s log file.</param>
		///<returns>Whether the method managed to load the file.</returns>
		private bool ParseSingleQualFile(GrandPrix grandPrix, string fileName)
		{
			Log("qual: " + fileName);
			Qualification qualification = grandPrix.qualification;
			Race race = new Race(grandPrix);
			grandPrix.race = race;
			List<string> driverNames = new List<string>();
			StreamReader sr = new StreamReader(fileName, encoding);
			Regex regEx = new Regex("Game=(?<game>.*)", RegexOptions.IgnoreCase);

			Match match;
			string text;
			bool succeeded = false;
			while (sr.Peek() > -1)
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
				if (match.Success)
				{
					if (string.Compare(match.Result("${game}"), "RACE", true) == 0 |
					    string.Compare(match.Result("${game}"), "RACE 07", true) == 0)
					{
						grandPrix.game = "RACE";
						succeeded = true;
						break;
					}
				}
			}
			if (!succeeded)
			{
				sr.Close();
				return false;
			}

			Log("\nrace: " + fileName);

			//parse Version
			regEx = new Regex("Version=(?<version>.*)", RegexOptions.IgnoreCase);
			succeeded = false;
			while (sr.Peek() > -1)
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
				if (match.Success)
				{
					grandPrix.gameVersion = match.Result("${version}");
					succeeded = true;
					break;
				}
			}
			if (!succeeded)
			{
				sr.Close();
				return false;
			}

			//parse start
			regEx = new Regex(
				"TimeString=(\\d{4})/(\\d{1,2})/(\\d{1,2}) (\\d{1,2}):(\\d{1,2}):(\\d{1,2})",
				RegexOptions.IgnoreCase);
		    // This reads until a match is found and assumes the line exists. If the file ends
		    // first, ReadLine returns null and Match throws. The same holds for the do-while loops
		    // that follow.
		    do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			int year = int.Parse(match.Result("${1}"));
			int month = int.Parse(match.Result("${2}"));
			int day = int.Parse(match.Result("${3}"));
			int hour = int.Parse(match.Result("${4}"));
			int minute = int.Parse(match.Result("${5}"));
			int second = int.Parse(match.Result("${6}"));
			DateTime start = new DateTime(year, month, day, hour, minute, second);
			qualification.start = start;
			grandPrix.race.start = start;

			//parse type
			regEx = new Regex("^RaceMode=(?<mode>[0-9]+)");
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			int mode = int.Parse(match.Result("${mode}"));
			// RaceMode below 5 counts as an offline race and 5 as qualifying. Higher values are
			// treated as a warmup. Offline races are skipped when ignoreOfflineGPs is set.
			if (mode < 5 & context.ignoreOfflineGPs)
			{
				sr.Close();
				return false;
			}
			else
			{
				if (mode == 5)
				{
					grandPrix.type = EventType.Qualifying;
				}
				else if (mode < 5)
				{
					grandPrix.type = EventType.Race;
				}
				else
				{
					grandPrix.type = EventType.Warmup;
				}
			}


			//parse track
			regEx = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			string shortName = match.Result("${track}").ToLower();
			string trackFile = match.Result("${trackFile}");

			regEx = new Regex("^Track Length=(?<length>.+)");
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			// The log always writes '.' as the decimal separator. It is replaced with the
			// separator of the current culture so that double.Parse reads it correctly on, for
			// example, a culture that uses a comma.
			double length = double.Parse(match.Result("${length}").Replace(".",
			                                                               System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
			Track track;
			if (TrackRepository.Contains(shortName))
			{
				track = TrackRepository.GetTrackByShortName(shortName);
				// A negative length marks a known track whose length has not been set yet. Only
				// then is it filled from this log.
				if (track.length < 0)
				{
					track.length = length;
				}
			}
			else
			{
				track = TrackRepository.AddNewTrack(shortName, length);
			}
			if (track.trackFile == null)
			{
				track.trackFile = trackFile;
			}
			grandPrix.track = track;

			qualification.logFile = fileName;

			//all key information was parsed,
			//now parse all competitors
			regEx = new Regex(@"^\[Slot[0-9]{3}\]");
			bool needSkipToNextTag = true;
			while (sr.Peek() > -1)
			{
				if (needSkipToNextTag)
				{
					text = sr.ReadLine();
					match = regEx.Match(text);
					if (!match.Success)
					{
						continue;
					}
				}
				needSkipToNextTag = false;
				string key = "";
				while (sr.Peek() > -1)
				{
					text = sr.ReadLine();
					if (text.Contains("[Slot"))
					{
						break;
					}
					key += text + "\n";
				}
				key = Regex.Replace(key, "\n\n", "\n");

				//driver
				Regex driverRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				string driverName = match.Result("${driver}");

				//car
				driverRegex = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				string carShortName = match.Result("${car}");

				//laps
				driverRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				int lapsCount = int.Parse(match.Result("${laps}"));

				if (grandPrix.type == EventType.Race)
				{
					if (driverNames.Contains(driverName))
					{
						driverName += "_2";
					}
					driverNames.Add(driverName);
				}
				else
				{
					// In qualifying, a driver's second slot is ignored, so the first slot's laps
					// are kept.
					if (driverNames.Contains(driverName))
					{
						continue;
					}
					driverNames.Add(driverName);
				}

				Driver driver = championship.GetDriverByName(driverName);
				Competitor competitor = new Competitor(grandPrix);
				competitor.driver = driver;
				competitor.didFinish = false;
				competitor.FinishStatus = FinishStatus.DNF;
				grandPrix.competitorItems.Add(competitor);
				string carFullName;
				string carClass;
				if (carNames.ContainsKey(carShortName))
				{
					carFullName = carNames[carShortName];
					carClass = carClasses[carShortName];
				}
				else
				{
					carFullName = carShortName;
					carClass = "Unknown";
				}
				Car car = championship.GetCarByName(carFullName, carShortName, carClass);
				competitor.car = car;
				// Clear the qualification laps, just in case of any doubt.
				competitor.qualLapItems.Clear();

				for (int lapCounter = 0; lapCounter < lapsCount; lapCounter++)
				{
					// Lap indexes from 60 up have no precompiled regex, so one is built for each
					// lap, which is slower.
					if (lapCounter >= precompiledLapFormatRegexes)
					{
						// No precompiled Regex can be used. We'll have to create one on the fly.
						match = new Regex(@"^Lap=\(" + lapCounter + @"\,(?<start>.+)\,(?<laptime>.+)\)",
						                  RegexOptions.Multiline).Match(key);
					}
					else
					{
						// There is a precompiled Regex that we'll use. Speeds shit up dramatically.
						match = lapFormatRegex[lapCounter].Match(key);
					}

					if (match.Success)
					{
						Lap lap = new Lap(competitor);
						lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
						lap.startTime =
							double.Parse(match.Result("${start}").Replace(".",
						CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						if (lap.startTime == -1.0)
						{
							lap.startTime = 0.0;
						}
						lap.accurate = true;
						competitor.qualLapItems.Add(lap);
					}
				}
			}
			sr.Close();
			return true;
		}

		/// <summary>
		/// Adds fastest lap to competitor's lap container.
		/// </summary>
		/// <param name = "grandPrix">Grand prix instance.</param>
		private static void GenerateFakeQualification(GrandPrix grandPrix)
		{
			// Competitors without a qualFastestLap get no qualifying laps.
			foreach (Competitor c in grandPrix.competitorItems)
			{
				if (c.qualFastestLap != null)
					c.qualLapItems.Add(c.qualFastestLap);
			}
		}

		/// <summary>
		/// We'll create the log-Header to essentially wipe any existing log.txt
		/// Logging helps keeping track of game- and file-formats. It has no effect
		/// in a typical production environment (when logging is off), especially
		/// on the performance of the plugin.
		/// </summary>
		private void InitializeLog()
		{
			try
			{
				// Logging only happens when log.txt already exists. Without it, nothing is
				// written. Failures are ignored so that logging can never stop a conversion.
				if (File.Exists(workingDirectory + "\\log.txt"))
				{
					File.WriteAllText(workingDirectory + "\\log.txt",
					                  "Plugin_RACE\n----------\n\n");
				}
			}
			catch
			{
			}
		}

		private void Log(string text)
		{
			try
			{
				if (File.Exists(workingDirectory + "\\log.txt"))
				{
					File.AppendAllText(workingDirectory + "\\log.txt",
					                   text + "\n");
				}
			}
			catch
			{
			}
		}

		///<summary>
		/// Checks if the file name given as <paramref name="fileName"/> is a qualification log file name.
		///</summary>
		///<param name="fileName">The name of the qualification log file.</param>
		///<returns>The success of qualification log file name.</returns>
		private bool IsQualification(string fileName)
		{
			return qualificationFormatRegex.Match(fileName).Success;
		}

		///<summary>
		/// Checks if the file name given as <paramref name="fileName"/> is a race log file name.
		///</summary>
		///<param name="fileName">The name of the race log file.</param>
		///<returns>The success of race log file name.</returns>
		private bool IsRace(string fileName)
		{
			return raceFormatRegex.Match(fileName).Success;
		}

		///<summary>
		/// Checks if the file name given as <paramref name="fileName"/> is specifically a race1 log file name.
		///</summary>
		///<param name="fileName">The name of the race1 log file.</param>
		///<returns>The success of race1 log file name.</returns>
		private bool IsRace1(string fileName)
		{
			return race1FormatRegex.Match(fileName).Success;
		}

		///<summary>
		/// Checks if the file name given as <paramref name="fileName"/> is specifically a race2 log file name.
		///</summary>
		///<param name="fileName">The name of the race2 log file.</param>
		///<returns>The success of race2 log file name.</returns>
		private bool IsRace2(string fileName)
		{
			return race2FormatRegex.Match(fileName).Success;
		}

		///<summary>
		/// Uses <see cref="lapFormatRegex"/> to parse the lap time and start time
		/// from RACE log string.
		///</summary>
		///<param name="fileName">The path to <paramref name="grandPrix"/>'s log file.</param>
		///<param name="grandPrix">The <see cref="Brarelor.WELVALIX.GrandPrix"/> instance in which database lap is to be saved.</param>
		private void ParseQualFile(string fileName, GrandPrix grandPrix)
		{
			Log("qual: " + fileName);
			// A file name without "Qualify" is ignored. The search is case-sensitive.
			if (fileName.IndexOf("Qualify") == -1)
			{
				return;
			}
			Qualification qualification = grandPrix.qualification;
			List<string> driverNames = new List<string>();
			StreamReader sr = new StreamReader(fileName, encoding);
			Match match;
			string text;
			Regex regEx;

			//parse start
			regEx = new Regex(
				"TimeString=(\\d{4})/(\\d{1,2})/(\\d{1,2}) (\\d{1,2}):(\\d{1,2}):(\\d{1,2})",
				RegexOptions.IgnoreCase);
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			int year = int.Parse(match.Result("${1}"));
			int month = int.Parse(match.Result("${2}"));
			int day = int.Parse(match.Result("${3}"));
			int hour = int.Parse(match.Result("${4}"));
			int minute = int.Parse(match.Result("${5}"));
			int second = int.Parse(match.Result("${6}"));
			DateTime start = new DateTime(year, month, day, hour, minute, second);

			// When twoQualifications is set, this log fills the second qualification's start time
			// and file instead of the first.
			if (qualification.twoQualifications)
			{
				qualification.start2 = start;
				qualification.logFile2 = fileName;
			}
			else
			{
				qualification.start = start;
				qualification.logFile = fileName;
			}

			//parse track
			regEx = new Regex(@"^Scene=.+\\(?<track>.+)\.TRK");
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			string shortName = match.Result("${track}").ToLower();
			Track track;
			if (TrackRepository.Contains(shortName))
			{
				track = TrackRepository.GetTrackByShortName(shortName);
			}
			else
			{
				// The track length is only read when the track is new. A known track keeps its
				// stored length.
				regEx = new Regex("^Track Length=(?<length>.+)");
				do
				{
					text = sr.ReadLine();
					match = regEx.Match(text);
				} while (!match.Success);
				double length = double.Parse(match.Result("${length}").Replace(".",
				                                                               System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
				track = TrackRepository.AddNewTrack(shortName, length);
			}
			// A qualification log from a different track than the race is ignored, so it cannot
			// attach laps to the wrong event.
			if (grandPrix.track != track)
			{
				sr.Close();
				return;
			}

			//all key information was parsed,
			//now parse all competitors
			regEx = new Regex(@"^\[Slot[0-9]{3}\]");
			bool needSkipToNextTag = true;
			while (sr.Peek() > -1)
			{
				if (needSkipToNextTag)
				{
					text = sr.ReadLine();
					match = regEx.Match(text);
					if (!match.Success)
					{
						continue;
					}
				}
				needSkipToNextTag = false;
				string key = "";
				while (sr.Peek() > -1)
				{
					text = sr.ReadLine();
					if (text.Contains("[Slot"))
					{
						break;
					}
					key += text + "\n";
				}
				key = Regex.Replace(key, "\n\n", "\n");

				//driver
				Regex driverRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				string driverName = match.Result("${driver}");

				//laps
				driverRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				int lapsCount = int.Parse(match.Result("${laps}"));

				bool differentQualTime = false;
				// A driver seen twice in qualifying means a later session. Their earlier laps are
				// cleared so only the later slot's laps stay.
				if (driverNames.Contains(driverName))
				{
					if (grandPrix.type == EventType.Race)
					{
						driverName += "_2";
						driverNames.Add(driverName);
					}
					else
					{
						differentQualTime = true;
					}
				}
				else
				{
					driverNames.Add(driverName);
				}

				Driver driver = championship.GetDriverByName(driverName);
				Competitor competitor = null;
				foreach (Competitor c in grandPrix.competitorItems)
				{
					if (c.driver == driver)
					{
						competitor = c;
						break;
					}
				}
				// Drivers who are not in the race are skipped. Qualification laps are only
				// attached to competitors that already exist.
				if (competitor == null)
				{
					continue;
				}
				if (differentQualTime)
				{
					competitor.qualLapItems.Clear();
				}
				for (int lapCounter = 0; lapCounter < lapsCount; lapCounter++)
				{
					if (lapCounter >= precompiledLapFormatRegexes)
					{
						// No precompiled Regex can be used. We'll have to create one on the fly.
						match = new Regex(@"^Lap=\(" + lapCounter + @"\,(?<start>.+)\,(?<laptime>.+)\)",
						                  RegexOptions.Multiline).Match(key);
					}
					else
					{
						// There is a precompiled Regex that we'll use. Speeds shit up dramatically.
						match = lapFormatRegex[lapCounter].Match(key);
					}

					if (match.Success)
					{
						Lap lap = new Lap(competitor);
						lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
						lap.startTime =
							double.Parse(match.Result("${start}").Replace(".",
						CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						if (lap.startTime == -1.0)
						{
							lap.startTime = 0.0;
						}
						lap.accurate = true;
						competitor.qualLapItems.Add(lap);
					}
				}
			}
			sr.Close();
		}

		/// <summary>
		/// Uses <see cref="lapFormatRegex"/> to parse the lap time and start time
		/// from RACE log string.
		/// </summary>
		/// <param name="fileName">The path to <paramref name="grandPrix"/>'s log file.</param>
		/// <param name="grandPrix">The <see cref="Brarelor.WELVALIX.GrandPrix"/> instance in which database lap is to be saved.</param>
		/// <returns><c>true</c> if the log was race and was parsed successfully.</returns>
		private bool ParseRaceFile(string fileName, GrandPrix grandPrix, bool readQualTime)
		{
			Race race = new Race(grandPrix);
			grandPrix.race = race;
			List<string> driverNames = new List<string>();
			StreamReader sr = new StreamReader(fileName, encoding);

			//verify that this is log from RACE

			Regex regEx = new Regex("Game=(?<game>.*)", RegexOptions.IgnoreCase);
			Match match;
			string text;
			bool succeeded = false;
			while (sr.Peek() > -1)
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
				if (match.Success)
				{
					string game = match.Result("${game}");
					// Precise game names are \tGAME=RACE and \tGAME=RACE 07 .
					if (string.Compare(game, "RACE", true) == 0 | string.Compare(game, "RACE 07", true) == 0)
					{
						grandPrix.game = "RACE";
						succeeded = true;
						break;
					}
				}
			}
			if (!succeeded)
			{
				sr.Close();
				return false;
			}

			Log("\nrace: " + fileName);

			//parse Version
			regEx = new Regex("Version=(?<version>.*)", RegexOptions.IgnoreCase);
			succeeded = false;
			while (sr.Peek() > -1)
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
				if (match.Success)
				{
					grandPrix.gameVersion = match.Result("${version}");
					succeeded = true;
					break;
				}
			}
			if (!succeeded)
			{
				sr.Close();
				return false;
			}

			//parse start
			regEx = new Regex(
				"TimeString=(\\d{4})/(\\d{1,2})/(\\d{1,2}) (\\d{1,2}):(\\d{1,2}):(\\d{1,2})",
				RegexOptions.IgnoreCase);
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			int year = int.Parse(match.Result("${1}"));
			int month = int.Parse(match.Result("${2}"));
			int day = int.Parse(match.Result("${3}"));
			int hour = int.Parse(match.Result("${4}"));
			int minute = int.Parse(match.Result("${5}"));
			int second = int.Parse(match.Result("${6}"));
			race.start = new DateTime(year, month, day, hour, minute, second);

			//parse type
			regEx = new Regex("^RaceMode=(?<mode>[0-9]+)");
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			int mode = int.Parse(match.Result("${mode}"));
			if (mode < 5 && context.ignoreOfflineGPs)
			{
				sr.Close();
				return false;
			}
			else
			{
				if (mode == 5)
				{
					grandPrix.type = EventType.Qualifying;
				}
				else if (mode < 5)
				{
					grandPrix.type = EventType.Race;
				}
				else
				{
					grandPrix.type = EventType.Warmup;
				}
			}


			//parse track
			regEx = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			string shortName = match.Result("${track}").ToLower();
			string trackFile = match.Result("${trackFile}");

			regEx = new Regex("^Track Length=(?<length>.+)");
			do
			{
				text = sr.ReadLine();
				match = regEx.Match(text);
			} while (!match.Success);
			double length = double.Parse(match.Result("${length}").Replace(".",
			                                                               System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
			Track track;
			if (TrackRepository.Contains(shortName))
			{
				track = TrackRepository.GetTrackByShortName(shortName);
				if (track.length < 0)
				{
					track.length = length;
				}
			}
			else
			{
				track = TrackRepository.AddNewTrack(shortName, length);
			}
			if (track.trackFile == null)
			{
				track.trackFile = trackFile;
			}
			grandPrix.track = track;
			race.logFile = fileName;

			//all key information was parsed,
			//now parse all competitors
			regEx = new Regex(@"^\[Slot(?<slot>\d{3})\]");
			bool needSkipToNextTag = true;
			while (sr.Peek() > -1)
			{
				if (needSkipToNextTag)
				{
					text = sr.ReadLine();
					match = regEx.Match(text);
					if (!match.Success)
					{
						continue;
					}
				}
				needSkipToNextTag = false;
				// The competitor is created before its slot lines are read so that the QualTime
				// step below can attach qualFastestLap to it.
				Competitor competitor = new Competitor(grandPrix);
				string key = "";
				// Collects every line up to the next "[Slot" header into one block. That header
				// line is consumed here, so needSkipToNextTag stays false and the next pass starts
				// parsing the block at once. The last slot ends at end of file.
				while (sr.Peek() > -1)
				{
					text = sr.ReadLine();
					if (text.Contains("[Slot"))
					{
						break;
					}
					key += text + "\n";
				}
				// Blank lines inside a slot block are collapsed, so each field sits on its own
				// line for the Multiline "^...$" patterns.
				key = Regex.Replace(key, "\n\n", "\n");

				//driver
				Regex driverRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				// The slot block must contain a Driver line. Without one, Result on a failed match
				// returns an empty string, and an empty driver name is looked up as it stands.
				string driverName = match.Result("${driver}");

				//car
				driverRegex = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				string carShortName = match.Result("${car}");

				//car number
				driverRegex = new Regex(@"^VehicleNumber=(?<carno>[0-9]{1,9})$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				string carNumber = "";
				if (match.Success)
				{
					carNumber = match.Result("${carno}");
				}

				/* Car Ballast */
				driverRegex = new Regex(@"^Penalty=(?<penalty>[0-9]+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				int ballast = 0;
				if (match.Success)
				{
					ballast = int.Parse(match.Result("${penalty}"));
				}

				//team
				driverRegex = new Regex(@"^Team=(?<team>.+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				string team = (match.Success ? match.Result("${team}") : "");

				//laps
				driverRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				// The slot block must contain a Laps line. int.Parse throws on a missing or
				// non-numeric value, and that aborts the whole conversion run.
				int lapsCount = int.Parse(match.Result("${laps}"));

				//race time
				driverRegex = new Regex(@"^RaceTime=(?<time>.+)$", RegexOptions.Multiline);
				match = driverRegex.Match(key);
				string raceTime = match.Result("${time}");

				//QualTime
				if (readQualTime)
				{
					// QualTime must look like "m:ss.fff", for example "1:32.456". Any other format
					// leaves qualFastestLap unset.
					driverRegex = new Regex(@"^QualTime=(?<qualtime>\d+:\d{2}\.\d{3})\s*$", RegexOptions.Multiline);
					match = driverRegex.Match(key);
					if (match.Success)
					{
						string qualTime = match.Result("${qualtime}");
						double qualTimeDouble = Lap.TimeStringToDouble(qualTime);
						if (qualTimeDouble > 30.0)
						{
							// A qualifying time of 30 seconds or less is treated as invalid.
							competitor.qualFastestLap = new Lap(competitor);
							competitor.qualFastestLap.time = Lap.TimeStringToDouble(qualTime);
						}
					}
				}


				Regex reasonRegex = new Regex(@"^Reason=(?<reason>.+)$", RegexOptions.Multiline);
				match = reasonRegex.Match(key);
				string reason = "";
				if (match.Success)
				{
					reason = match.Result("${reason}");
				}

				// In a race the same driver name can appear in two slots. The second one becomes
				// "name_2" so it gets its own Driver record. For example, two "Bob" slots give
				// "Bob" and "Bob_2". A third would again become "Bob_2".
				if (grandPrix.type == EventType.Race)
				{
					if (driverNames.Contains(driverName))
					{
						driverName += "_2";
					}
					driverNames.Add(driverName);
				}
				Driver driver = championship.GetDriverByName(driverName);
				// Humanity is only set when the user gave nicks. Otherwise the driver keeps
				// whatever value it already has. A race marks unlisted drivers as Bot, other
				// non-qualifying modes mark them Remote, and qualifying always marks them Human.
				if (grandPrix.type == EventType.Race)
				{
					if (nicks.Count > 0)
					{
						if (!nicks.Contains(driver.name))
						{
							driver.humanity = Humanity.Bot;
						}
						else
						{
							driver.humanity = Humanity.Human;
						}
					}
				}
				else
					if (grandPrix.type == EventType.Qualifying)
					{
						driver.humanity = Humanity.Human;
					}
					else
					{
						if (nicks.Count > 0)
						{
							if (!nicks.Contains(driver.name))
							{
								driver.humanity = Humanity.Remote;
							}
							else
							{
								driver.humanity = Humanity.Human;
							}
						}
					}

				competitor.driver = driver;
				grandPrix.competitorItems.Add(competitor);
				string carFullName;
				string carClass;
				if (carNames.ContainsKey(carShortName))
				{
					carFullName = carNames[carShortName];
					carClass = carClasses[carShortName];
				}
				else
				{
					carFullName = carShortName;
					carClass = "";
				}
				Car car = championship.GetCarByName(carFullName, carShortName, carClass);
				competitor.car = car;
				competitor.carNumber = carNumber;
				competitor.team = team;
				competitor.ballast = ballast;
				competitor.raceLapsCount = lapsCount;

				for (int lapCounter = 0; lapCounter < lapsCount; lapCounter++)
				{
					// This stops after lap index 100, so at most 101 laps are stored while
					// raceLapsCount still keeps the full count from the log.
					if (lapCounter > 100)
					{
						break; // Max Nr of laps we're loading.
					}
					if (lapCounter >= precompiledLapFormatRegexes)
					{
						// No precompiled Regex can be used. We'll have to create one on the fly.
						match = new Regex(@"^Lap=\(" + lapCounter + @"\,(?<start>.+)\,(?<laptime>.+)\)",
						                  RegexOptions.Multiline).Match(key);
					}
					else
					{
						// There is a precompiled Regex that we'll use. Speeds shit up dramatically.
						match = lapFormatRegex[lapCounter].Match(key);
					}
					// A lap is added even when its Lap= line is missing. It gets time 0 and
					// accurate = false, so raceLapItems keeps one entry per lap index.
					Lap lap = new Lap(competitor);
					if (match.Success)
					{
						lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
						lap.startTime =
						double.Parse(match.Result("${start}").Replace(".",
						CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						// A start time of -1.0 in the log is stored as 0.0.
						if (lap.startTime == -1.0)
						{
							lap.startTime = 0.0;
						}
						lap.accurate = true;
					}
					else
					{
						lap.time = 0.0;
						lap.startTime = 0.0;
						lap.accurate = false;
					}
					competitor.raceLapItems.Add(lap);
				}

				//finish status
				if (raceTime == "DNF")
				{
					competitor.didFinish = false;
					// Reason codes "0" to "9" map to retirement causes. Any other reason,
					// including a missing one (an empty string), maps to Unknown.
					switch (reason)
					{
						case "0":
							competitor.FinishStatus = FinishStatus.DNF;
							break;
						case "1":
							competitor.FinishStatus = FinishStatus.Accident;
							break;
						case "2":
							competitor.FinishStatus = FinishStatus.Engine;
							break;
						case "3":
							competitor.FinishStatus = FinishStatus.Gearbox;
							break;
						case "4":
							competitor.FinishStatus = FinishStatus.Suspension;
							break;
						case "5":
							competitor.FinishStatus = FinishStatus.Electronics;
							break;
						case "6":
							competitor.FinishStatus = FinishStatus.Transmission;
							break;
						case "7":
							competitor.FinishStatus = FinishStatus.Overheating;
							break;
						case "8":
							competitor.FinishStatus = FinishStatus.Fuel;
							break;
						case "9":
							competitor.FinishStatus = FinishStatus.Withdrawn;
							break;
						default:
							competitor.FinishStatus = FinishStatus.Unknown;
							break;
					}
				}
				else if (raceTime == "DQ")
				{
					competitor.didFinish = false;
					competitor.FinishStatus = FinishStatus.DQ;
				}
				else
				{
					competitor.raceDuration = Race.RaceTimeStringToDouble(raceTime);
					competitor.didFinish = true;
					competitor.FinishStatus = FinishStatus.Finished;
				}
			}

			sr.Close();
			// A race file with no slots counts as failed, even though the grand prix has already
			// been filled with track and time data.
			return grandPrix.competitorItems.Count > 0;
		}
	}
}
