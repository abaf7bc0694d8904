/*
 * Reads RACE session logs (text files whose names end in a timestamp and a Qualify, Race1 or Race2
 * suffix) and turns them into grand prix events on the plugin's championship, with tracks,
 * drivers, cars, competitors and lap lists. Initialize must run first, because it builds the
 * file-name regexes that IsSupportedLogFile and every Is* helper call Match on, and it loads the
 * car table and sets the working directory that logging uses. ConvertToChampionship then sorts the
 * file names, groups neighbouring Qualify/Race1/Race2 files into one or two linked GrandPrix
 * objects, and parses each file into them. The instance fields hold the context, championship,
 * player nicks and car tables for the whole run, so the parse methods read them rather than taking
 * them as parameters.
 */
using System.IO;
using System.Text.RegularExpressions;
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace Brarelor
{
	/// <summary>
	/// Logfilekonverteringsprogram för att konvertera metadata.
	/// Programmet fungerar för spel av typen RACE 2007.
	/// </summary>
	public class RaceConverter : INativeConverter, ILogConverter
	{
		#region private data

		/// <summary>
		/// Set at the start of each conversion; the parse methods read ignoreOfflineGPs from it, so
		/// it must be assigned before any of them runs.
		/// </summary>
		private NativePluginContext context;
		/// <summary>
		/// Maps the short vehicle string found in a log's Vehicle= line to a display name, ignoring
		/// case; carClasses is filled from the same cars.txt lines, so both dictionaries hold the
		/// same keys.
		/// </summary>
		private Dictionary<string, string> carNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<string, string> carClasses = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Championship championship;
		/// <summary>
		/// Encoding used for every log file reader; cars.txt and LogNames.txt are opened with the
		/// StreamReader default instead.
		/// </summary>
		private Encoding encoding = Encoding.Default;
		/// <summary>
		/// Only ParseSingleQualFile reads this field, so the caller assigns it just before that
		/// call; the other parsers take their GrandPrix as a parameter.
		/// </summary>
		private GrandPrix grandPrix;
		private List<string> nicks;
		private string workingDirectory;

		/// <summary>
		/// Regexes for lap indexes 0 to 59 are built once and reused; parsers build a new
		/// uncompiled regex for any higher index.
		/// </summary>
		const int precompiledLapFormatRegexes = 60;
		private Regex[] lapFormatRegex = new Regex[precompiledLapFormatRegexes];
		private Regex practiceFormatRegex,
				qualificationFormatRegex,
				raceFormatRegex,
				race1FormatRegex,
				race2FormatRegex;

		#endregion private data

		/// <summary>
		/// Entry i matches a line such as "Lap=(7,120.5,1:31.250)" when i is 7, giving start
		/// "120.5" and laptime "1:31.250". Multiline makes ^ match at each line start inside the
		/// joined slot text.
		/// </summary>
		public RaceConverter()
		{
			for (int i = 0; i < precompiledLapFormatRegexes; i++)
			{
				lapFormatRegex[i] = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline | RegexOptions.Compiled);
			}
		}

		/// <summary>
		/// Each file is parsed into a fresh GrandPrix, and an event is added to the championship
		/// only after its parse has set a track.
		/// </summary>
		void INativeConverter.ConvertToChampionship(NativePluginContext pluginContext)
		{
			context = pluginContext;
			InitializeLog();

			// Rebuilt on every conversion, so nicks from an earlier run do not carry over; the
			// humanity rules in ParseRaceFile treat an empty list as "no nicks given".
			nicks = new List<string>();
			// Nicks are split on ';' and blank entries are dropped. Kept entries are trimmed.
			String[] nicksAsArray = context.playerNicks.Split(';');
			foreach (String nick in nicksAsArray)
				if (nick.Trim() != "")
                    nicks.Add(nick.Trim());

			championship = context.championship;

			{
				List<string> fileNames = context.fileNames;
				// Sorts the context's list in place. The yyyy_MM_dd_HH_mm_ss stamp comes before
				// the session suffix, so files that share a directory prefix sort in time order,
				// which the look-ahead pairing below depends on.
				fileNames.Sort();

				// i can advance by one or two inside the body, because a Race1 or Qualify file
				// also consumes the race files that follow it.
				for (int i = 0; i < fileNames.Count; i++)
				{
					GrandPrix rgp2 = null;
					GrandPrix rgp1 = null;

					// Reached only for a Race2 that no earlier Race1 or Qualify consumed, so it
					// becomes an event of its own.
					if (IsRace2(fileNames[i]))
					{
						rgp2 = new GrandPrix(championship);
						rgp2.qualification = new Qualification(rgp2);
						ParseRaceFile(fileNames[i], rgp2, false);
					}

					// A Race1 with no Qualify file before it gets its qualification from each
					// competitor's QualTime, copied in by GenerateFakeQualification after the race
					// is parsed.
					if (IsRace1(fileNames[i]))
					{
						rgp1 = new GrandPrix(championship);
						rgp1.qualification = new Qualification(rgp1);
						ParseRaceFile(fileNames[i], rgp1, true);
						GenerateFakeQualification(rgp1);

						// A directly following Race2 becomes a second heat: both events are linked
						// to each other and share the same id, and i skips the consumed file.
						if (i + 1 < fileNames.Count && IsRace2(fileNames[i + 1]))
						{
							// couple two races

							rgp2 = new GrandPrix(championship);
							rgp2.previousGrandPrix = rgp1;
							rgp1.nextGrandPrix = rgp2;
							rgp2.id = rgp1.id;
							rgp2.qualification = new Qualification(rgp2);
							ParseRaceFile(fileNames[i + 1], rgp2, false);
							i++;
						}
					}

					// A Qualify file is used only when a Race1 follows it or when it is the last
					// file; a Qualify followed by anything else creates nothing.
					if (IsQualification(fileNames[i]))
					{
						if (i + 1 < fileNames.Count)
						{
							// The race is parsed before the qualification because ParseQualFile
							// only adds laps to competitors that already exist and returns early
							// if the track differs from the race's track.
							if (IsRace1(fileNames[i + 1]))
							{
								rgp1 = new GrandPrix(championship);
								rgp1.qualification = new Qualification(rgp1);
								ParseRaceFile(fileNames[i + 1], rgp1, true);
								ParseQualFile(fileNames[i], rgp1);

								if (i + 2 < fileNames.Count && IsRace2(fileNames[i + 2]))
								{
									rgp2 = new GrandPrix(championship);
									ParseRaceFile(fileNames[i + 2], rgp2, false);
									rgp2.previousGrandPrix = rgp1;
									rgp1.nextGrandPrix = rgp2;
									rgp2.id = rgp1.id;
									rgp2.qualification = new Qualification(rgp2);
									i++;
								}

								// Together with the increment above, this skips the Race1 and,
								// when present, the Race2, so with Qualify, Race1, Race2 at
								// indexes 4, 5, 6 the next pass starts at 7.
								i++;
							}
						}
						else
						{
							// create a special qualification event only

							rgp1 = new GrandPrix(championship);
							rgp1.qualification = new Qualification(rgp1);
							grandPrix = rgp1;
							ParseSingleQualFile(fileNames[i]);
						}
					}

					// track stays null when parsing stopped before the Scene line (wrong game,
					// missing version, or an offline mode filtered out), so those events are
					// dropped here. The two calls run in this order before the event is added.
					if (rgp1 != null && rgp1.track != null)
					{
						rgp1.FixGrandPrixData();
						rgp1.CalculateAdditionalInformation();
						championship.grandPrixItems.Add(rgp1);
					}

					if (rgp2 != null && rgp2.track != null)
					{
						rgp2.FixGrandPrixData();
						rgp2.CalculateAdditionalInformation();
						championship.grandPrixItems.Add(rgp2);
					}
				}
			}
		}

        string ILogConverter.GetAboutInfo()
        {
			return "RACE (v1.4)";
		}

		/// <summary>
		/// Loads the car table, makes sure a per-user LogNames.txt exists, and then builds the
		/// file-name regexes; errors in the first two steps are swallowed, so the regexes are
		/// always built.
		/// </summary>
		public void Initialize(string dir)
		{
			workingDirectory = dir;

            // Load car names
            try
            {
                StreamReader reader = new StreamReader(workingDirectory + @"\RaceData\cars.txt");
                // Each line needs three semicolon-separated fields, for example "abc;Full Car
                // Name;GT" maps key abc to "Full Car Name" with class "GT"; lines that do not
                // match are skipped.
                Regex carsRegex = new Regex(@"^\s*(?<short>.+)\s*;\s*(?<full>.+)\s*;\s*(?<class>.+)\s*$");
                while (reader.Peek() > -1)
                {
                    string line = reader.ReadLine();
                    Match m = carsRegex.Match(line);
                    if (m.Success)
                    {
                        // A short name that appears twice makes Add throw, and the empty catch
                        // below then abandons the rest of the file.
                        carNames.Add(m.Result("${short}"), m.Result("${full}"));
                        carClasses.Add(m.Result("${short}"), m.Result("${class}"));
                    }
                }
                reader.Close();
			}
            catch(Exception) {}

            // Define log file regular expressions
			String raceFileNames = @"Race";
			// Per-user copy in the application data folder; this is the file later read, not the
			// one in the working directory.
			string lognamesFilepath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\FenbeTec\Plugins\RACE\LogNames.txt";
            
            string raceconfpath = workingDirectory + "\\LogNames.txt";
			// Seeds the per-user file from a LogNames.txt in the working directory, but only when
			// the per-user file does not exist yet.
			if (!(File.Exists(lognamesFilepath)) & File.Exists(raceconfpath))
			{
				try
				{
					File.Copy(raceconfpath, lognamesFilepath);
				}
				catch {}
			}

			// When neither copy exists, a default list of Qualification, Warmup and Race entries
			// is written; a failure to create it is ignored.
			if (!File.Exists(lognamesFilepath)) //Check if file exists, if not generate it
			{
				try
				{
                    // Create new file
					TextWriter tw =new StreamWriter(File.Create(lognamesFilepath));
					tw.Write("#" + "UTF-8 encoding\r\nQualification = `Qualify1`\r\nQualification = `Qualify2`\r\nWarmup = `Warmup`\r\nRace = `Race1`\r\nRace = `Race2`");
					tw.Close();
                }
				catch (Exception) {}
			}

            // Open file for reading and fetch data
			try
			{
				TextReader tr = new StreamReader(lognamesFilepath);
				string contents = tr.ReadToEnd();
				tr.Close();

				Regex myRegex = new Regex(@"^\s*Race\s*=\s*`(?<race>.+)`\s*$",RegexOptions.IgnoreCase | RegexOptions.Multiline);
				MatchCollection myMatches = myRegex.Matches(contents);

				foreach (Match m in myMatches)
					raceFileNames = raceFileNames + "|" + m.Result("${race}");
			}
			catch (Exception) {}
			//Ending
			
			practiceFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Practice1|Practice2)\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			// File names must end in six underscore-separated numeric groups, then the session
			// suffix and .txt, compared without case, so "...\2010_03_14_20_05_09_race1.txt"
			// matches both this pattern and race1FormatRegex.
			raceFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Race1|Race2)\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			race1FormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_Race1\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			race2FormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_Race2\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			// Only the bare suffix "Qualify" matches; a suffix such as Qualify1 does not.
			qualificationFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Qualify)\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		}

        /// <summary>
        /// Accepts Race1, Race2 and Qualify file names only; the decision uses the name alone, and
        /// the content is checked later by the parsers.
        /// </summary>
        bool ILogConverter.IsSupportedLogFile(string fileName)
		{
			if (IsRace(fileName))
				return true;

			return IsQualification(fileName);
		}

		/// <summary>
		/// Parses a Qualify file that is the only session of its event into the grandPrix field. It
		/// fills the track, start time, event type and each slot's qualification laps, and attaches
		/// an empty Race so that the race start can also be set. It returns false when the file is
		/// not a RACE log or is filtered out, leaving the track unset.
		/// </summary>
		private bool ParseSingleQualFile(string fileName)
		{
			Log("qual: " + fileName);

			/*
			 *	Huvudsakliga uppgifter att hämta:
			 *	- Axel	(v)
			 *  - Föraren	(v)
			 *	- Temperaturer
			 *	- Väder
			 *	- Banans längd	Track Length=18663.106445		i Scene-Filen
			 *	- Grand Prix id (säsong, omgång, evt heat)				NAMEN PÅ FILEN!
			 *		** spel typ
			 *		** mods osv
			 *	- "av varandra" = 1s
			 *	- sektortider
			 * 
			*/
			Qualification q = grandPrix.qualification;
			Race r = new Race(grandPrix);
			grandPrix.race = r;

			List<string> drivers = new List<string>();

			StreamReader reader = new StreamReader(fileName, encoding);

			// Kolla om det verkligen är en racefil

			Regex gameRegex = new Regex(@"Game=(?<game>.*)", RegexOptions.IgnoreCase);
			Match myMatch;
			string line;
			bool ok = false;
			// Game= lines with any other value are passed over and the search goes on; only "RACE"
			// or "RACE 07", ignoring case, accept the file.
			while (reader.Peek() > -1)
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
				if (myMatch.Success && (String.Compare(myMatch.Result("${game}"), @"RACE", true) == 0 || String.Compare(myMatch.Result("${game}"),@"RACE 07", true) == 0))
				{
					grandPrix.game = "RACE";
					ok = true;
					break;
				}
			}
			if (!ok) 
			{
				reader.Close(); 
				return false;
			}

			Log("\nrace: " + fileName);

			// Spelversion
			Regex gameVersionRegex = new Regex(@"Version=(?<version>.*)", RegexOptions.IgnoreCase);
			ok = false;
			while (reader.Peek() > -1)
			{
				line = reader.ReadLine();
				myMatch = gameVersionRegex.Match(line);
				if (myMatch.Success)
				{
					grandPrix.gameVersion = myMatch.Result("${version}");
					ok = true;
					break;
				}
			}
			if (!ok) 
			{
				return false;
			}

			// Datum och tid för racestart.
			// Datum kan beräknas genom (TimeString - (RealTime + SimulationTime))
			gameRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})", RegexOptions.IgnoreCase);
			// This and the later do-while searches need their key to appear before the end of the
			// file, because they have no end-of-stream check.
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			// The six capture groups are year, month, day, hour, minute and second, in that order.
			int year = int.Parse(myMatch.Result("${1}"));
			int month = int.Parse(myMatch.Result("${2}"));
			int day = int.Parse(myMatch.Result("${3}"));
			int hour = int.Parse(myMatch.Result("${4}"));
			int minute = int.Parse(myMatch.Result("${5}"));
			int second = int.Parse(myMatch.Result("${6}"));

			DateTime startTime = new DateTime(year, month, day, hour, minute, second);
			q.start = startTime;
			grandPrix.race.start = startTime;

			// RaceMode:
			// 0 = Normal Race
			// 1 = Qualifying, Warm-up, ...
			// 5 = Normal GP
			// >5 = Championship offline race / Online race
			gameRegex = new Regex(@"^RaceMode=(?<mode>[0-9]+)");
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			int race_mode = int.Parse(myMatch.Result("${mode}"));

			// Modes below 5 are returned early when offline events are ignored; the track is not
			// yet set, so the caller does not add the event.
			if (race_mode < 5 && context.ignoreOfflineGPs)
			{
				reader.Close();
				return false;
			}

			if (race_mode == 5)
				grandPrix.type = Brarelor.EventType.Grandprix;
			else if (race_mode < 5)
				grandPrix.type = Brarelor.EventType.Warmup;
			else
				grandPrix.type = Brarelor.EventType.Championship;

			// Scene-file! (TRK)
			gameRegex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			string trackShortName = myMatch.Result("${track}").ToLower();
			string trackFile = myMatch.Result("${trackFile}");

			// Hämta banans längd
			gameRegex = new Regex(@"^Track Length=(?<length>.+)");
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			// The log always writes '.' as the decimal point, and it is swapped for the current
			// culture's separator so that double.Parse reads "18663.106445" correctly where the
			// separator is a comma.
			double trackLength = double.Parse(myMatch.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));



			// Initiera banan (test: finns redan?)
			Track t;
			// A known track keeps its stored length unless that length is negative, and it keeps
			// any trackFile it already has.
			if (TrackRepository.Contains(trackShortName))
			{
				t = TrackRepository.GetTrackByShortName(trackShortName);
				if (t.length < 0)
					t.length = trackLength;
			}
			else
				t = TrackRepository.AddNewTrack(trackShortName, trackLength);
			if (t.trackFile == null)
				t.trackFile = trackFile;
			grandPrix.track = t;
			q.logFile = fileName;

			// Bilderna

			gameRegex = new Regex(@"^\[Slot[0-9]{3}\]");

			bool goRead = true;
			// goRead is true only until the first [SlotNNN] header is found. After that, the inner
			// loop stops after reading the next "[Slot" line, so each later pass starts on that
			// slot's body directly.
			while (reader.Peek() > -1)
			{
				if (goRead)
				{
					line = reader.ReadLine();

					myMatch = gameRegex.Match(line);
					if (!myMatch.Success)
						continue;
				}

				goRead = false;

				string carString = "";
				while (reader.Peek() > -1)
				{
					line = reader.ReadLine();
					if (line.Contains(@"[Slot"))
						break;

					carString = carString + line + "\n";
				}
				carString = Regex.Replace(carString, "\n\n", "\n");

			
				// Every slot block must contain Driver=, Vehicle= and Laps= lines, because Result
				// is called without checking Success.
				Regex getRaceData = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string driver = myMatch.Result("${driver}");

				getRaceData = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string carStr = myMatch.Result("${car}");

				getRaceData = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				int laps = int.Parse(myMatch.Result("${laps}"));

				// In warm-up events a repeated name gets "_2" appended (X, then X_2). In other
				// event types a repeated driver's later slots are skipped entirely.
				if (grandPrix.type == EventType.Warmup)
				{
					if (drivers.Contains(driver))
						driver += @"_2";
					drivers.Add(driver);
				}
				else
				{
					if (drivers.Contains(driver))
						continue;
					drivers.Add(driver);
				}

				Driver d = championship.GetDriverByName(driver);

				// A qualification-only event has no race results, so every competitor starts as
				// not finished.
				Competitor c = new Competitor(grandPrix);
				c.driver = d;
				c.didFinish = false;
				c.FinishStatus = FinishStatus.DidntFinish;
				grandPrix.competitorItems.Add(c);

				string full_carName, carClass;

				if (carNames.ContainsKey(carStr))
				{
					full_carName = carNames[carStr];
					carClass = carClasses[carStr];
				}
				else
				{
					// Vehicles missing from cars.txt keep the raw string as their name and get the
					// class "Unknown"; ParseRaceFile uses an empty class instead.
					full_carName = carStr;                    
					carClass = "Unknown";
				}

				Car car = championship.GetCarByName(full_carName, carStr, carClass);

				c.car = car;
				c.qualLapItems.Clear();

				// Only lap lines that are present are stored, so qualLapItems can hold fewer
				// entries than Laps. A start value of -1 is stored as 0.
				for (int i = 0; i < laps; i++)
				{
					if (i >= precompiledLapFormatRegexes)
						myMatch = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline).Match(carString);
					else
						myMatch = lapFormatRegex[i].Match(carString);

					if (myMatch.Success)
					{
						Lap l = new Lap(c);
						l.time = Lap.TimeStringToDouble(myMatch.Result("${laptime}"));
						l.startTime = double.Parse(myMatch.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						if (l.startTime == -1)
							l.startTime = 0;
						l.accurate = true;
						c.qualLapItems.Add(l);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// qualFastestLap is set only from a Race1 QualTime above 30, so competitors without a
		/// usable QualTime end up with no qualification laps.
		/// </summary>
		private static void GenerateFakeQualification(GrandPrix grandPrix)
		{
			foreach (Competitor c in grandPrix.competitorItems)
				if (c.qualFastestLap != null)
					c.qualLapItems.Add(c.qualFastestLap);
		}

		/// <summary>
		/// Logging is on only when log.txt already exists in the working directory; this call
		/// empties it and writes a header, and any I/O error is ignored.
		/// </summary>
		private void InitializeLog()
		{
			try
			{
			    if (File.Exists(workingDirectory + @"\log.txt"))
			        File.WriteAllText(workingDirectory + @"\log.txt", "Plugin_RACE\n----------\n\n");
			}
			catch {}
		}

		/// <summary>
		/// Like InitializeLog, this writes nothing unless log.txt exists, and it ignores write
		/// errors.
		/// </summary>
		private void Log(string text)
		{
			try
			{
			    if (File.Exists(workingDirectory + @"\log.txt"))
			        File.AppendAllText(workingDirectory + @"\log.txt", text + "\n");
			}
			catch {}
		}

		private bool IsPractice(string fileName)
		{
			return practiceFormatRegex.Match(fileName).Success;
		}

		private bool IsQualification(string fileName)
		{
			return qualificationFormatRegex.Match(fileName).Success;
		}

		private bool IsRace(string fileName)
		{
			return raceFormatRegex.Match(fileName).Success;
		}

		private bool IsRace1(string fileName)
		{
			return race1FormatRegex.Match(fileName).Success;
		}

		private bool IsRace2(string fileName)
		{
			return race2FormatRegex.Match(fileName).Success;
		}

		/// <summary>
		/// Adds a Qualify file's laps to the competitors that ParseRaceFile already created for the
		/// same event, writing to the second qualification fields when twoQualifications is set.
		/// Drivers who have no competitor in the race are ignored.
		/// </summary>
		private void ParseQualFile(string fileName, GrandPrix grandPrix)
		{
			Log("qual: " + fileName);

			// The check is case-sensitive, so a path matched by the case-insensitive regex with a
			// differently cased "qualify" stops here.
			if (fileName.IndexOf("Qualify") == -1)
				return;

			Qualification q = grandPrix.qualification;
			List<string> drivers = new List<string>();
			StreamReader reader = new StreamReader(fileName, encoding);

			Regex gameRegex;
			Match myMatch;
			string line;
			
			// Datum och tid för Kvallstart.
			// Datum kan beräknas genom (TimeString - (RealTime + SimulationTime))
			gameRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})", RegexOptions.IgnoreCase);
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			int year = int.Parse(myMatch.Result("${1}"));
			int month = int.Parse(myMatch.Result("${2}"));
			int day = int.Parse(myMatch.Result("${3}"));
			int hour = int.Parse(myMatch.Result("${4}"));
			int minute = int.Parse(myMatch.Result("${5}"));
			int second = int.Parse(myMatch.Result("${6}"));

			DateTime startTime = new DateTime(year, month, day, hour, minute, second);
			if (q.twoQualifications)
			{
				q.start2 = startTime;
				q.logFile2 = fileName;
			}
			else
			{
				q.start = startTime;
				q.logFile = fileName;
			}

			// Scene-file! (TRK)
			gameRegex = new Regex(@"^Scene=.+\\(?<track>.+)\.TRK");
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			string trackShortName = myMatch.Result("${track}").ToLower();

			// Banan

			Track t;

			// The Track Length line is read only for a track that is not yet known; an existing
			// track is reused as it is.
			if (TrackRepository.Contains(trackShortName))
			{
				t = TrackRepository.GetTrackByShortName(trackShortName);
			}
			else
			{
				gameRegex = new Regex(@"^Track Length=(?<length>.+)");
				do
				{
					line = reader.ReadLine();
					myMatch = gameRegex.Match(line);
				} while (!myMatch.Success);

				double trackLength = double.Parse(myMatch.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
				t = TrackRepository.AddNewTrack(trackShortName, trackLength);
			}

			// Se om loggfilen programmet jobbar med har samma bana som i QUAL-filen. Om så ej är fallet avslutas programmet.
			// Anledningen är att QUAL-filer skrivs varje session som till exempel Race2. När all data läses in i programmet
			// här så läses alla race-qual-filer. Totalt kan man då hamna på över 80 QUAL-filer totalt eftersom det gjorts så
			// många risräcklopp.
			// Alltså ska endast de filer läsas in som tillåts om banan stämmer med racefilen programmet arbetar med.
			if (grandPrix.track != t) 
				return;

			// Bilderna

			gameRegex = new Regex(@"^\[Slot[0-9]{3}\]");

			bool goRead = true;
			while (reader.Peek() > -1)
			{
				if (goRead)
				{
					line = reader.ReadLine();

					myMatch = gameRegex.Match(line);
					if (!myMatch.Success)
						continue;
				}

				goRead = false;

				string carString = "";
				while (reader.Peek() > -1)
				{
					line = reader.ReadLine();
					if (line.Contains(@"[Slot"))
						break;

					carString = carString + line + "\n";
				}
				carString = Regex.Replace(carString, "\n\n", "\n");


				Regex getRaceData = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string driver = myMatch.Result("${driver}");

				getRaceData = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				int laps = int.Parse(myMatch.Result("${laps}"));

				bool overrideMode = false;

				// Outside warm-ups a driver seen again in this file sets overrideMode, so that
				// driver's earlier laps are cleared and replaced by the later slot's laps.
				if (drivers.Contains(driver))
				{
					if (grandPrix.type == EventType.Warmup)
					{
						driver += @"_2";
						drivers.Add(driver);
					}
					else
						overrideMode = true;
				}
				else
					drivers.Add(driver);

				Driver d = championship.GetDriverByName(driver);

				Competitor c=null;

				// Finds the competitor by comparing the Driver returned by GetDriverByName with
				// each competitor's driver; the first match wins.
				foreach (Competitor com in grandPrix.competitorItems)
				{
					if (com.driver == d)
					{
						c = com;
						break;
					}
				}

				if (c != null)
				{
					if (overrideMode)
						c.qualLapItems.Clear();

					for (int i = 0; i < laps; i++)
					{
						if (i >= precompiledLapFormatRegexes)
							myMatch = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline).Match(carString);
						else
							myMatch = lapFormatRegex[i].Match(carString);

						if (myMatch.Success)
						{
							Lap l = new Lap(c);
							l.time = Lap.TimeStringToDouble(myMatch.Result("${laptime}"));
							l.startTime = double.Parse(myMatch.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
							if (l.startTime == -1)
								l.startTime = 0;
							l.accurate = true;
							c.qualLapItems.Add(l);
						}
					}
				}
			}
		}

		/// <summary>
		/// Parses a Race1 or Race2 log into grandPrix: it sets the game and version, the start
		/// time, the event type, the track and one competitor per slot with laps, finish status and
		/// driver humanity. readQualTime is true for Race1, so QualTime can seed a qualification
		/// lap. It returns true only if at least one competitor was added.
		/// </summary>
		private bool ParseRaceFile(string fileName, GrandPrix grandPrix, bool readQualTime)
		{
			/*
			 *	Huvudsakliga uppgifter att hämta:
			 *	- Axel	(v)
			 *  - Föraren	(v)
			 *	- Temperaturer
			 *	- Väder
			 *	- Banans längd	Track Length=18663.106445		i Scene-Filen
			 *	- Grand Prix id (säsong, omgång, evt heat)				NAMEN PÅ FILEN!
			 *		** spel typ
			 *		** mods osv
			 *	- "av varandra" = 1s
			 *	- sektortider
			 * 
			*/

			Race r = new Race(grandPrix);
			List<string> drivers = new List<string>();
			StreamReader reader = new StreamReader(fileName, encoding);

			grandPrix.race = r;

			// Kolla om det verkligen är en racefil

			Regex gameRegex = new Regex(@"Game=(?<game>.*)", RegexOptions.IgnoreCase);
			Match myMatch;
			string line;
			bool ok = false;
			string game;
			while (reader.Peek() > -1)
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
				if (myMatch.Success)
				{
					game=myMatch.Result("${game}");
					if (String.Compare(game, @"RACE", true) == 0 || String.Compare(game,@"RACE 07", true) == 0)
					{
						grandPrix.game = "RACE";
						ok = true;
						break;
					}
				}
			}
			if (!ok)
			{
				reader.Close();
				return false;
			}

			Log("\nrace: " + fileName);

			// Spelversion
			Regex gameVersionRegex = new Regex(@"Version=(?<version>.*)", RegexOptions.IgnoreCase);
			ok = false;
			while (reader.Peek() > -1)
			{
				line = reader.ReadLine();
				myMatch = gameVersionRegex.Match(line);
				if (myMatch.Success)
				{
					grandPrix.gameVersion = myMatch.Result("${version}");
					ok = true;
					break;
				}
			}
			if (!ok) 
			{
				return false;
			}

			// Datum och tid för racestart.
			// Datum kan beräknas genom (TimeString - (RealTime + SimulationTime))
			gameRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})", RegexOptions.IgnoreCase);
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			int year = int.Parse(myMatch.Result("${1}"));
			int month = int.Parse(myMatch.Result("${2}"));
			int day = int.Parse(myMatch.Result("${3}"));
			int hour = int.Parse(myMatch.Result("${4}"));
			int minute = int.Parse(myMatch.Result("${5}"));
			int second = int.Parse(myMatch.Result("${6}"));

			DateTime startTime = new DateTime(year, month, day, hour, minute, second);
			r.start = startTime;

            // RaceMode:
            // 0 = Normal Race
            // 1 = Qualifying, Warm-up, ...
            // 5 = Normal GP
            // >5 = Championship offline race / Online race
			gameRegex = new Regex(@"^RaceMode=(?<mode>[0-9]+)");
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			int race_mode = int.Parse(myMatch.Result("${mode}"));

			if (race_mode < 5 && context.ignoreOfflineGPs)
			{
				reader.Close();
				return false;
			}

			if (race_mode == 5)
				grandPrix.type = Brarelor.EventType.Grandprix;
			else if (race_mode < 5)
				grandPrix.type = Brarelor.EventType.Warmup;
			else
				grandPrix.type = Brarelor.EventType.Championship;


			// Scene-file! (TRK)
			gameRegex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			string trackShortName = myMatch.Result("${track}").ToLower();
			string trackFile = myMatch.Result("${trackFile}");

			// Hämta banans längd
			gameRegex = new Regex(@"^Track Length=(?<length>.+)");
			do
			{
				line = reader.ReadLine();
				myMatch = gameRegex.Match(line);
			} while (!myMatch.Success);

			double trackLength = double.Parse(myMatch.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));



			// Initiera banan, om banan inte finns med på Banor listan.
			Track t;
			if (TrackRepository.Contains(trackShortName))
			{
				t = TrackRepository.GetTrackByShortName(trackShortName);
				if (t.length<0)
					t.length=trackLength;
			}
			else
				t = TrackRepository.AddNewTrack(trackShortName, trackLength);
			if (t.trackFile==null)
				t.trackFile=trackFile;
			grandPrix.track = t;
			r.logFile = fileName;

			// Bilderna

			gameRegex = new Regex(@"^\[Slot(?<slot>\d{3})\]");

			bool goRead = true;
			while (reader.Peek() > -1)
			{
				if (goRead)
				{
					line = reader.ReadLine();

					myMatch = gameRegex.Match(line);
					if (!myMatch.Success)
						continue;
				}

				goRead = false;

				// The competitor is created before its fields are read, so the QualTime lap below
				// can reference it as its owner.
				Competitor c = new Competitor(grandPrix);

				string carString = "";
				while (reader.Peek() > -1)
				{
					line = reader.ReadLine();
					if (line.Contains(@"[Slot"))
						break;

					carString = carString + line + "\n";
				}
				carString = Regex.Replace(carString, "\n\n", "\n");


				Regex getRaceData = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string driver = myMatch.Result("${driver}");

				getRaceData = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string carStr = myMatch.Result("${car}");

				// Car number, penalty and team are optional: a missing or non-numeric value leaves
				// "", 0 or "" respectively. Laps= and RaceTime= are required.
				getRaceData = new Regex(@"^VehicleNumber=(?<carno>[0-9]{1,9})$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string carNoStr = "";
				if (myMatch.Success)
					carNoStr = myMatch.Result("${carno}");

				getRaceData = new Regex(@"^Penalty=(?<penalty>[0-9]+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				int penalty = 0;
				if (myMatch.Success)
					penalty = int.Parse(myMatch.Result("${penalty}"));

				getRaceData = new Regex(@"^Team=(?<team>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string team = myMatch.Success ? myMatch.Result("${team}") : "";

				getRaceData = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				int laps = int.Parse(myMatch.Result("${laps}"));

				getRaceData = new Regex(@"^RaceTime=(?<time>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string raceTime = myMatch.Result("${time}");

				if (readQualTime)
				{
					// Only an m:ss.mmm value at the end of the line is accepted, for example
					// "QualTime=1:32.450".
					getRaceData = new Regex(@"^QualTime=(?<qualtime>\d+:\d{2}\.\d{3})\s*$", RegexOptions.Multiline);
					myMatch = getRaceData.Match(carString);
					if (myMatch.Success)
						{
			                string qtstr = myMatch.Result("${qualtime}");
			                //Added to avoid error when retrieve "QualTime=0:00.000"
			                if (Lap.TimeStringToDouble(qtstr) > 30)
			                {
                                c.qualFastestLap = new Lap(c);
                                c.qualFastestLap.time = Lap.TimeStringToDouble(qtstr);
                            }
						}
				}

				getRaceData = new Regex(@"^Reason=(?<reason>.+)$", RegexOptions.Multiline);
				myMatch = getRaceData.Match(carString);
				string reason = "";
				if (myMatch.Success)
					reason = myMatch.Result("${reason}");


				// Unlike ParseQualFile, duplicate drivers in non-warm-up races are not skipped, so
				// each slot becomes a separate competitor.
				if (grandPrix.type == EventType.Warmup)
				{
					if (drivers.Contains(driver))
						driver += @"_2";
					drivers.Add(driver);
				}

                
				Driver d = championship.GetDriverByName(driver);

				// Warm-up: with nicks given, drivers named in them are Human and the rest
				// Artificial. Grand prix: every driver is Human. Championship: drivers not in the
				// nicks become ArtificialButWasHuman. With an empty nick list, warm-up and
				// championship drivers keep their current humanity. The name match is
				// case-sensitive.
				if (grandPrix.type == EventType.Warmup)
				{
					if (nicks.Count > 0)
					{
						if (!nicks.Contains(d.name))
							d.humanity = Humanity.Artificial;
						else
							d.humanity = Humanity.Human;
					}
				}
				else if (grandPrix.type == EventType.Grandprix)
					d.humanity = Humanity.Human;
				else // CHampionship
				{
					if (nicks.Count > 0)
					{
						if (!nicks.Contains(d.name))
							d.humanity = Humanity.ArtificialButWasHuman;
						else
							d.humanity = Humanity.Human;
					}
				}
				c.driver = d;
				grandPrix.competitorItems.Add(c);

				string full_carName, carClass;

				if (carNames.ContainsKey(carStr))
				{
					full_carName = carNames[carStr];
					carClass = carClasses[carStr];
				}
				else
				{
					full_carName = carStr;
					carClass = "";
				}

				Car car = championship.GetCarByName(full_carName, carStr, carClass);

				c.car = car;
				c.carNumber = carNoStr;
				c.team = team;
				c.ballast = penalty;
				c.raceLapsCount = laps;
				
				// Each counted lap gets a Lap, and a missing lap line becomes a placeholder with
				// time 0 and accurate false, so lap positions stay aligned. The loop stops after
				// index 100: Laps=150 stores 101 laps, while raceLapsCount keeps 150.
				for (int i = 0; i < laps; i++)
				{
					if (i > 100)
						break;

					if (i >= precompiledLapFormatRegexes)
						myMatch = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline).Match(carString);
					else
						myMatch = lapFormatRegex[i].Match(carString);

					Lap l = new Lap(c);

					if (myMatch.Success)
					{
						l.time = Lap.TimeStringToDouble(myMatch.Result("${laptime}"));
						l.startTime = double.Parse(myMatch.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						// added to avoid exception on unknown reason (invalid lap time)
                        if (l.startTime == -1)
                            l.startTime = 0;
						l.accurate = true;
					}
					else
					{
						l.time = 0;
						l.startTime = 0;
						l.accurate = false;
					}

					c.raceLapItems.Add(l);
				}

				// RaceTime is either "DNF", "DQ" or a time string; for DNF a missing Reason line
				// leaves "", which falls to the Retired default.
				if (raceTime == "DNF")
				{
					c.didFinish = false;
					switch (reason)
					{
						case "0":	// accident/crashed in corner
							c.FinishStatus = FinishStatus.DidntFinish;
							break;
                        case "1":	// engine problems
							c.FinishStatus = FinishStatus.EngineProblems;
							break;
						case "2": // Ignition
							c.FinishStatus = FinishStatus.IgnitionProblem;
							break;
						case "3":	// Transmission
							c.FinishStatus = FinishStatus.TransmissionProblem;
							break;
						case "4":	// Cooling
							c.FinishStatus = FinishStatus.CoolingProblem;
							break;
						case "5":	// Suspension
							c.FinishStatus = FinishStatus.SuspensionProblem;
							break;
						case "6":	// Brakes
							c.FinishStatus = FinishStatus.BrakesProblem;
							break;
						case "7":	// Crashed due to accident in front of you
							c.FinishStatus = FinishStatus.AccidentInFront;
							break;
						case "8": // Lapped
							c.FinishStatus = FinishStatus.Lapped;
							break;
						case "9": // Collision
							c.FinishStatus = FinishStatus.Collision;
							break;
						default: // Retired or something unexpected...
							c.FinishStatus = FinishStatus.Retired;
							break;
					}
				}
				else if (raceTime == "DQ")
				{
					c.didFinish = false;
					c.FinishStatus = FinishStatus.Disqualified;
				}
				else
				{
					// Any value other than DNF or DQ is taken as the finished race duration.
					c.raceDuration = Race.RaceTimeStringToDouble(raceTime);
					c.didFinish = true;
					c.FinishStatus = FinishStatus.Finished;
				}
			}

			reader.Close();
			return grandPrix.competitorItems.Count > 0;
		}
	}
}
