/*
 * Turns the game's text session logs into GrandPrix entries in a championship; each log has header
 * lines (Game=, Version=, TimeString=, RaceMode=, Scene=, Track Length=) followed by [SlotNNN]
 * sections, one per car. Initialize must run first: it sets the working directory, fills
 * LocalCarRepository from cars.txt and builds the file-name patterns that IsRaceLog and
 * IsQualificationLog use. ConvertToChampionship then sorts the file names and walks them from last
 * to first. Each race log is parsed by ParseRaceFile and paired with a qualification log directly
 * before it, or else given a qualification built from its own QualTime values. Qualification logs
 * not consumed that way become events of their own through ParseSingleQualFile. The parsers share
 * the grandPrix, championship, context and nicks fields, so they only work inside a
 * ConvertToChampionship call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Globalization;

namespace Brarelor
{
    /// <summary>
    /// Plugin converter for one game's logs; the constructor only prepares the encoding and the lap
    /// patterns, and everything path-dependent waits for Initialize.
    /// </summary>
    public class GTLConverter : INativeConverter, ILogConverter
    {
        /// <summary>
        /// Number of lap patterns built once in the constructor; lap indexes from this value upward
        /// get a pattern compiled on the spot for each use.
        /// </summary>
        private const int precompiledLapFormatRegexes = 60;

        /// <summary>
        /// championship, grandPrix and context are set by ConvertToChampionship, and grandPrix is
        /// replaced for every log that is turned into an event, so the parse methods always write
        /// into the current one.
        /// </summary>
        private Championship championship;
        private GrandPrix grandPrix;
        private NativePluginContext context;

        /// <summary>
        /// The platform's default text encoding is used to read the game's logs and game.dic;
        /// cars.txt and LogNames.txt are read with the StreamReader default instead.
        /// </summary>
        private readonly Encoding encoding;
        private string workingDirectory;
        /// <summary>
        /// Trimmed, non-empty player nicks for the current conversion; an empty list means driver
        /// humanity is left as it is for offline and online events.
        /// </summary>
        private List<string> nicks;

        /// <summary>
        /// Indexed by lap number, so lapFormatRegex[3] only matches lines that start with
        /// "Lap=(3,".
        /// </summary>
        private readonly Regex[] lapFormatRegex;
        /// <summary>
        /// Both file-name patterns stay null until Initialize builds them.
        /// </summary>
        private Regex raceFormatRegex;
        private Regex qualFormatRegex;

        public GTLConverter()
        {
            encoding = Encoding.Default;

            lapFormatRegex = new Regex[precompiledLapFormatRegexes];
            for (int i = 0; i < precompiledLapFormatRegexes; ++i)
            {
                // The lap number is placed right after "Lap=(" so index 3 cannot match a
                // "Lap=(13," line. Multiline lets ^ anchor at every line of a slot block. For a
                // line "Lap=(3,125.4,1:42.310)" the groups give start "125.4" and laptime
                // "1:42.310".
                lapFormatRegex[i] = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                    RegexOptions.Multiline | RegexOptions.Compiled);
            }
        }

        void INativeConverter.ConvertToChampionship(NativePluginContext pluginContext)
        {
            // The context is stored in a field because the parse methods later read
            // ignoreOfflineGPs from it.
            context = pluginContext;
            InitializeLog();

            // Rebuilt on every call, so nicks from an earlier conversion do not carry over.
            nicks = new List<string>();
            // Blank entries are skipped, and the nicks that are kept are trimmed.
            foreach (string nick in pluginContext.playerNicks.Split(';'))
            {
                if (nick.Trim() != "")
                    nicks.Add(nick.Trim());
            }

            // fileNames is the context's own list, so the Sort below also reorders the caller's
            // list; the copy for singleQualFiles is taken first and keeps the original order.
            List<string> fileNames = pluginContext.fileNames;
            List<string> singleQualFiles = new List<string>(fileNames);
            championship = pluginContext.championship;
            // Log names carry a timestamp before the session name, so with a common directory
            // prefix a lexical sort puts a qualification log directly before the race log that
            // followed it.
            fileNames.Sort();

            // Walking backwards means each race log is reached before the file just below it,
            // which is the only file checked as its qualification partner.
            for (int i = fileNames.Count - 1; i >= 0; --i)
            {
                // Progress runs from near minProgress to maxProgress as i falls; with 10 files,
                // minProgress 0 and maxProgress 100, i = 9 reports 10 and i = 0 reports 100.
                if (context.ReportProgress != null)
                    context.ReportProgress(context.minProgress + (context.maxProgress - context.minProgress)
                        * (1f - (float)i / context.fileNames.Count));

                // Files that are not race logs are skipped here; qualification logs are reached
                // through the i - 1 check or in the loop over singleQualFiles below.
                if (IsRaceLog(fileNames[i]))
                {
                    // Every race log starts a new event with an empty qualification, which
                    // ParseQualFile or GenerateFakeQualification fills.
                    grandPrix = new GrandPrix(championship);
                    grandPrix.qualification = new Qualification(grandPrix);
                    // The race log is removed from the leftover list whether or not parsing
                    // succeeds, so it is never retried as a qualification log.
                    singleQualFiles.Remove(fileNames[i]);

                    if (ParseRaceFile(fileNames[i]))
                    {
                        // Only the file directly before the race counts as its qualification, and
                        // it is removed from the leftover list before ParseQualFile runs. If that
                        // file is on a different track, ParseQualFile returns without adding laps
                        // and no fake qualification is built. Without a partner, each competitor's
                        // QualTime lap becomes its qualification.
                        if ((i > 0) && IsQualificationLog(fileNames[i - 1]))
                        {
                            singleQualFiles.Remove(fileNames[i - 1]);
                            ParseQualFile(fileNames[i - 1]);
                        }
                        else
                            GenerateFakeQualification();

                        // These two calls run only after race and qualification data are both in
                        // place, and race.winner is read after them.
                        grandPrix.FixGrandPrixData();
                        grandPrix.CalculateAdditionalInformation();

                        // With ignoreAborted set, an event whose race.winner is null is left out
                        // of the championship.
                        if (context.ignoreAborted)
                        {
                            if (grandPrix.race.winner != null)
                                championship.grandPrixItems.Add(grandPrix);
                        }
                        else
                            championship.grandPrixItems.Add(grandPrix);
                    }
                }
            }

            // Every file still in this list, in its original order, is tried as a
            // qualification-only event.
            foreach (string singleQualFile in singleQualFiles)
            {
                grandPrix = new GrandPrix(championship);
                grandPrix.qualification = new Qualification(grandPrix);

                // A false result (no game or Version line, or an offline event while offline ones
                // are ignored) drops the event. Events that pass are added whatever the
                // ignoreAborted setting is.
                if (ParseSingleQualFile(singleQualFile))
                {
                    grandPrix.FixGrandPrixData();
                    grandPrix.CalculateAdditionalInformation();
                    championship.grandPrixItems.Add(grandPrix);
                }
            }
        }

        /// <summary>
        /// Text shown as the plugin's description.
        /// </summary>
        string ILogConverter.GetAboutInfo()
        {
            return "GT Legends (v2.2)";
        }

        /// <summary>
        /// Logging only happens when log.txt already exists in the working directory; this call
        /// resets it to a header for the new run, and any I/O error is ignored.
        /// </summary>
        private void InitializeLog()
        {
            try
            {
                if (File.Exists(workingDirectory + "\\log.txt"))
                {
                    File.WriteAllText(workingDirectory + "\\log.txt", "Plugin_GTL\n----------\n\n");
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends one line when log.txt exists; errors are ignored so logging can never stop a
        /// conversion.
        /// </summary>
        private void Log(string text)
        {
            try
            {
                if (File.Exists(workingDirectory + "\\log.txt"))
                {
                    File.AppendAllText(workingDirectory + "\\log.txt", text + "\n");
                }
            }
            catch { }
        }

        /// <summary>
        /// Must run before any other member: it sets the working directory used by the log and by
        /// cars.txt, loads the car table and builds the race and qualification file-name patterns.
        /// </summary>
        public void Initialize(string dir)
        {
            workingDirectory = dir;

            // reading cars.txt 

            TextReader tr = new StreamReader(workingDirectory + "\\GTLData\\cars.txt");
            // Accepts lines of the form "short;full;class;(numbers)", for example "abc;Some
            // Car;GT;(01,7)", giving short "abc", full "Some Car", class "GT" and numbers "01,7".
            // Lines that do not fit are skipped.
            Regex carRegex = new Regex(@"^\s*(?<short>.+)\s*;\s*(?<full>.+)\s*;\s*(?<class>.+)\s*;\s*\((?<numbers>.+)\).*$");
            // Peek returns -1 at end of stream, so this reads every line.
            while (tr.Peek() > -1)
            {
                string s = tr.ReadLine();
                Match m = carRegex.Match(s);
                if (m.Success)
                {
                    string carShortName = m.Result("${short}");
                    string carFullName = m.Result("${full}");
                    string carClass = m.Result("${class}");

                    // Each listed number becomes its own CarInfo with the same names and class, so
                    // lookups by short name and number work for every number.
                    string[] numbers = m.Result("${numbers}").Split(',');
                    foreach (string number in numbers)
                    {
                        // Leading zeros are stripped, so "01" is stored as "1"; a number made only
                        // of zeros ends up as an empty string.
                        string n = number;
                        while (n.StartsWith("0"))
                            n = n.Substring(1);

                        CarInfo newCar = new CarInfo(carShortName, carFullName, carClass, n);
                        LocalCarRepository.cars.Add(newCar);
                    }
                }
            }
            tr.Close();

            // finding log formats
            // race

            string raceFormatRegexPart = "Race";
            // Null unless the registry lookup below finds the game's install directory.
            string gtlDir = null;

            try
            {
                // OpenSubKey returns null for a missing key, so a missing key ends in a
                // NullReferenceException that the empty catch swallows, leaving gtlDir null.
                gtlDir = (string)Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey
                    ("10tacle Studios").OpenSubKey("GTL").GetValue("InstallDir");
            }
            catch (Exception)
            {
            }

            // When the game's install is found, its game.dic may supply the localized session name
            // that appears in race log file names.
            if ((gtlDir != null) && File.Exists(gtlDir + "\\UIData\\game.dic"))
            {
                string dicFileName = gtlDir + "\\UIData\\game.dic";

                try
                {
                    tr = new StreamReader(dicFileName, encoding);

                    string fileContent = tr.ReadToEnd();
                    tr.Close();

                    // Reads a line such as "Race" = "X" and adds X as another alternative; the
                    // value goes into the pattern without escaping, so regex metacharacters in it
                    // act as pattern syntax.
                    Regex dicRegex = new Regex(@"^""Race""\s*=\s*""(?<race>.+)"".*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                    Match match = dicRegex.Match(fileContent);

                    if (match.Success)
                        raceFormatRegexPart += "|" + match.Result("${race}");
                }
                catch (Exception) { }
            }
            
            // Session names are kept in a per-user LogNames.txt under the application data folder
            // and seeded from the working directory's copy the first time.
            string sessionNamesFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                @"\FenbeTec\Plugins\GTL\LogNames.txt";
            string sessionNamesSourceFileName = workingDirectory + "\\LogNames.txt";
            // The copy only happens when the per-user file is missing and a source copy exists; a
            // failed copy is ignored and the next block writes a default file.
            if (!File.Exists(sessionNamesFileName) & File.Exists(sessionNamesSourceFileName))
            {
                try
                {
                    File.Copy(sessionNamesSourceFileName, sessionNamesFileName);
                }
                catch { }
            }

            // If there is still no per-user file, a default is written whose only race name is
            // Race; its directory must already exist or the create fails and is ignored.
            if (!File.Exists(sessionNamesFileName))
            {
                try
                {
                    StreamWriter sw = new StreamWriter(File.Create(sessionNamesFileName));
                    // Names are enclosed in backticks, which is the form namesRegex below expects.
                    sw.Write("#UTF-8 encoding\r\nQualification = `Qualify1`\r\nQualification = `Qualify2`\r\nWarmup = `Warmup`\r\nRace = `Race`");
                    sw.Close();
                }
                catch (Exception) { }
            }

            try
            {
                tr = new StreamReader(sessionNamesFileName);
                string fileContent = tr.ReadToEnd();
                tr.Close();

                // Every line of the form "Race = `Name`" adds Name as another race alternative;
                // the Qualification and Warmup lines in the file are not read.
                Regex namesRegex = new Regex(@"^\s*Race\s*=\s*`(?<race>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                MatchCollection matches = namesRegex.Matches(fileContent);

                foreach (Match match in matches)
                    raceFormatRegexPart += "|" + match.Result("${race}");
            }
            catch (Exception) { }

            // The alternatives sit between a six-part underscore-separated timestamp (four digits,
            // then five groups of two) and ".txt"; with game.dic giving X and the default
            // LogNames.txt, the group becomes "Race|X|Race". The leading ".*" allows any directory
            // prefix and the pattern ignores case.
            raceFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(" + raceFormatRegexPart + @")\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Only file names ending in "_Qualify1.txt" after the timestamp count as qualification
            // logs.
            qualFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Qualify1)\.txt", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        /// <summary>
        /// A file is supported when either pattern from Initialize matches its name; both patterns
        /// are null before Initialize runs.
        /// </summary>
        bool ILogConverter.IsSupportedLogFile(string fileName)
        {
            if (IsRaceLog(fileName))
                return true;
            if (IsQualificationLog(fileName))
                return true;
            return false;
        }

        private bool IsRaceLog(string fileName)
        {
            Match match = raceFormatRegex.Match(fileName);
            return match.Success;
        }

        private bool IsQualificationLog(string fileName)
        {
            Match match = qualFormatRegex.Match(fileName);
            return match.Success;
        }

        /// <summary>
        /// Used when a race has no paired qualification log: each competitor's QualTime lap, set by
        /// ParseRaceFile only for times above 30, becomes its single qualification lap, and
        /// competitors without one get none.
        /// </summary>
        private void GenerateFakeQualification()
        {
            foreach (Competitor competitor in grandPrix.competitorItems)
            {
                if (competitor.qualFastestLap != null)
                    competitor.qualLapItems.Add(competitor.qualFastestLap);
            }
        }

        /// <summary>
        /// Builds a whole event from a qualification log alone. The race is created empty and given
        /// the same start time as the qualification; every competitor is marked as never on the
        /// grid, and their laps go to qualLapItems. It returns false when the game or Version line
        /// is missing or when offline events are ignored.
        /// </summary>
        private bool ParseSingleQualFile(string fileName)
        {
            Log("qual: " + fileName);

            Qualification qualification = grandPrix.qualification;
            Race race = new Race(grandPrix);
            grandPrix.race = race;

            List<string> drivers = new List<string>();

            StreamReader tr = new StreamReader(fileName, encoding);

            // "Game=" may appear anywhere in a line, and the name after it is compared ignoring
            // case; the scan stops at the first matching line.
            Regex datarRegex = new Regex(@"Game=(?<game>.*)", RegexOptions.IgnoreCase);
            Match match;
            string line;

            bool gameFound = false;
            while (tr.Peek() > -1)
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
                if (match.Success && string.Compare(match.Result("${game}"), "GT Legends", true) == 0)
                {
                    grandPrix.game = "GT Legends";
                    gameFound = true;
                    break;
                }
            }

            if (!gameFound)
            {
                tr.Close();
                return false;
            }

            Log("\nrace: " + fileName);

            // Version= must follow the game line; if it is missing the log is rejected.
            datarRegex = new Regex(@"Version=(?<version>.*)", RegexOptions.IgnoreCase);

            gameFound = false;
            while (tr.Peek() > -1)
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
                if (match.Success)
                {
                    grandPrix.gameVersion = match.Result("${version}");
                    gameFound = true;
                    break;
                }
            }

            if (!gameFound)
            {
                tr.Close();
                return false;
            }

            // The six groups are year, month, day, hour, minute and second. This loop and the
            // header loops below stop only on a match, and ReadLine returns null at end of file,
            // which makes Regex.Match throw, so these header lines must be present.
            datarRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})",
             RegexOptions.IgnoreCase);

            do
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
            }
            while (!match.Success);

            int year = int.Parse(match.Result("${1}"));
            int month = int.Parse(match.Result("${2}"));
            int day = int.Parse(match.Result("${3}"));
            int hour = int.Parse(match.Result("${4}"));
            int min = int.Parse(match.Result("${5}"));
            int sec = int.Parse(match.Result("${6}"));

            // DateTime throws when a field is out of range, such as month 13.
            DateTime raceDT = new DateTime(year, month, day, hour, min, sec);
            qualification.start = raceDT;
            grandPrix.race.start = raceDT;

            datarRegex = new Regex(@"^RaceMode=(?<mode>[0-9]+)");
            do
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
            }
            while (!match.Success);

            // RaceMode below 5 is an offline event, exactly 5 a practice and above 5 an online
            // one; offline logs are dropped here when the context asks for it.
            int eventMode = int.Parse(match.Result("${mode}"));
            if ((eventMode < 5) & context.ignoreOfflineGPs)
            {
                tr.Close();
                return false;
            }

            if (eventMode == 5)
                grandPrix.type = EventType.PRACTICE;
            else if (eventMode < 5)
                grandPrix.type = EventType.OFFLINE;
            else
                grandPrix.type = EventType.ONLINE;

            // For "Scene=A\B\Foo_Long.TRK" the greedy part up to the last backslash makes
            // trackFile "A\B\Foo_Long" and track "Foo_Long", which is then lowercased to
            // "foo_long".
            datarRegex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
            do
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
            }
            while (!match.Success);

            string trackName = match.Result("${track}").ToLower();
            string trackFile = match.Result("${trackFile}");

            datarRegex = new Regex(@"^Track Length=(?<length>.+)");
            do
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
            }
            while (!match.Success);

            // The log writes lengths with a dot, so the dot is swapped for the current culture's
            // decimal separator before parsing; under a comma culture "3.571" becomes "3,571".
            double trackLength = double.Parse(match.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            Track track;
            // Tracks are shared through TrackRepository; a negative stored length is replaced with
            // this log's value, and trackFile is only set the first time.
            if (TrackRepository.Contains(trackName))
            {
                track = TrackRepository.GetTrackByShortName(trackName);
                if (track.length < 0)
                    track.length = trackLength;
            }
            else
                track = TrackRepository.AddNewTrack(trackName, trackLength);

            if (track.trackFile == null)
                track.trackFile = trackFile;
            grandPrix.track = track;

            qualification.logFile = fileName;

            // Marks the start of each per-car section in the log.
            datarRegex = new Regex(@"^\[Slot[0-9]{3}\]");

            // The first pass skips lines until the first slot header; after that each pass starts
            // right after a "[Slot" line the inner loop has already consumed.
            bool firstRun = true;

            while (tr.Peek() > -1)
            {
                if (firstRun)
                {
                    line = tr.ReadLine();
                    match = datarRegex.Match(line);
                    if (!match.Success)
                        continue;
                }

                firstRun = false;

                string slotString = "";

                // Collects the slot's lines up to the next line containing "[Slot" or end of file;
                // the header line itself is never part of slotString.
                while (tr.Peek() > -1)
                {
                    line = tr.ReadLine();
                    if (line.Contains("[Slot"))
                        break;

                    slotString += line + "\n";
                }

                // Each pair of consecutive newlines becomes one, which thins out blank lines
                // before the Multiline patterns run.
                slotString = Regex.Replace(slotString, "\n\n", "\n");

                Regex driverNameRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string driverName = match.Result("${driver}");

                driverNameRegex = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string carName = match.Result("${car}");

                driverNameRegex = new Regex(@"^VehicleNumber=(?<carno>.+)\s*$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string carNumber = match.Result("${carno}");

                driverNameRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);

                // The slot's Laps value sets how many lap indexes are searched below; a
                // non-numeric value makes int.Parse throw.
                int raceLapsCount = int.Parse(match.Result("${laps}"));

                bool isDuplicate = false;

                // Offline, a repeated driver name is renamed with "_2" so both cars are kept. In
                // practice and online events a repeated name skips the slot, so only its first
                // slot is used.
                if (grandPrix.type == EventType.OFFLINE)
                {
                    if (drivers.Contains(driverName))
                        driverName += "_2";

                    drivers.Add(driverName);
                }
                else
                {
                    if (drivers.Contains(driverName))
                        continue;
                    else
                        drivers.Add(driverName);
                }

                // Humanity rules: with nicks given, offline drivers become PLAYER or AI and online
                // drivers PLAYER or HUMAN; in practice every driver is PLAYER. With no nicks,
                // offline and online drivers keep their current humanity.
                Driver driver = championship.GetDriverByName(driverName);
                if (grandPrix.type == EventType.OFFLINE)
                {
                    if (nicks.Count > 0)
                    {
                        if (nicks.Contains(driver.name))
                            driver.humanity = Humanity.PLAYER;
                        else
                            driver.humanity = Humanity.AI;
                    }
                }
                else if (grandPrix.type == EventType.PRACTICE)
                {
                    driver.humanity = Humanity.PLAYER;
                }
                else
                {
                    if (nicks.Count > 0)
                    {
                        if (nicks.Contains(driver.name))
                            driver.humanity = Humanity.PLAYER;
                        else
                            driver.humanity = Humanity.HUMAN;
                    }
                }

                // A qualification-only event has no race results, so every competitor is recorded
                // as not finishing and never on the grid.
                Competitor competitor = new Competitor(grandPrix);
                competitor.driver = driver;
                competitor.didFinish = false;
                competitor.FinishStatus = FinishStatus.NEVER_ON_GRID;
                grandPrix.competitorItems.Add(competitor);

                string fullCarName;
                string carClass;

                // Unknown cars keep the short name as their full name and get the class "Unknown".
                CarInfo car = LocalCarRepository.GetCarByShortNameAndNumber(carName, carNumber);
                if (car != null)
                {
                    fullCarName = car.FullName;
                    carClass = car.CarClass;
                }
                else
                {
                    fullCarName = carName;
                    carClass = "Unknown";
                }

                Car c = championship.GetCarByName(fullCarName, carName, carClass);

                competitor.car = c;
                competitor.carNumber = carNumber;
                
                if (isDuplicate)
                    competitor.qualLapItems.Clear();

                // Lap indexes run from 0 to Laps - 1; indexes with no Lap line are skipped, so
                // qualLapItems can hold fewer entries than Laps.
                for (int lapNo = 0; lapNo < raceLapsCount; ++lapNo)
                {
                    if (lapNo >= precompiledLapFormatRegexes)
                        match = new Regex(@"^Lap=\(" + lapNo + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                            RegexOptions.Multiline).Match(slotString);
                    else
                        match = lapFormatRegex[lapNo].Match(slotString);

                    if (match.Success)
                    {
                        Lap lap = new Lap(competitor);
                        lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
                        lap.startTime = double.Parse(match.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        // A start value of -1 in the log is stored as 0.
                        if (lap.startTime == -1)
                            lap.startTime = 0;
                        lap.accurate = true;

                        competitor.qualLapItems.Add(lap);
                    }
                }
            }

            tr.Close();
            return true;
        }

        /// <summary>
        /// This adds qualifying laps from a paired log to the race's competitors. It stops without
        /// changes when the track differs from the race's track. Laps are attached to the race
        /// competitor whose driver matches the slot's driver.
        /// </summary>
        private void ParseQualFile(string fileName)
        {
            // Unlike the race parser, this one does not check the game or Version lines and starts
            // at TimeString; the header lines it looks for must be present or the read loop throws
            // at end of file.
            Log("qual: " + fileName);

            Qualification qualification = grandPrix.qualification;

            List<string> drivers = new List<string>();

            StreamReader tr = new StreamReader(fileName, encoding);

            Match match;
            string line;

            Regex datarRegex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})",
             RegexOptions.IgnoreCase);

            do
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
            }
            while (!match.Success);

            int year = int.Parse(match.Result("${1}"));
            int month = int.Parse(match.Result("${2}"));
            int day = int.Parse(match.Result("${3}"));
            int hour = int.Parse(match.Result("${4}"));
            int min = int.Parse(match.Result("${5}"));
            int sec = int.Parse(match.Result("${6}"));

            DateTime qualDT = new DateTime(year, month, day, hour, min, sec);
            // Only the qualification start is set; the race keeps the start from its own log.
            qualification.start = qualDT;

            // Same Scene pattern as the race parser but without the file path group, since the
            // track file was already set from the race log.
            datarRegex = new Regex(@"^Scene=.+\\(?<track>.+)\.TRK");
            do
            {
                line = tr.ReadLine();
                match = datarRegex.Match(line);
            }
            while (!match.Success);

            string trackName = match.Result("${track}").ToLower();

            Track track;
            // Track Length is read only when the track is new to the repository.
            if (TrackRepository.Contains(trackName))
                track = TrackRepository.GetTrackByShortName(trackName);
            else
            {
                datarRegex = new Regex(@"^Track Length=(?<length>.+)");
                do
                {
                    line = tr.ReadLine();
                    match = datarRegex.Match(line);
                }
                while (!match.Success);

                double trackLength = double.Parse(match.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                track = TrackRepository.AddNewTrack(trackName, trackLength);
            }

            // The comparison is by reference, so the qualification counts only if the repository
            // gave back the same Track object the race log set.
            if (grandPrix.track != track)
            {
                tr.Close();
                return;
            }

            qualification.logFile = fileName;

            datarRegex = new Regex(@"^\[Slot[0-9]{3}\]");

            bool firstRun = true;

            while (tr.Peek() > -1)
            {
                if (firstRun)
                {
                    line = tr.ReadLine();
                    match = datarRegex.Match(line);
                    if (!match.Success)
                        continue;
                }

                firstRun = false;

                string slotString = "";

                while (tr.Peek() > -1)
                {
                    line = tr.ReadLine();
                    if (line.Contains("[Slot"))
                        break;

                    slotString += line + "\n";
                }

                slotString = Regex.Replace(slotString, "\n\n", "\n");

                Regex driverNameRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string driverName = match.Result("${driver}");

                driverNameRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);

                int raceLapsCount = int.Parse(match.Result("${laps}"));

                // Offline, a repeated name is renamed with "_2" as in the race parser, so it lines
                // up with that driver's race entry. Online, a repeated name marks the slot as a
                // duplicate, which clears the laps gathered so far, so the last slot for that
                // driver wins.
                bool isDuplicate = false;

                if (drivers.Contains(driverName))
                {
                    if (grandPrix.type == EventType.OFFLINE)
                    {
                        driverName += "_2";
                        drivers.Add(driverName);
                    }
                    else
                        isDuplicate = true;
                }
                else
                    drivers.Add(driverName);

                Driver driver = championship.GetDriverByName(driverName);
                
                Competitor competitor = null;

                // Laps are attached by Driver reference; a slot whose driver has no competitor in
                // the race adds nothing.
                foreach(Competitor comp in grandPrix.competitorItems)
                    if (comp.driver == driver)
                    {
                        competitor = comp;
                        break;
                    }

                if (competitor != null)
                {
                    if (isDuplicate)
                        competitor.qualLapItems.Clear();

                    // Only laps actually present in the slot are added, in index order, after any
                    // cleared duplicate laps.
                    for (int lapNo = 0; lapNo < raceLapsCount; ++lapNo)
                    {
                        if (lapNo >= precompiledLapFormatRegexes)
                            match = new Regex(@"^Lap=\(" + lapNo + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                                RegexOptions.Multiline).Match(slotString);
                        else
                            match = lapFormatRegex[lapNo].Match(slotString);

                        if (match.Success)
                        {
                            Lap lap = new Lap(competitor);
                            lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
                            lap.startTime = double.Parse(match.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                            if (lap.startTime == -1)
                                lap.startTime = 0;
                            lap.accurate = true;

                            competitor.qualLapItems.Add(lap);
                        }
                    }
                }
            }

            tr.Close();
        }

        /// <summary>
        /// Parses one race log into the current grandPrix: header data, then one competitor per
        /// slot with race laps, optional qualification time and finish status. It returns false
        /// when the game or Version line is missing, when offline events are ignored, or when no
        /// competitor was added.
        /// </summary>
        private bool ParseRaceFile(string fileName)
        {
            List<string> drivers = new List<string>();

            // The race is attached before parsing, so on a false return the caller simply drops
            // the whole grandPrix.
            Race race = new Race(grandPrix);
            grandPrix.race = race;

            TextReader tr = new StreamReader(fileName, encoding);

            Regex regex = new Regex(@"Game=(?<game>.*)", RegexOptions.IgnoreCase);
            Match match;
            string line;
            
            bool gameFound = false;
            while (tr.Peek() > -1)
            {
                line = tr.ReadLine();
                match = regex.Match(line);
                if (match.Success && string.Compare(match.Result("${game}"), "GT Legends", true) == 0)
                {
                    grandPrix.game = "GT Legends";
                    gameFound = true;
                    break;
                }
            }

            if (!gameFound)
            {
                tr.Close();
                return false;
            }
            
            Log("\nrace: " + fileName);

            regex = new Regex(@"Version=(?<version>.*)", RegexOptions.IgnoreCase);

            gameFound = false;
            while (tr.Peek() > -1)
            {
                line = tr.ReadLine();
                match = regex.Match(line);
                if (match.Success)
                {
                    grandPrix.gameVersion = match.Result("${version}");
                    gameFound = true;
                    break;
                }
            }

            // A log without a Version line after the game line is rejected.
            if (!gameFound)
                return false;

            regex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})",
             RegexOptions.IgnoreCase);

            do
            {
                line = tr.ReadLine();
                match = regex.Match(line);
            }
            while (!match.Success);
            
            int year = int.Parse(match.Result("${1}"));
            int month = int.Parse(match.Result("${2}"));
            int day = int.Parse(match.Result("${3}"));
            int hour = int.Parse(match.Result("${4}"));
            int min = int.Parse(match.Result("${5}"));
            int sec = int.Parse(match.Result("${6}"));

            DateTime raceDT = new DateTime(year, month, day, hour, min, sec);
            // Only the race start is set here; the qualification start comes from its own log, if
            // one is paired.
            race.start = raceDT;
            
            regex = new Regex(@"^RaceMode=(?<mode>[0-9]+)");
            do
            {
                line = tr.ReadLine();
                match = regex.Match(line);
            }
            while (!match.Success);
                
            int eventMode = int.Parse(match.Result("${mode}"));
            // RaceMode below 5 is offline, 5 is practice and above 5 online; offline logs stop
            // here when ignoreOfflineGPs is set.
            if ((eventMode < 5) & context.ignoreOfflineGPs)
            {
                tr.Close();
                return false;
            }

            if (eventMode == 5)
                grandPrix.type = EventType.PRACTICE;
            else if (eventMode < 5)
                grandPrix.type = EventType.OFFLINE;
            else
                grandPrix.type = EventType.ONLINE;

            regex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
            do
            {
                line = tr.ReadLine();
                match = regex.Match(line);
            }
            while (!match.Success);

            // For "Scene=A\B\Foo_Long.TRK" this gives track "foo_long" and trackFile
            // "A\B\Foo_Long".
            string trackName = match.Result("${track}").ToLower();
            string trackFile = match.Result("${trackFile}");

            regex = new Regex(@"^Track Length=(?<length>.+)");
            do
            {
                line = tr.ReadLine();
                match = regex.Match(line);
            }
            while (!match.Success);

            // The dot in the logged length is swapped for the current culture's decimal separator
            // so parsing works under comma cultures.
            double trackLength = double.Parse(match.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            Track track;
            // A negative stored length is replaced with this log's value, and trackFile is filled
            // only while it is still null.
            if (TrackRepository.Contains(trackName))
            {
                track = TrackRepository.GetTrackByShortName(trackName);
                if (track.length < 0)
                    track.length = trackLength;
            }
            else
                track = TrackRepository.AddNewTrack(trackName, trackLength);

            if (track.trackFile == null)
                track.trackFile = trackFile;
            grandPrix.track = track;

            race.logFile = fileName;

            regex = new Regex(@"^\[Slot(?<slot>\d{3})\]");

            bool firstRun = true;

            // The first pass skips lines up to the first slot header; later passes start right
            // after the "[Slot" line the inner loop stopped on.
            while (tr.Peek() > -1)
            {
                if (firstRun)
                {
                    line = tr.ReadLine();
                    match = regex.Match(line);
                    if (!match.Success)
                        continue;
                }

                firstRun = false;

                string slotString = "";

                while (tr.Peek() > -1)
                {
                    line = tr.ReadLine();
                    if (line.Contains("[Slot"))
                        break;

                    slotString += line + "\n";
                }

                // The competitor is created before the duplicate check, so a skipped online
                // duplicate leaves it unused and it is never added.
                Competitor competitor = new Competitor(grandPrix);

                slotString = Regex.Replace(slotString, "\n\n", "\n");
                
                Regex driverNameRegex = new Regex(@"^Driver=(?<driver>.*)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string driverName = match.Result("${driver}");

                driverNameRegex = new Regex(@"^Vehicle=(?<car>.+)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string carName = match.Result("${car}");

                // Only a number of one to nine digits alone on its line counts as the car number.
                driverNameRegex = new Regex(@"^VehicleNumber=(?<carno>[0-9]{1,9})$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string carNumber = match.Result("${carno}");

                driverNameRegex = new Regex(@"^Laps=(?<laps>.+)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                int raceLapsCount = int.Parse(match.Result("${laps}"));

                // RaceTime is either "DNF", "DQ" or a time string, and it chooses the finish
                // status below.
                driverNameRegex = new Regex(@"^RaceTime=(?<time>.+)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string raceTime = match.Result("${time}");

                // QualTime must look like "1:42.310"; only a parsed value above 30 becomes
                // qualFastestLap, which GenerateFakeQualification later uses.
                driverNameRegex = new Regex(@"^QualTime=(?<qualtime>\d+:\d{2}\.\d{3})\s*$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                if (match.Success)
                {
                    string qualTime = match.Result("${qualtime}");
                    double time = Lap.TimeStringToDouble(qualTime);

                    if (time > 30)
                    {
                        competitor.qualFastestLap = new Lap(competitor);
                        competitor.qualFastestLap.time = Lap.TimeStringToDouble(qualTime);
                    }
                }

                driverNameRegex = new Regex(@"^Reason=(?<reason>.+)$", RegexOptions.Multiline);
                match = driverNameRegex.Match(slotString);
                string finishReasonString = "";
                if (match.Success)
                {
                    finishReasonString = match.Result("${reason}");
                }

                // Offline, a repeated name gets "_2" so both cars are kept; in practice and online
                // events the later slot is skipped.
                if (grandPrix.type == EventType.OFFLINE)
                {
                    if (drivers.Contains(driverName))
                        driverName += "_2";

                    drivers.Add(driverName);
                }
                else
                {
                    if (drivers.Contains(driverName))
                        continue;
                    else
                        drivers.Add(driverName);
                }

                Driver driver = championship.GetDriverByName(driverName);
                // With nicks given, offline drivers become PLAYER or AI and online drivers PLAYER
                // or HUMAN; practice drivers are always PLAYER. With no nicks, offline and online
                // drivers keep their current humanity.
                if (grandPrix.type == EventType.OFFLINE)
                {
                    if (nicks.Count > 0)
                    {
                        if (nicks.Contains(driver.name))
                            driver.humanity = Humanity.PLAYER;
                        else
                            driver.humanity = Humanity.AI;
                    }
                }
                else if (grandPrix.type == EventType.PRACTICE)
                {
                    driver.humanity = Humanity.PLAYER;
                }
                else
                {
                    if (nicks.Count > 0)
                    {
                        if (nicks.Contains(driver.name))
                            driver.humanity = Humanity.PLAYER;
                        else
                            driver.humanity = Humanity.HUMAN;
                    }
                }

                competitor.driver = driver;
                grandPrix.competitorItems.Add(competitor);

                string fullCarName;
                string carClass;

                // The short name and the logged number choose the CarInfo; with no match the short
                // name serves as the full name and the class is "Unknown".
                CarInfo car = LocalCarRepository.GetCarByShortNameAndNumber(carName, carNumber);
                if (car != null)
                {
                    fullCarName = car.FullName;
                    carClass = car.CarClass;
                }
                else
                {
                    fullCarName = carName;
                    carClass = "Unknown";
                }

                Car c = championship.GetCarByName(fullCarName, carName, carClass);
                
                competitor.car = c;
                competitor.carNumber = carNumber;
                competitor.raceLapsCount = raceLapsCount;
                
                // Every index from 0 to Laps - 1 gets a Lap, so raceLapItems.Count equals
                // raceLapsCount and position n is lap n. An index with no Lap line becomes a
                // placeholder with time 0 and accurate false.
                for (int lapNo = 0; lapNo < raceLapsCount; ++lapNo)
                {
                    Regex lapRegex;

                    if (lapNo >= precompiledLapFormatRegexes)
                        lapRegex = new Regex(@"^Lap=\(" + lapNo + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                            RegexOptions.Multiline);
                    else
                        lapRegex = lapFormatRegex[lapNo];

                    match = lapRegex.Match(slotString);

                    Lap lap = new Lap(competitor);

                    if (match.Success)
                    {
                        lap.time = Lap.TimeStringToDouble(match.Result("${laptime}"));
                        lap.startTime = double.Parse(match.Result("${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        // A logged start of -1 is stored as 0.
                        if (lap.startTime == -1)
                            lap.startTime = 0;
                        lap.accurate = true;
                    }
                    else
                    {
                        lap.time = 0;
                        lap.startTime = 0;
                        lap.accurate = false;
                    }

                    competitor.raceLapItems.Add(lap);
                }

                // Reason codes "0" to "9" map to specific statuses; a missing Reason line leaves
                // the empty string, which, like any other value, gives UNKNOWN.
                if (raceTime == "DNF")
                {
                    competitor.didFinish = false;
                    switch (finishReasonString)
                    {
                        case "0":
                            competitor.FinishStatus = FinishStatus.NEVER_ON_GRID;
                            break;
                        case "1":
                            competitor.FinishStatus = FinishStatus.GIVE_UP;
                            break;
                        case "2":
                            competitor.FinishStatus = FinishStatus.DAMAGED;
                            break;
                        case "3":
                            competitor.FinishStatus = FinishStatus.TIME_LIMIT;
                            break;
                        case "4":
                            competitor.FinishStatus = FinishStatus.ENGINE_PROBLEM;
                            break;
                        case "5":
                            competitor.FinishStatus = FinishStatus.TRANSMISSION_PROBLEM;
                            break;
                        case "6":
                            competitor.FinishStatus = FinishStatus.ACCIDENT;
                            break;
                        case "7":
                            competitor.FinishStatus = FinishStatus.RETIRED;
                            break;
                        case "8":
                            competitor.FinishStatus = FinishStatus.NOT_CLASSIFIED;
                            break;
                        case "9":
                            competitor.FinishStatus = FinishStatus.DISCONNECTED;
                            break;
                        default:
                            competitor.FinishStatus = FinishStatus.UNKNOWN;
                            break;
                    }
                }
                else if (raceTime == "DQ")
                {
                    competitor.didFinish = false;
                    competitor.FinishStatus = FinishStatus.DISQUALIFIED;
                }
                else
                {
                    // Any RaceTime other than DNF or DQ is treated as a finish time and parsed
                    // into raceDuration.
                    competitor.raceDuration = Race.RaceTimeStringToDouble(raceTime);
                    competitor.didFinish = true;
                    competitor.FinishStatus = FinishStatus.RUNNING;
                }
            }

            tr.Close();

            // A log whose slots gave no competitor at all is treated as a failed parse.
            return grandPrix.competitorItems.Count > 0;
        }
    }
}
