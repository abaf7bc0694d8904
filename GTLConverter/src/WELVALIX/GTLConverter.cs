using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Microsoft.Win32;	// need for registry read

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Este conversor carga logs de Gran Turismo Legend.
	/// </summary>
	public class GTLConverter : INativeConverter, ILogConverter
	{
		private readonly Encoding encoding;
		private const int precompiledLapFormatRegexes = 60;
		private readonly Regex[] lapFormatRegex;

		//Specific regex(that aren't built in) is applied here
		Regex qualFormatRegex;
		Regex raceFormatRegex;
		
		// "Grandprix" info
		GrandPrix grandPrix;
		// WELVALIX
		Championship championship;
		NativePluginContext context;
		// Work folder
		string workingDirectory;
		private List<string> nicks;

		/// <summary>
		/// Constructor
		/// </summary>
		public GTLConverter()
		{
			encoding = Encoding.Default;
			// Lap lines for indices 0 to 59 use these compiled patterns; higher indices build a
			// new uncompiled pattern on every lookup.
			lapFormatRegex = new Regex[precompiledLapFormatRegexes];
			for (int i = 0; i < precompiledLapFormatRegexes; ++i)
				lapFormatRegex[i] = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline | RegexOptions.Compiled);
		}

		/// <summary>
		/// Convert logs into a Championship structure object and modify it.
		/// </summary>
		/// <param name="pluginContext">Native plugin context that contains all needed data for import.</param>
		void INativeConverter.ConvertToChampionship(NativePluginContext pluginContext)
		{
			context = pluginContext;
			InitializeLog();
			nicks = new List<string>();
			//Initialize the nicknames	
			string nicks2 = pluginContext.playerNicks;
			// Entries that are empty or whitespace after trimming are skipped, and kept entries
			// are stored trimmed.
			foreach(string nick in nicks2.Split(';'))
			{
				if(nick.Trim() != "")
				{
					nicks.Add(nick.Trim());
				}
			}
			List<string> logFileNames = pluginContext.fileNames;
			List<string> logFileNamesQualsOnly = new List<string>(logFileNames);

			championship = pluginContext.championship;

			// Ordinal sort of the timestamped names puts them in time order, so a qualifying log
			// sorts directly before the race started after it. The loop walks backwards from the
			// newest file and checks index-1 for the paired qualifying log.
			logFileNames.Sort();// sort by name, seems to be sorted by date as well (like "2008_04_12_16_21_50_Race.txt").
			for (int index = logFileNames.Count - 1; index >= 0; --index)
			{
				if (context.ReportProgress != null)
					// Change percentage of progress in UI
					context.ReportProgress(context.minProgress + (context.maxProgress - context.minProgress) * (1.0f - ((float)index / (float)context.fileNames.Count)));

				if (!IsRaceLog(logFileNames[index]))
					continue; // skipping if not race-file
				// Create new GP
				grandPrix = new GrandPrix(championship);
				// Set empty Qualification
				grandPrix.qualification = new Qualification(grandPrix);
				// The copy of the file list loses every race file and every paired qualifying
				// file, so what is left is parsed afterwards as stand-alone qualifying events.
				logFileNamesQualsOnly.Remove(logFileNames[index]); // LogFileNames minus GP Files = Qual Files
				if (ParseRaceFile(logFileNames[index]) == true)
				{
					// The race at index 0 has no earlier file, so it gets no paired qualifying
					// and its qualifying is generated instead.
					if (index > 0)
					{
						if (IsQualificationLog(logFileNames[index-1]))
						{
							logFileNamesQualsOnly.Remove(logFileNames[index-1]);	
							// This must run after ParseRaceFile: it keeps only laps for drivers
							// already in grandPrix.competitorItems and drops the whole file if its
							// track differs from the race's.
							ParseQualFile(logFileNames[index-1]);
						}
						else {
							// With no Qualify1 log just before the race, the qualifying is built
							// from the QualTime values read out of the race file.
							GenerateFakeQualification();
						}
					}
					else
						GenerateFakeQualification();

					//Fix GP data
					grandPrix.FixGrandPrixData();

					// Calculate laptimes, etc
					grandPrix.CalculateAdditionalInformation();

					// Add GP to championship data
					if (context.ignoreAborted)
					{
						// With ignoreAborted set, an event whose race has no winner is not added.
						if (grandPrix.race.winner != null)
							championship.grandPrixItems.Add(grandPrix);
					}
					else
						championship.grandPrixItems.Add(grandPrix);

				}
			}
			// Each file here is one leftover Qualify1 log, parsed as its own event with an empty
			// race and the laps stored as qualifying laps.
			foreach (string qual in logFileNamesQualsOnly) {
				// Create new GP
				grandPrix = new GrandPrix(championship);
				// Set empty Qualification
				grandPrix.qualification = new Qualification(grandPrix);
				if (ParseSingleQualFile(qual) == true)		{
					//Fix GP data
					grandPrix.FixGrandPrixData();
					// Calculate laptimes, etc
					grandPrix.CalculateAdditionalInformation();
					// Add GP to championship data
					championship.grandPrixItems.Add(grandPrix);
				}
					
			}
		}

		/// define el texto mostrado del componente
		string ILogConverter.GetAboutInfo()
		{
			return "GT Legends (v2.3)";
		}
		/// <summary>
		/// Initializes the car list from cars.txt and the race log name patterns.
		/// </summary>
		/// <param name="dir">Working directory path.</param>
		public void Initialize(string dir)
		{
			workingDirectory = dir;

			/* carga en LocalCarRepository los coches con el siguiente formato
			 * 
			 * Corvette Z06;Corvette Z06;GT-Endurance;(0,1,2,3,4,5,14,15,55)
			 * si hay un 0 a la izquierda se le limpia "09" -> "9"
			 * 
			 * es el archivos com el config de GTR que contiene info de los coches
			 * que se muestra en drivers, teams,cars y races.*/
			TextReader reader = new StreamReader(workingDirectory + "\\GTLData\\cars.txt");
			// Expected form is "short;full;class;(numbers)". The greedy groups keep trailing
			// spaces before each ';'.
			Regex carRegex = new Regex(@"^\s*(?<short>.+)\s*;\s*(?<full>.+)\s*;\s*(?<class>.+)\s*;\s*\((?<numbers>.+)\).*$");
			
			while (reader.Peek() > -1)
			{
				string line = reader.ReadLine();
				Match match = carRegex.Match(line);
				if (match.Success == true)
				{
					string shrt = match.Result("${short}");
					string full = match.Result("${full}");
					string carclass = match.Result("${class}");
					string[] numbers = match.Result("${numbers}").Split(',');
					foreach (string numberString in numbers)
					{
						string number = numberString;
						// Leading zeros are stripped so "09" and "9" give the same number. A
						// number of only zeros becomes an empty string.
						while (number.StartsWith("0"))
							number = number.Substring(1);
						// One CarInfo is added per number, so lookup is by short name together
						// with car number.
						CarInfo entry = new CarInfo(shrt, full, carclass, number);
						LocalCarRepository.cars.Add(entry);
					}
				}
			}
			reader.Close();

			/*
			 * Lee del registro el directorio de instalacion de GT Legends.
			 * Si existe el game.dic (de traduccion) en %path%UIData, añade su valor de "Race"
			 * a "Race|Rennen|Carrera|Гонка".
			  */
				string races = "Race|Rennen|Carrera|Гонка";
				string Path = null;
				// Any failure while walking the registry keys leaves Path null, and the translated
				// race word is then not added.
				try
				{
					Path = (string)Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("10tacle Studios").OpenSubKey("GTL").GetValue("InstallDir");
				}
				catch (Exception)
				{
				}
				if (Path != null)
				{
					if (File.Exists(Path + "\\UIData\\game.dic"))
					{
						string fileName = Path + "\\UIData\\game.dic";
						try
						{
							reader = new StreamReader(fileName, encoding);
							//Loads the content
							string logContent;
							logContent = reader.ReadToEnd();
							// Release used file
							reader.Close();
							//Specific regex(that aren't built in) is applied here
							Regex races1 = new Regex(@"^""Race""\s*=\s*""(?<race>.+)"".*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
							Match match = races1.Match(logContent);
							if (match.Success)
							{
								// The captured translation goes straight into the race-name
								// alternation without escaping, so regex characters in it act as
								// pattern syntax.
								races += "|" + match.Result("${race}");
							}
						}
						catch (Exception)
						{
						}
					}
				}
			/*
			 * En caso de no exitir el LogNames.txt, se creara uno basico UTF-8
			 * Si hace falta mas tipos de eventos o es otro idioma hay que modificarlo en el /UIData o añadirlo en LogNames
			 */
			string logName = workingDirectory + "\\LogNames.txt";
			// A default LogNames.txt is written only when none exists. Write failures are ignored
			// and the built-in race words still apply.
			if (!File.Exists(logName))
			{
				try
				{
					TextWriter tw = new StreamWriter(File.Create(logName));
					tw.Write(@"#UTF-8 encoding
Qualification = `Qualify1`
Qualification = `Qualify2`
Warmup = `Warmup`
Race = `Race`");
					tw.Close();
				}
				catch (Exception)
				{
				}
					
			}
			/*
			 * Añade cada Race puesto con `` en LogNames.txt al regex aplicando:
			 * Fecha + [Race|Rennen|Carrera|Гонка|%lenguaje d'instalacio|LogNames] + ".txt"
			 * 
			 */
			try
			{
				reader = new StreamReader(logName);
				//Loads the content
				string logContent;
				logContent = reader.ReadToEnd();
				// Release used file
				reader.Close();
				//Specific regex(that aren't built in) is applied here
				Regex races1 = new Regex(@"^\s*Race\s*=\s*`(?<race>.+)`\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				MatchCollection matches = races1.Matches(logContent);
				foreach (Match match in matches)
				{
					// Each backtick-quoted Race entry is added to the alternation. With the
					// default file this adds "Race" a second time, which does not change what
					// matches.
					races += "|" + match.Result("${race}");
				}
			}
			catch (Exception)
			{
			}

			// Build regular expression
			raceFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(" + races + ")\\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			// Only Qualify1 logs count as qualifying. Qualify2 and Warmup files are not supported.
			qualFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Qualify1)\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		}
		bool ILogConverter.IsSupportedLogFile(string fileName)
		{
			if (IsRaceLog(fileName)) return true; else
			return IsQualificationLog(fileName);
		}
		// Write text to temp log file
		private void InitializeLog()
		{
			// Initialize my log plugin file
			try
			{
				// The plugin log is reset only when log.txt already exists. Neither this nor Log
				// creates it.
				if (File.Exists(workingDirectory + "\\log.txt"))
					File.WriteAllText(workingDirectory + "\\log.txt", "Plugin_GTL\n----------\n\n");
			}
			catch {  }
		}
		private void Log(string text)
		{
			// Append line into log plugin file.
			try
			{
				if (File.Exists(workingDirectory + "\\log.txt"))
					File.AppendAllText(workingDirectory + "\\log.txt", text + "\n");
			}
			catch {  }
		}

		#region Utility methods

		/// <summary>
		/// verifica si es un tipo de log.
		/// </summary>
		/// <param name="fileName">Log file name</param>
		/// <returns>True if is race log file.</returns>
		private bool IsRaceLog(string fileName)
		{
			Match match = raceFormatRegex.Match(fileName);
			return match.Success;
		}
		/// <summary>
		/// verifica si es un tipo de log.
		/// </summary>
		/// <param name="fileName">Log file name</param>
		/// <returns>True if is qualification log file.</returns>
		private bool IsQualificationLog(string fileName)
		{		
			Match match = qualFormatRegex.Match(fileName);
			return match.Success;
		}
		/// <summary>
		/// Mock a qualification
		/// </summary>
		private void GenerateFakeQualification()
		{
			// Each competitor's one QualTime lap becomes its only qualifying lap.
			foreach (Competitor competitor in grandPrix.competitorItems)
			{
				if (competitor.qualFastestLap != null)
				{
					competitor.qualLapItems.Add(competitor.qualFastestLap);
				}
			}
		}
		private bool ParseSingleQualFile(string fileName)
		{
			Log("qual: " + fileName);
			Qualification quali = grandPrix.qualification;
			Race race = new Race(grandPrix);
			grandPrix.race = race;
			List<string> drivers = new List<string>();
				
			TextReader sr = new StreamReader(fileName, encoding);
			Regex gameRegex = new Regex(@"Game=(?<game>.*)", RegexOptions.IgnoreCase);

			Match match;
			string line;
			bool foundGame = false;
			while (sr.Peek() > -1)
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
				if (match.Success == true)
				{
					// Case-insensitive compare. Files from other games return false before any
					// further parsing.
					if (String.Compare(match.Result("${game}"), "GT Legends", true) == 0)
					{
						grandPrix.game = "GT Legends";
						foundGame = true;
						break;
					}
				}
			}
			if (!foundGame)
			{
				sr.Close();
				return false;
			}
			Log("\nrace: " + fileName);
			// Get game version
			gameRegex = new Regex(@"Version=(?<version>.*)", RegexOptions.IgnoreCase);
			foundGame = false;
			while (sr.Peek() > -1)
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
				if (match.Success == true)
				{
					grandPrix.gameVersion = match.Result("${version}");
					foundGame = true;
					break;

				}
			}
			if (!foundGame)
			{
				sr.Close();
				return false;
			}

			// Get time string and translate to our data
			gameRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})", RegexOptions.IgnoreCase);
			// These do-while scans have no end-of-stream check. A file lacking the key line makes
			// ReadLine return null and Match throw.
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			int year = Int32.Parse(match.Result("${1}"));
			int month = Int32.Parse(match.Result("${2}"));
			int day = Int32.Parse(match.Result("${3}"));
			int hour = Int32.Parse(match.Result("${4}"));
			int minute = Int32.Parse(match.Result("${5}"));
			int second = Int32.Parse(match.Result("${6}"));
			// The same start time is given to the qualifying and the placeholder race of this
			// stand-alone event.
			DateTime tempTime = new DateTime(year, month, day, hour, minute, second);
			quali.start = tempTime;
			grandPrix.race.start = tempTime;

			// Get race mode
			gameRegex = new Regex("^RaceMode=(?<mode>[0-9]+)");
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			int raceMode = Int32.Parse(match.Result("${mode}"));
			// Modes below 5 are dropped when offline events are to be ignored. The branches below
			// map mode 5 to Single, modes under 5 to Online and higher modes to Championship.
			if (raceMode < 5 && context.ignoreOfflineGPs)
			{
				sr.Close();
				return false;
			}
			if (raceMode == 5)
			{
				//Qualify1 and Qualify2(ps2 only)
				grandPrix.type = EventType.Single;
			}
			else if (raceMode < 5)
			{
				//Warmup,Trail,FreePractice,Qualify
				grandPrix.type = EventType.Online;
			}
			else
			{
				//Race(GP,KofK,Season)
				grandPrix.type = EventType.Championship;
			}
		
			// Get track name and translate to our data
			gameRegex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			string trackName = match.Result("${track}").ToLower();
			string trackFile = match.Result("${trackFile}");
			gameRegex = new Regex(@"^Track Length=(?<length>.+)");
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			// The log always uses '.' as its decimal point. It is swapped for the current
			// culture's separator so double.Parse works under cultures such as ones using ','.
			double trackLength = double.Parse(match.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
			Track track;
			if (TrackRepository.Contains(trackName) == true)
			{
				track = TrackRepository.GetTrackByShortName(trackName);
				// A negative length on a known track is taken as unset and filled from this log.
				if (track.length < 0)
				{
					track.length = trackLength;
				}
			}
			else
			{
				track = TrackRepository.AddNewTrack(trackName, trackLength);
			}
			if (track.trackFile == null)
			{
				track.trackFile = trackFile;
			}
			grandPrix.track = track;

			// Get log file name
			quali.logFile = fileName;

			// Parse drivers
			gameRegex = new Regex(@"^\[Slot[0-9]{3}\]");
			bool first = true;
			while (sr.Peek() > -1)
			{
				// Lines are skipped until the first [SlotNNN] header. After that the inner loop
				// stops on the next "[Slot" line, so that header is consumed and each later pass
				// starts inside the next block.
				if (first)
				{
					line = sr.ReadLine();
					match = gameRegex.Match(line);
					if (match.Success == false)
						continue;
				}
				first = false;

				string driverBlock = "";
				while (sr.Peek() > -1)
				{
					line = sr.ReadLine();
					if (line.Contains("[Slot"))
						break;
					driverBlock += line + "\n";
				}
				// Doubled newlines are collapsed, so the per-block patterns with Multiline anchors
				// see one key per line.
				driverBlock = Regex.Replace(driverBlock, "\n\n", "\n");

				// Retrieve driver data
				Regex subRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				// If no Driver line exists, Result on a failed match gives an empty name instead
				// of throwing.
				string driverName = match.Result("${driver}");

				subRegex = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string carShortName = match.Result("${car}");
				subRegex = new Regex(@"^VehicleNumber=(?<carno>.+)\s*$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string carNumber = match.Result("${carno}");
				subRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				// Int32.Parse throws when the Laps line is missing or not numeric, which ends the
				// whole import.
				int raceLaps = Int32.Parse(match.Result("${laps}"));

				/* Check if this driver already participated (i.e. two different players using the same car number
				 * If so, rename the second one (name + '_2') otherwise it will override the first one.
				 */ 
				if (grandPrix.type == EventType.Online)
				{
					// In online events a repeated name becomes name + "_2". A third copy gets the
					// same name again, and GetDriverByName then returns the same driver. Outside
					// online events repeats are skipped.
					if (drivers.Contains(driverName))
					{
						driverName = driverName + "_2";
					}
					drivers.Add(driverName);
				}
				else
				{
					if (drivers.Contains(driverName))
					{
						continue;
					}
					drivers.Add(driverName);
				}

				Driver driver = championship.GetDriverByName(driverName);
				if (grandPrix.type == EventType.Online)
				{
					//Human(They're only human/s that can play with you)
					if (nicks.Count > 0)
					{
						// Humanity is set only when nicks exist. Otherwise the driver keeps
						// whatever it had from earlier events.
						if (!nicks.Contains(driver.name))
						{
							driver.humanity = Humanity.Human;
						}
						else
							driver.humanity = Humanity.LocalHuman;
					}
				}
				else if (grandPrix.type == EventType.Single)
				{
					driver.humanity = Humanity.LocalHuman;
				}
				else
				{
					//Remote
					if (nicks.Count > 0)
					{
						if (!nicks.Contains(driver.name))
						{
							driver.humanity = Humanity.Remote;
						}
						else
							driver.humanity = Humanity.LocalHuman;
					}
				}
				
				// Create a new competitor
				Competitor competitor = new Competitor(grandPrix);
				// Set driver to this competitor
				competitor.driver = driver;
				competitor.didFinish = false;
				// A stand-alone qualifying has no race result, so each competitor starts as not
				// started.
				competitor.FinishStatus = FinishStatus.DNS;
				// Add competitor to GP
				grandPrix.competitorItems.Add(competitor);
				
				// Set car for this competitor
				string carName; string carClass;
				CarInfo carInfo = LocalCarRepository.GetCarByShortNameAndNumber(carShortName, carNumber);
				if (carInfo != null)
				{
					carName = carInfo.FullName;
					carClass = carInfo.CarClass;
				}
				else
				{
					carName = carShortName;
					carClass = "Unknown";
				}
				Car car = championship.GetCarByName(carName, carShortName, carClass);
				competitor.car = car;
				competitor.carNumber = carNumber;
				//We parse Laptimes					
				for (int i = 0; i < raceLaps; ++i)
				{
					if (i >= precompiledLapFormatRegexes)
						match = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline).Match(driverBlock);
					else
						match = lapFormatRegex[i].Match(driverBlock);
					if (match.Success == true)
					{
						Lap lap = new Lap(competitor);
						lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
						lap.startTime = double.Parse(match.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						// A start time of -1 in the log is stored as 0.
						if (lap.startTime == -1)
						{
							lap.startTime = 0;
						}
						lap.accurate = true; // mark as accurate
						competitor.qualLapItems.Add(lap);
					}
				}
			}
			sr.Close();
			return true;			
		}
		private void ParseQualFile(string fileName)
		{
			Log ("qual: "+ fileName);
			Qualification quali = grandPrix.qualification;
			List<string> drivers = new List<string>();

			TextReader sr = new StreamReader(fileName, encoding);

			// Get time string and translate to our data
			Match match;
			string line;
			Regex typeRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})", RegexOptions.IgnoreCase);
			do
			{
				line = sr.ReadLine();
				match = typeRegex.Match(line);
			}
			while (match.Success == false);
			int year = Int32.Parse(match.Result("${1}"));
			int month = Int32.Parse(match.Result("${2}"));
			int day = Int32.Parse(match.Result("${3}"));
			int hour = Int32.Parse(match.Result("${4}"));
			int minute = Int32.Parse(match.Result("${5}"));
			int second = Int32.Parse(match.Result("${6}"));
			DateTime tempTime = new DateTime(year, month, day, hour, minute, second);
			quali.start = tempTime;

			typeRegex = new Regex(@"^Scene=.+\\(?<track>.+)\.TRK");
			do
			{
				line = sr.ReadLine();
				match = typeRegex.Match(line);
			}
			while (match.Success == false);
			string trackName = match.Result("${track}").ToLower();
			Track track;
			if (TrackRepository.Contains(trackName) == true)
			{
				track = TrackRepository.GetTrackByShortName(trackName);
			}
			else
			{
				// Track Length is read only for unknown tracks, since it is needed only to add
				// one.
				typeRegex = new Regex(@"^Track Length=(?<length>.+)");
				do
				{
					line = sr.ReadLine();
					match = typeRegex.Match(line);
				}
				while (match.Success == false);
				double trackLength = double.Parse(match.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
				track = TrackRepository.AddNewTrack(trackName, trackLength);
			}
			// The qualifying is used only if it is on the race's track. Track objects are compared
			// by reference, so this relies on TrackRepository returning the same instance per
			// short name.
			if (grandPrix.track != track)
			{
				sr.Close();
				return;
			}

			// Get log file name
			quali.logFile = fileName;

			// Parse drivers
			typeRegex = new Regex(@"^\[Slot[0-9]{3}\]");
			bool first = true;
			while (sr.Peek() > -1)
			{
				if (first)
				{
					line = sr.ReadLine();
					match = typeRegex.Match(line);
					if (match.Success == false)
						continue;
				}
				first = false;

				string driverBlock = "";
				while (sr.Peek() > -1)
				{
					line = sr.ReadLine();
					if (line.Contains("[Slot"))
						break;
					driverBlock += line + "\n";
				}
				driverBlock = Regex.Replace(driverBlock, "\n\n", "\n");

				// Retrieve driver data
				Regex subRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string driverName = match.Result("${driver}");

				subRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				int raceLaps = Int32.Parse(match.Result("${laps}"));

				//If this driver already officially entered and doesn't have it dataloaded
				bool downloadedStart = false;

				if (drivers.Contains(driverName))
				{
					if (grandPrix.type == EventType.Online)
					{
						driverName = driverName + "_2";
						drivers.Add(driverName);
					}
					else
					{
						// A repeat name outside online events means a second entry for the same
						// driver. Their earlier laps are cleared and replaced by this block.
						downloadedStart = true;
					}
				}
				else
				{
					drivers.Add(driverName);
				}
				Driver driver = championship.GetDriverByName(driverName);
				Competitor competitor = null;
				//Check if that driver is already in
				foreach (Competitor testForDriver in grandPrix.competitorItems)
				{

					if (testForDriver.driver == driver)
					{
						// Laps are attached to the matching race competitor for every event type.
						competitor = testForDriver;
						break;
					}
				}
				if (competitor == null)
				{
					continue;
				}
				if (downloadedStart == true)
				{
					competitor.qualLapItems.Clear();
				}
				for (int i = 0; i < raceLaps; ++i)
				{
					if (i >= precompiledLapFormatRegexes)
						match = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline).Match(driverBlock);
					else
						match = lapFormatRegex[i].Match(driverBlock);
					if (match.Success == true)
					{
						Lap lap = new Lap(competitor);
						lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
						lap.startTime = double.Parse(match.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						if (lap.startTime == -1)
						{
							lap.startTime = 0;
						}
						lap.accurate = true; // mark as accurate
						competitor.qualLapItems.Add(lap);
					}
				}
			}
			sr.Close();
		}
		private bool ParseRaceFile(string fileName)
		{
			List<string> drivers = new List<string>();
			Race race = new Race(grandPrix);
			grandPrix.race = race;

			// Open log file and read all text with file encoding
			TextReader sr = new StreamReader(fileName, encoding);
			Regex gameRegex = new Regex(@"Game=(?<game>.*)", RegexOptions.IgnoreCase);

			Match match;
			string line;
			bool foundGame = false;
			while (sr.Peek() > -1)
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
				if (match.Success == true)
				{
					if (String.Compare(match.Result("${game}"), "GT Legends", true) == 0)
					{
						grandPrix.game = "GT Legends";
						foundGame = true;
						break;
					}
				}

			}
			if (!foundGame)
			{
				sr.Close();
				return false;
			}

			Log("\nrace: " + fileName);
			// Get game version
			gameRegex = new Regex(@"Version=(?<version>.*)", RegexOptions.IgnoreCase);
			foundGame = false;
			while (sr.Peek() > -1)
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
				if (match.Success == true)
				{
					// new string is given the same characters that were read.
					grandPrix.gameVersion = new string(match.Result("${version}").ToCharArray());
					foundGame = true;
					break;

				}
			}
			if (!foundGame)
			{
				sr.Close();
				return false;
			}

			// Get time string and translate to our data
			gameRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})", RegexOptions.IgnoreCase);
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			int year = Int32.Parse(match.Result("${1}"));
			int month = Int32.Parse(match.Result("${2}"));
			int day = Int32.Parse(match.Result("${3}"));
			int hour = Int32.Parse(match.Result("${4}"));
			int minute = Int32.Parse(match.Result("${5}"));
			int second = Int32.Parse(match.Result("${6}"));
			DateTime tempTime = new DateTime(year, month, day, hour, minute, second);
			race.start = tempTime;

			// Get race mode
			gameRegex = new Regex("^RaceMode=(?<mode>[0-9]+)");
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			int raceMode = Int32.Parse(match.Result("${mode}"));

			if (raceMode < 5 && context.ignoreOfflineGPs)
			{
				sr.Close();
				return false;
			}
			if (raceMode == 5)
			{
				//Qualify1 and Qualify2(ps2 only)
				grandPrix.type = EventType.Single;
			}
			else if (raceMode < 5)
			{
				//Warmup,Trail,FreePractice,Qualify
				grandPrix.type = EventType.Online;
			}
			else
			{
				//Race(GP,KofK,Season)
				grandPrix.type = EventType.Championship;
			}
				
			// Get track name and translate to our data
			gameRegex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			string trackName = match.Result("${track}").ToLower();
			string trackFile = match.Result("${trackFile}");
			gameRegex = new Regex(@"^Track Length=(?<length>.+)");
			do
			{
				line = sr.ReadLine();
				match = gameRegex.Match(line);
			}
			while (match.Success == false);
			double trackLength = double.Parse(match.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
			Track track;
			if (TrackRepository.Contains(trackName) == true)
			{
				track = TrackRepository.GetTrackByShortName(trackName);
				if (track.length < 0)
				{
					track.length = trackLength;
				}
			}
			else
			{
				track = TrackRepository.AddNewTrack(trackName, trackLength);
			}
			if (track.trackFile == null)
			{
				track.trackFile = trackFile;
			}
			grandPrix.track = track;

			// Get log file name
			race.logFile = fileName;

			// Parse drivers
			gameRegex = new Regex(@"^\[Slot(?<slot>\d{3})\]");
			bool first = true;
			while (sr.Peek() > -1)
			{
				if (first)
				{
					line = sr.ReadLine();
					match = gameRegex.Match(line);
					if (match.Success == false)
						continue;
				}
				first = false;

				string driverBlock = "";
				while (sr.Peek() > -1)
				{
					line = sr.ReadLine();
					if ( line.Contains("[Slot") )
						break;
					driverBlock += line + "\n";
				}
				// Create a new competitor
				Competitor competitor = new Competitor(grandPrix);
				
				driverBlock = Regex.Replace(driverBlock, "\n\n", "\n");

				// Retrieve driver data
				Regex subRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string driverName = match.Result("${driver}");

				subRegex = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string carShortName = match.Result("${car}");
				// Here the car number must be 1 to 9 digits on its own line. A different form
				// leaves carNumber empty.
				subRegex = new Regex(@"^VehicleNumber=(?<carno>[0-9]{1,9})$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string carNumber = match.Result("${carno}");
				subRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				int raceLaps = Int32.Parse(match.Result("${laps}"));
				subRegex = new Regex(@"^RaceTime=(?<time>.+)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string raceTime = match.Result("${time}");

				// Only times in the "m:ss.mmm" form are read. Values of 30 or less from
				// TimeStringToDouble are discarded, so these drivers get no fake qualifying lap.
				subRegex = new Regex(@"^QualTime=(?<qualtime>\d+:\d{2}\.\d{3})\s*$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				if (match.Success)
				{
					string fastestLapTimeString = match.Result("${qualtime}");
					double d = Lap.TimeStringToDouble(fastestLapTimeString);
					if (d > 30)
					{
						competitor.qualFastestLap = new Lap(competitor);
						competitor.qualFastestLap.time = Lap.TimeStringToDouble(fastestLapTimeString);
					}
				}

				subRegex = new Regex(@"^Reason=(?<reason>.+)$", RegexOptions.Multiline);
				match = subRegex.Match(driverBlock);
				string reason = "";
				if (match.Success)
				{
					reason = match.Result("${reason}");
				}
				/* Check if this driver already participated (i.e. two different players using the same car number
				 * If so, rename the second one (name + '_2') otherwise it will override the first one.
				 */ 
				if (grandPrix.type == EventType.Online)
				{
					if (drivers.Contains(driverName))
					{
						driverName = driverName + "_2";
					}
					drivers.Add(driverName);
				}
				else
				{
					if (drivers.Contains(driverName))
					{
						continue;
					}
					drivers.Add(driverName);
				}

				Driver driver = championship.GetDriverByName(driverName);
				if (grandPrix.type == EventType.Online)
				{
					//Human(They're only human/s that can play with you)
					if (nicks.Count > 0)
					{
						if (!nicks.Contains(driver.name))
						{
							driver.humanity = Humanity.Human;
						}
						else
							driver.humanity = Humanity.LocalHuman;
					}
				}
				else if (grandPrix.type == EventType.Single)
				{
					driver.humanity = Humanity.LocalHuman;
				}
				else
				{
					//Remote
					if (nicks.Count > 0)
					{
						if (!nicks.Contains(driver.name))
						{
							driver.humanity = Humanity.Remote;
						}
						else
							driver.humanity = Humanity.LocalHuman;
					}
				}
				// Set driver to this competitor
				competitor.driver = driver;

				// Add competitor to GP
				grandPrix.competitorItems.Add(competitor);

				// Set car for this competitor
				string carName; string carClass;
				CarInfo carInfo = LocalCarRepository.GetCarByShortNameAndNumber(carShortName, carNumber);
				if (carInfo != null)
				{
					carName = carInfo.FullName;
					carClass = carInfo.CarClass;
				}
				else
				{
					carName = carShortName;
					carClass = "Unknown";
				}
				Car car = championship.GetCarByName(carName, carShortName, carClass);
				competitor.car = car;
				competitor.carNumber = carNumber;

				// Set race lap data
				competitor.raceLapsCount = raceLaps;
				for (int i = 0; i < raceLaps; ++i)
				{
					if (i >= precompiledLapFormatRegexes)
						match = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)", RegexOptions.Multiline).Match(driverBlock);
					else
						match = lapFormatRegex[i].Match(driverBlock);
					// Every lap up to the Laps count gets an entry, so raceLapItems.Count always
					// equals raceLapsCount. Missing lines become zero-time laps marked inaccurate.
					Lap lap = new Lap(competitor);
					if (match.Success == true)
					{
						lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
						lap.startTime = double.Parse(match.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
						if (lap.startTime == -1)
						{
							lap.startTime = 0;
						}
						lap.accurate = true; // mark as accurate
					}
					else
					{
						// Missing lap in log: keep the race lap count with an empty, inaccurate lap
						lap.time = 0.0;
						lap.startTime = 0.0;
						lap.accurate = false;
					}
					competitor.raceLapItems.Add(lap);
				}

				// Look for DNF or DQ. Remember that at this point we're already processing the file.
				if (raceTime == "DNF")
				{
					// Did not finish
					competitor.didFinish = false;
					// We have to reuse values from xml file generated by GT Legends.
					switch (reason)
					{
						// Reason code "0" maps to DNS, and codes outside 0 to 9 or a
						// missing Reason map to Unknown.
						case "0": competitor.FinishStatus = FinishStatus.DNS; break; //Retired
						case "1": competitor.FinishStatus = FinishStatus.Collision; break; //Collision
						case "2": competitor.FinishStatus = FinishStatus.DriverLeftCar; break; //Driver left car 
						case "3": competitor.FinishStatus = FinishStatus.Engine; break; //engineDamage
						case "4": competitor.FinishStatus = FinishStatus.Suspension; break; //Suspension broken
						case "5": competitor.FinishStatus = FinishStatus.Spun; break; //Spin
						case "6": competitor.FinishStatus = FinishStatus.CrashDamage; break; //Crash damage
						case "7": competitor.FinishStatus = FinishStatus.OffCourse; break; //Off Course
						case "8": competitor.FinishStatus = FinishStatus.Aquaplaning; break; //Aquaplaning
						case "9": competitor.FinishStatus = FinishStatus.TooManyCuts; break; //Too many cuts
						default: competitor.FinishStatus = FinishStatus.Unknown; break;
					}
				}
				else if (raceTime == "DQ")
				{
					// Did not finish
					competitor.didFinish = false;
					competitor.FinishStatus = FinishStatus.DQ;
				}
				else
				{
					// Did finish
					competitor.raceDuration = Race.RaceTimeStringToDouble(raceTime);
					competitor.didFinish = true;
					competitor.FinishStatus = FinishStatus.Finished;
				}
			}
			sr.Close();
			// A race file with no parsable slots is reported as a failure, and the caller then
			// drops it.
			return (grandPrix.competitorItems.Count > 0);
		}

		#endregion
	}
}
