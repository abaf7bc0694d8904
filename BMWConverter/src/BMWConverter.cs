/*
 * Turns a set of racing-game log files into grand prix entries of a championship. Initialize must
 * run first: it loads the car name and class tables from cars.txt and builds the file-name regexes
 * that decide which files are race logs and which are qualification logs, with extra race suffixes
 * taken from a game dictionary and from LogNames.txt. ConvertToChampionship then walks the sorted
 * file list from newest to oldest. It parses each race log into a fresh GrandPrix held in a field,
 * attaches the one or two qualification logs sorted just before it, and adds the result to the
 * championship. Files left unused afterwards are parsed as standalone qualification logs. Each
 * parse method reads its log forward once, so the header keys it searches for must appear in the
 * order the code looks for them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Brarelor.WELVALIX
{
    /// <summary>
    /// The parse methods share their working state through fields rather than parameters: context,
    /// championship, nicks and above all grandPrix. So grandPrix must be assigned before any parse
    /// method runs, and each parse method writes into whatever instance it holds at that moment.
    /// </summary>
    public class BMWConverter : INativeConverter, ILogConverter
    {
        #region constants
        /// <summary>
        /// Number of lap regexes built up front. Lap indices from this value upward get a regex
        /// built each time one is needed.
        /// </summary>
        private const int precompiledLapFormatRegexes = 700;
        #endregion
        #region constructors
        public BMWConverter()
        {
            // Both tables compare keys ignoring case, so a Vehicle= value that differs from the
            // short name in cars.txt only by case still finds its entry.
            carNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            carClasses = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Every game log and the game dictionary are read with this encoding, while cars.txt
            // and LogNames.txt are read with the StreamReader default.
            this.encoding = Encoding.Default;

            // Building these once here lets the per-lap loops in all three parsers reuse them
            // instead of compiling a pattern for every lap of every slot.
            lapFormatRegex = new Regex[precompiledLapFormatRegexes];
            for (int i = 0; i < precompiledLapFormatRegexes; ++i)
            {
                // Entry i matches only a line starting with Lap=(i followed by a comma, so lap 3
                // cannot pick up the line for lap 30. For Lap=(3,12.5,x) the start group is 12.5
                // and laptime is x. Both groups are greedy, so for Lap=(3,a,b,c) start is a,b and
                // laptime is c.
                lapFormatRegex[i] = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                    RegexOptions.Multiline | RegexOptions.Compiled);
            }
            // Matches a section header with exactly three digits, such as [Slot007]. Only
            // ParseRaceFile uses it; the qualification parsers build an equivalent regex locally.
            slotRegex = new Regex(@"^\[Slot(?<slot>\d{3})\]",
                RegexOptions.Compiled);
            driverRegex = new Regex(@"^Driver=(?<driver>.*)$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            vehicleRegex = new Regex(@"^Vehicle=(?<car>.+)$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            // Allows one to nine digits. A longer or non-numeric value fails the match, and the
            // caller then keeps an empty car number.
            vehicleNumberRegex = new Regex(@"^VehicleNumber=(?<carno>[0-9]{1,9})$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            penaltyRegex = new Regex(@"^Penalty=(?<penalty>[0-9]+)$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            teamRegex = new Regex(@"^Team=(?<team>.+)$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            lapsRegex = new Regex(@"^Laps=(?<laps>.+)$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            raceTimeRegex = new Regex(@"^RaceTime=(?<time>.+)$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            // Only a time shaped like 1:23.456 (minutes, two-digit seconds, three-digit fraction),
            // with optional trailing whitespace, matches. Any other QualTime value is ignored and
            // leaves qualFastestLap unset.
            qualTimeRegex = new Regex(@"^QualTime=(?<qualtime>\d+:\d{2}\.\d{3})\s*$",
                RegexOptions.Multiline | RegexOptions.Compiled);
            reasonRegex = new Regex(@"^Reason=(?<reason>.+)$",
                RegexOptions.Multiline | RegexOptions.Compiled);
        }
        #endregion
        #region methods
        /// <summary>
        /// Entry point for a conversion. It first stores the context and championship in fields,
        /// because every parse method below reads them. It then creates each GrandPrix just before
        /// the parse calls that fill it.
        /// </summary>
        void INativeConverter.ConvertToChampionship(NativePluginContext pluginContext)
        {
            context = pluginContext;

            InitializeLog();

            nicks = new List<string>();

            // Player nicks arrive as one semicolon-separated string. Entries are trimmed and
            // blanks dropped, so "a; ;b" yields [a, b]. An empty list later means humanity is left
            // unchanged for offline and unknown events.
            foreach (string nickName in context.playerNicks.Split(';'))
            {
                if (nickName.Trim() != "")
                {
                    nicks.Add(nickName.Trim());
                }
            }

            // filez is the context's own list, so the Sort below also reorders it for the caller.
            List<string> filez = context.fileNames;
            // Copied before sorting, so it keeps the original order. Every file still in it after
            // the race loop is treated as a standalone qualification log.
            List<string> filezafter = new List<string>(filez);
            championship = context.championship;
            // File names carry a fixed-width digit stamp. For names that share the same folder and
            // prefix, sorting therefore puts them in time order, and each qualification log lands
            // just before its race.
            filez.Sort();

            // Walks from newest to oldest, so for a race at index i the entries at i-1 and i-2 are
            // the logs written just before it.
            for (int i = filez.Count - 1; i >= 0; --i)
            {
                if (context.ReportProgress != null)
                {
                    // Progress rises as i falls. With 4 files, min 0 and max 100, i = 3 reports 25
                    // and i = 0 reports 100.
                    pluginContext.ReportProgress(
                        context.minProgress +
                        (context.maxProgress - context.minProgress) *
                        (1.0f - (float)i / (float)context.fileNames.Count));
                }
                if (!IsRaceLog(filez[i])) { continue; }

                // A new GrandPrix and Qualification are created before every race log, so nothing
                // from the previous race carries into this one. The parse methods fill this
                // instance through the grandPrix field.
                grandPrix = new GrandPrix(championship);
                grandPrix.qualification = new Qualification(grandPrix);
                // Removed even when parsing fails, so a rejected race log is never read again by
                // the standalone qualification pass.
                filezafter.Remove(filez[i]); //removing logs that are used in championship
                if (ParseRaceFile(filez[i])) // if grandprix correct(not off or any other cause)
                {
                    // When the race is the first file in sorted order there is nothing before it,
                    // so the GP gets neither parsed nor generated qualification laps.
                    if (i > 0)
                    {
                        // Only the file directly before the race is checked first. A second
                        // qualification log two places back is considered only when the nearer one
                        // is a qualification log too.
                        if (IsQualificationLog(filez[i - 1]))
                        {
                            //removing logs for qualifications so next race GP will
                            // get next qualification log
                            if (i > 1 && IsQualificationLog(filez[i - 2]))
                            {
                                // Example: sorted names ending _Qualify1, _Qualify2, _Race. At the
                                // race, i = 2, so i-1 is Qualify2 and i-2 is Qualify1, and both
                                // are parsed. twoQualifications is set between the two calls, so
                                // the second call writes start2 and logFile2 instead of
                                // overwriting start and logFile.
                                if (IsQualification2Log(filez[i - 1]) &&
                                    IsQualification1Log(filez[i - 2]))
                                {
                                    filezafter.Remove(filez[i - 2]);
                                    filezafter.Remove(filez[i - 1]);
                                    ParseQualFile(filez[i - 2]);
                                    grandPrix.qualification.twoQualifications = true;
                                    ParseQualFile(filez[i - 1]);
                                }
                                else
                                {
                                    // Two qualification logs precede the race but do not form a
                                    // Qualify1-then-Qualify2 pair, for example two Qualify1 files.
                                    // Only the nearer one is used, and the older one stays in
                                    // filezafter for the standalone pass.
                                    filezafter.Remove(filez[i - 1]);
                                    ParseQualFile(filez[i - 1]);
                                }
                            }
                            else
                            {
                                // The file two places back is not a qualification log, so only the
                                // nearer qualification log belongs to this race.
                                filezafter.Remove(filez[i - 1]);
                                ParseQualFile(filez[i - 1]);
                            }
                        }
                        else
                        {
                            //generating qualifications from fastest laps
                            GenerateFakeQualification();
                        }
                    }
                    grandPrix.FixGrandPrixData(); //naming championship gp,etc.
                    grandPrix.CalculateAdditionalInformation(); // classification,grid positions
                    // With ignoreAborted set, a GP whose race has no winner is dropped. Its files
                    // were already removed from filezafter, so they are not picked up again.
                    if (context.ignoreAborted)
                    {
                        if (grandPrix.race.winner != null)
                        {// if anyone managed to finish at least one lap
                            championship.grandPrixItems.Add(grandPrix);
                        }
                    }
                    else
                    {
                        championship.grandPrixItems.Add(grandPrix);
                    }
                }
            }

            //parsing rest of qualification logs
            foreach (string filename in filezafter)
            {
                // Leftovers are whatever the race loop did not remove: qualification logs no race
                // claimed, including those just before a rejected race, plus any other non-race
                // file in the list. Each gets its own GrandPrix, and ParseSingleQualFile returns
                // false for files whose Game= line is missing or names another game.
                grandPrix = new GrandPrix(championship);
                grandPrix.qualification = new Qualification(grandPrix);
                if (ParseSingleQualFile(filename))
                {
                    grandPrix.FixGrandPrixData();
                    grandPrix.CalculateAdditionalInformation();
                    championship.grandPrixItems.Add(grandPrix);
                }
            }
        }

        /// <summary>
        /// Returns a fixed description string for this converter.
        /// </summary>
        string ILogConverter.GetAboutInfo()
        {
            return "BMW M3 Challenge (v1.1)";
        }
        /// <summary>
        /// Must run before ConvertToChampionship or IsSupportedLogFile, because the file-name
        /// regexes they depend on are only built here. Each file access is wrapped in a catch that
        /// discards errors, so a missing or unreadable file just leaves the related table or suffix
        /// list as it was.
        /// </summary>
        public void Initialize(string dir)
        {
            this.workingDirectory = dir;
            try
            {
                TextReader tr = new StreamReader(workingDirectory + @"\BMWData\cars.txt");
                // Each line has the form short;full;class. The .+ groups are greedy, so spaces
                // right before a semicolon stay in the capture: "a ; b ; c" gives short "a ", full
                // "b " and class "c".
                Regex carsRegex = new Regex(@"^\s*(?<short>.+)\s*;\s*(?<full>.+)\s*;\s*(?<class>.+)\s*$");
                while (tr.Peek() > -1)
                {
                    string line = tr.ReadLine();
                    Match foundMatch = carsRegex.Match(line);
                    if (foundMatch.Success)
                    {
                        // Dictionary.Add throws on a repeated short name, compared ignoring case.
                        // The outer catch then ends the read, so entries after the repeat are not
                        // loaded, while earlier ones stay.
                        carNames.Add(foundMatch.Result("${short}"), foundMatch.Result("${full}"));
                        carClasses.Add(foundMatch.Result("${short}"), foundMatch.Result("${class}"));
                    }
                }
                tr.Close();
            }
            catch (Exception) { }

            // races grows into a regex alternation of race-log suffixes. It starts with the
            // literal Race and is extended below.
            string races = "Race";
            string installDir = null;
            try
            {
                // If any key in the chain is missing, OpenSubKey returns null and the next call
                // throws. The catch then leaves installDir null.
                installDir = (string)Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("Blimey! Games").OpenSubKey("BMW").
                    GetValue("InstallDir");
            }
            catch (Exception) { }
            bool dicFound = false;
            string dicPath = "";
            // The game dictionary is looked for only under the install directory when one is
            // registered, and only under the working directory otherwise.
            if (installDir != null)
            {
                if (File.Exists(installDir + @"\UIData\game.dic"))
                {
                    dicPath = installDir + @"\UIData\game.dic";
                    dicFound = true;
                }
            }
            else
            {
                if (File.Exists(workingDirectory + @"\UIData\game.dic"))
                {
                    dicPath = workingDirectory + @"\UIData\game.dic";
                    dicFound = true;
                }
            }
            if (dicFound)
                try
                {
                    TextReader tr = new StreamReader(dicPath, encoding);
                    string content = tr.ReadToEnd();
                    tr.Close();
                    // Takes the first line of the form "Race" = "..." and adds its value as
                    // another race suffix. The greedy group ends at the last quote on that line.
                    Regex localRaceRegex = new Regex("^\"Race\"\\s*=\\s*\"(?<race>.+)\".*$",
                        RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    Match foundMatch = localRaceRegex.Match(content);
                    if (foundMatch.Success)
                    {
                        races += "|" + foundMatch.Result("${race}");
                    }
                }
                catch (Exception) { }

            string logNamesPath = workingDirectory + @"\LogNames.txt";

            // A default LogNames.txt is written when the file is missing. When that write
            // succeeds, the read below finds the plain Race entry, so races holds Race twice,
            // which matches the same names as once.
            if (!File.Exists(logNamesPath))
            {
                try
                {
                    TextWriter tw = new StreamWriter(File.Create(logNamesPath));
                    tw.Write("#UTF-8 encoding\r\nQualification = `Qualify1`\r\nQualification = `Qualify2`\r\nWarmup = `Warmup`\r\nRace = `Race`");
                    tw.Close();
                }
                catch (Exception) { }
            }
            try
            {
                TextReader tr = new StreamReader(logNamesPath);
                string content = tr.ReadToEnd();
                tr.Close();

                // Every line of the form Race = `name` adds one more alternative to races.
                Regex racesRegex = new Regex("^\\s*Race\\s*=\\s*`(?<race>.+)`\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                MatchCollection foundMatches = racesRegex.Matches(content);
                foreach (Match foundMatch in foundMatches)
                {
                    races += "|" + foundMatch.Result("${race}");
                }
            }
            catch (Exception) { }
            // The stamp is six digit groups of 4, 2, 2, 2, 2 and 2 digits joined by underscores,
            // then an underscore, a race suffix and .txt. Matching ignores case, so _race.txt also
            // counts, and the leading .* lets any folder or prefix come before the stamp.
            raceFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(" + races + @")\.txt",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Qualification suffixes are fixed to Qualify1 and Qualify2. The Qualification entries
            // of LogNames.txt are not read by this code.
            qualificationFormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Qualify1|Qualify2)\.txt",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            qualification1FormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Qualify1)\.txt",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            qualification2FormatRegex = new Regex(@"^.*\d{4}_\d{2}_\d{2}_\d{2}_\d{2}_\d{2}_(Qualify2)\.txt",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        bool ILogConverter.IsSupportedLogFile(string fileName)
        {
            // Accepts any name that matches either the qualification pattern or the race pattern.
            // Both patterns exist only after Initialize.
            return IsQualificationLog(fileName) ? true : IsRaceLog(fileName);
        }

        /// <summary>
        /// Fallback for a race with no qualification log just before it. Each competitor's single
        /// QualTime lap becomes its only qualification lap. Competitors without a usable QualTime,
        /// including those at 30.0 or below, get none.
        /// </summary>
        private void GenerateFakeQualification()
        {
            foreach (Competitor competitor in grandPrix.competitorItems)
            {
                if (competitor.qualFastestLap != null)
                {
                    competitor.qualLapItems.Add(competitor.qualFastestLap);
                }
            }
        }

        /// <summary>
        /// Writes a header over log.txt only if that file already exists, so logging stays off
        /// unless someone creates the file. Any IO error is ignored.
        /// </summary>
        private void InitializeLog()
        {
            try
            {
                if (File.Exists(this.workingDirectory + @"\log.txt"))
                {
                    File.WriteAllText(workingDirectory + @"\log.txt", "Plugin_BMW\n----------\n\n");
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends one line to log.txt under the same existence rule as InitializeLog. Failures are
        /// dropped, so logging can never stop a conversion.
        /// </summary>
        private void Log(string text)
        {
            try
            {
                if (File.Exists(this.workingDirectory + @"\log.txt"))
                {
                    File.AppendAllText(workingDirectory + @"\log.txt", text + "\n");
                }
            }
            catch { }
        }
        /// <summary>
        /// These four checks use regexes built in Initialize and look only at the file name, never
        /// at its content.
        /// </summary>
        private bool IsQualificationLog(string fileName)
        {
            return qualificationFormatRegex.Match(fileName).Success;
        }
        private bool IsQualification1Log(string fileName)
        {
            return qualification1FormatRegex.Match(fileName).Success;
        }
        private bool IsQualification2Log(string fileName)
        {
            return qualification2FormatRegex.Match(fileName).Success;
        }
        private bool IsRaceLog(string fileName)
        {
            return raceFormatRegex.Match(fileName).Success;
        }

        /// <summary>
        /// Handles a qualification log with no race paired to it. It creates a Race alongside the
        /// Qualification, gives both the log's start time, and fills one competitor per slot with
        /// qualification laps only. It returns false when the Game line is missing or names another
        /// game, or when no Version line follows; otherwise it returns true, even with zero slots.
        /// </summary>
        private bool ParseSingleQualFile(string fileName)
        {
            Log("qual: " + fileName);

            Qualification qualification = grandPrix.qualification;
            Race race = new Race(grandPrix);
            grandPrix.race = race;

            List<string> drivers = new List<string>();

            StreamReader sr = new StreamReader(fileName, encoding);
            Regex regex = new Regex(@"Game=(?<game>.*)",
                RegexOptions.IgnoreCase);
            Match currentMatch;
            string line;

            // testing whether we log from the BMW M3 Challenge game
            bool match = false;
            // Searches forward for a Game= line naming the expected game, compared ignoring case;
            // lines before it are skipped. Every later search starts where this one stopped.
            while (sr.Peek() > -1)
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
                if (currentMatch.Success)
                {
                    if (0 == String.Compare(currentMatch.Result("${game}"), "BMW M3 Challenge", true))
                    {
                        grandPrix.game = "BMW M3";
                        match = true;
                        break;
                    }
                }
            }
            if (!match)
            {
                sr.Close();
                return false;
            }

            // testing for game version
            Log("\nrace: " + fileName);
            regex = new Regex("Version=(?<version>.*)",
                RegexOptions.IgnoreCase);
            match = false;
            while (sr.Peek() > -1)
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
                if (currentMatch.Success)
                {
                    grandPrix.gameVersion = currentMatch.Result("${version}");
                    match = true;
                    break;
                }
            }
            // When Version is missing the method closes the reader and returns.
            if (!match)
            {
                sr.Close();
                return false;
            }

            regex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})",
                RegexOptions.IgnoreCase);

            //finding info about overall time for gp
            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            // Groups 1 to 6 are year, month, day, hour, minute and second, in that order, taken
            // from a line such as TimeString=Y/M/D h:m:s with a four-digit year.
            int year = Int32.Parse(currentMatch.Result("${1}"));
            int month = Int32.Parse(currentMatch.Result("${2}"));
            int day = Int32.Parse(currentMatch.Result("${3}"));
            int hour = Int32.Parse(currentMatch.Result("${4}"));
            int min = Int32.Parse(currentMatch.Result("${5}"));
            int sec = Int32.Parse(currentMatch.Result("${6}"));
            DateTime start = new DateTime(year, month, day, hour, min, sec);

            qualification.start = start;
            grandPrix.race.start = start;

            // The greedy .+\ runs to the last backslash: Scene=A\B\C.TRK gives trackFile A\B\C and
            // track c, which is lowercased below for the repository lookup. The .TRK suffix must
            // match case.
            regex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            string trackName = currentMatch.Result("${track}").ToLower();
            string trackFile = currentMatch.Result("${trackFile}");

            regex = new Regex(@"^Track Length=(?<length>.+)");
            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            // The log writes the decimal point as a dot. Swapping it for the current culture's
            // separator lets Double.Parse, which uses the current culture, read 3.5 as 3.5 even
            // where the comma is the separator.
            double trackLength = Double.Parse(
                currentMatch.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            Track track;

            // if track is already in repo then we find it, otherwise we generate new track
            if (TrackRepository.Contains(trackName))
            {
                // A track already in the repository keeps its values. Its length is filled in only
                // while it is still negative, and trackFile only while it is null, so the first
                // log seen for a track sets them.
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
            qualification.logFile = fileName;
            regex = new Regex(@"^\[Slot[0-9]{3}\]");

            // leave is true only until the first [SlotNNN] header is found. After that, the inner
            // loop stops by consuming the next line that contains [Slot, so that header is already
            // used up and the outer loop goes straight to reading the next slot's lines.
            bool leave = true;
            while (sr.Peek() > -1)
            {
                if (leave)
                {
                    line = sr.ReadLine();
                    currentMatch = regex.Match(line);
                    if (!currentMatch.Success)
                    {
                        continue;
                    }
                }
                leave = false;
                string slotContent = "";

                while (sr.Peek() > -1)
                {
                    line = sr.ReadLine();
                    if (line.Contains("[Slot"))
                    {
                        break;
                    }
                    slotContent += line + "\n";
                }
                // ReadLine drops line endings and the lines are rejoined with \n, so the Multiline
                // ^ and $ anchors below match at each line. The replace is a single pass, so
                // \n\n\n becomes \n\n.
                slotContent = Regex.Replace(slotContent, "\n\n", "\n");

                Regex tempRegex = new Regex(@"^Driver=(?<driver>.*)$",
                    RegexOptions.Multiline);
                currentMatch = tempRegex.Match(slotContent);
                // Driver, Vehicle and Laps are read without a Success check, so each slot is
                // expected to carry all three lines.
                string driverName = currentMatch.Result("${driver}");

                tempRegex = new Regex(@"^Vehicle=(?<car>.+)$",
                    RegexOptions.Multiline);
                currentMatch = tempRegex.Match(slotContent);
                string carName = currentMatch.Result("${car}");

                tempRegex = new Regex(@"^VehicleNumber=(?<carno>[0-9]{1,9})$",
                    RegexOptions.Multiline);
                currentMatch = tempRegex.Match(slotContent);
                string carNumber = "";
                if (currentMatch.Success)
                {
                    carNumber = currentMatch.Result("${carno}");
                }

                tempRegex = new Regex(@"^Laps=(?<laps>.+)$",
                    RegexOptions.Multiline);
                currentMatch = tempRegex.Match(slotContent);
                int laps = Int32.Parse(currentMatch.Result("${laps}"));

                bool removeOldQual = false;

                // This method reads no RaceMode, so type is whatever the new GrandPrix started
                // with. For offline events a repeated name gets _2, and only the bare name is
                // checked, so names A, A, A become A, A_2, A_2. In other events the later slots of
                // a repeated driver are skipped.
                if (grandPrix.type == EventType.Offline)
                {
                    if (drivers.Contains(driverName))
                    {
                        driverName += "_2";
                    }
                    drivers.Add(driverName);
                }
                else
                {
                    if (drivers.Contains(driverName)) { continue; }
                    drivers.Add(driverName);
                }

                Driver driver = championship.GetDriverByName(driverName);

                // Offline with a nick list: listed names become Human, the rest Bot. Online:
                // always Human. Any other type: listed names become Human, the rest Unknown. With
                // an empty nick list, offline and other events leave the driver's humanity as it
                // was. List.Contains compares exactly, so a nick's case must match driver.name.
                if (grandPrix.type == EventType.Offline)
                {
                    // if nick list wasnt empty then - determinate whether player was human or AI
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
                else if (grandPrix.type == EventType.Online)
                {
                    driver.humanity = Humanity.Human;
                }
                else
                {
                    if (nicks.Count > 0)
                    {
                        if (!nicks.Contains(driver.name))
                        {
                            driver.humanity = Humanity.Unknown;
                        }
                        else
                        {
                            driver.humanity = Humanity.Human;
                        }
                    }
                }

                //next we create new competitor, find his car, convert lap data into lap objects, etc.

                Competitor competitor = new Competitor(grandPrix);
                // A qualification-only competitor has no race result, so it is marked as not
                // finished with status DNF.
                competitor.driver = driver;
                competitor.didFinish = false;
                competitor.FinishStatus = FinishStatus.DNF;
                grandPrix.competitorItems.Add(competitor);

                string displayCarName;
                string carClassName;
                // A known short name maps to the full display name and the class from cars.txt. An
                // unknown name is shown as it stands with class Unknown, whereas ParseRaceFile
                // uses an empty class in the same case.
                if (carNames.ContainsKey(carName))
                {
                    displayCarName = carNames[carName];
                    carClassName = carClasses[carName];
                }
                else
                {
                    displayCarName = carName;
                    carClassName = "Unknown";
                }
                Car car = championship.GetCarByName(displayCarName, carName, carClassName);

                competitor.car = car;
                competitor.carNumber = carNumber;
                if (removeOldQual)
                {
                    competitor.qualLapItems.Clear();
                }
                for (int i = 0; i < laps; ++i)
                {
                    // Lap indices run from 0 to laps-1. Below the precompiled count, the cached
                    // regex for that index is reused; from that count upward, a new regex is built
                    // for each lap.
                    if (i >= precompiledLapFormatRegexes)
                    {
                        currentMatch = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                            RegexOptions.Multiline).Match(slotContent);
                    }
                    else
                    {
                        currentMatch = lapFormatRegex[i].Match(slotContent);
                    }
                    // Only laps found in the slot are added, so qualLapItems can hold fewer
                    // entries than Laps says. Unlike the race parser, this one makes no
                    // placeholder lap.
                    if (currentMatch.Success)
                    {
                        Lap lap = new Lap(competitor);
                        lap.time = Lap.TimeStringToDouble(currentMatch.Result("${laptime}"));
                        lap.startTime = Double.Parse(currentMatch.Result("${start}").Replace(
                            ".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        // A start value of -1 is stored as 0.
                        if (lap.startTime == -1.0f) { lap.startTime = 0.0f; }
                        lap.accurate = true;
                        competitor.qualLapItems.Add(lap);
                    }
                }
            }
            sr.Close();
            // only one log file (no separate race and qual) so we return true
            return true;

        }
        /// <summary>
        /// Adds qualification laps from one qualification log to the competitors that ParseRaceFile
        /// already created for the current grandPrix. It must run after ParseRaceFile, and for a
        /// pair, in Qualify1-then-Qualify2 order with twoQualifications set between the calls. A
        /// log on a different track than the race, or a driver absent from the race, adds nothing.
        /// </summary>
        private void ParseQualFile(string fileName)
        {
            Log("qual: " + fileName);
            // A name that does not contain the exact text Qualify, compared with case, returns at
            // once without touching the GP.
            if (fileName.IndexOf("Qualify") == -1)
                return;

            Qualification qualification = grandPrix.qualification;
            List<string> drivers = new List<string>();

            StreamReader sr = new StreamReader(fileName, encoding);
            Regex regex;
            Match currentMatch;
            string line;

            //parsing start time of qual
            regex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})",
                RegexOptions.IgnoreCase);
            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            int year = Int32.Parse(currentMatch.Result("${1}"));
            int month = Int32.Parse(currentMatch.Result("${2}"));
            int day = Int32.Parse(currentMatch.Result("${3}"));
            int hour = Int32.Parse(currentMatch.Result("${4}"));
            int min = Int32.Parse(currentMatch.Result("${5}"));
            int sec = Int32.Parse(currentMatch.Result("${6}"));
            DateTime start = new DateTime(year, month, day, hour, min, sec);

            // twoQualifications is false for the first or only log, which fills start and logFile.
            // The caller sets it before the second log, so that log fills start2 and logFile2.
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
            // parsing track info
            regex = new Regex(@"^Scene=.+\\(?<track>.+)\.TRK");
            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            string trackName = currentMatch.Result("${track}").ToLower();
            Track track;

            //creating new track or fetching it from repository
            if (TrackRepository.Contains(trackName))
            {
                track = TrackRepository.GetTrackByShortName(trackName);
            }
            else
            {
                regex = new Regex(@"^Track Length=(?<length>.+)");
                do
                {
                    line = sr.ReadLine();
                    currentMatch = regex.Match(line);
                } while (!currentMatch.Success);
                double trackLength = Double.Parse(
                currentMatch.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                track = TrackRepository.AddNewTrack(trackName, trackLength);
            }

            // if track doesnt match with race log track(nessesary because of track deleting on ignoing off GPs) then quittin
            if (grandPrix.track != track)
            {
                // Returning here leaves every competitor's qualification laps as they were.
                sr.Close();
                return;
            }

            // parsing competitors data as in ParseSingleQualFile but removing previously added info about lap times
            regex = new Regex(@"^\[Slot[0-9]{3}\]");
            bool leave = true;
            while (sr.Peek() > -1)
            {
                if (leave)
                {
                    line = sr.ReadLine();
                    currentMatch = regex.Match(line);
                    if (!currentMatch.Success)
                    {
                        continue;
                    }
                }
                leave = false;
                string slotContent = "";

                while (sr.Peek() > -1)
                {
                    line = sr.ReadLine();
                    if (line.Contains("[Slot"))
                    {
                        break;
                    }
                    slotContent += line + "\n";
                }
                slotContent = Regex.Replace(slotContent, "\n\n", "\n");

                Regex tempRegex = new Regex(@"^Driver=(?<driver>.*)$",
                    RegexOptions.Multiline);
                currentMatch = tempRegex.Match(slotContent);
                string driverName = currentMatch.Result("${driver}");

                tempRegex = new Regex(@"^Laps=(?<laps>.+)$",
                    RegexOptions.Multiline);
                currentMatch = tempRegex.Match(slotContent);
                int laps = Int32.Parse(currentMatch.Result("${laps}"));

                bool removeOldQual = false;

                // drivers is created fresh for each qualification log, so renaming and duplicate
                // checks apply within one file only. An offline repeat is renamed with _2, and the
                // lookup below then searches for that renamed driver.
                if (drivers.Contains(driverName))
                {
                    if (grandPrix.type == EventType.Offline)
                    {// if we already have this driver because of it got second log file then we add _2 in end to differ one from another
                        driverName += "_2";
                        drivers.Add(driverName);
                    }
                    else
                    {
                        // else if driver is already there and they are not separate then we
                        // remove old data and add new. Remember that this only occurs when race
                        // and qual are in single file.
                        // we cant remove things from somewhere else, cause competitors in grandPrix
                        // isnt gurantied to be filled with competitors from all qual files.
                        removeOldQual = true;
                    }
                }
                else
                {
                    drivers.Add(driverName);
                }

                Driver driver = championship.GetDriverByName(driverName);
                Competitor competitor = null;

                // Competitors are matched by the Driver object that championship.GetDriverByName
                // returns, so the qualification name must resolve to the same object as in the
                // race. The first match wins.
                foreach (Competitor _competitor in grandPrix.competitorItems)
                {
                    if (_competitor.driver == driver)
                    {
                        competitor = _competitor;
                        break;
                    }
                }
                // this shouldnt ever happen, but better safe than sorry
                if (competitor == null)
                {
                    continue;
                }

                //lap time removing and adding new as in previous function
                if (removeOldQual)
                {
                    // For a repeated driver in a non-offline event, the laps from the earlier slot
                    // are cleared, so the later slot's laps replace them.
                    competitor.qualLapItems.Clear();
                }
                for (int i = 0; i < laps; ++i)
                {
                    if (i >= precompiledLapFormatRegexes)
                    {
                        currentMatch = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                            RegexOptions.Multiline).Match(slotContent);
                    }
                    else
                    {
                        currentMatch = lapFormatRegex[i].Match(slotContent);
                    }
                    if (currentMatch.Success)
                    {
                        Lap lap = new Lap(competitor);
                        lap.time = Lap.TimeStringToDouble(currentMatch.Result("${laptime}"));
                        lap.startTime = Double.Parse(currentMatch.Result("${start}").Replace(
                            ".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        if (lap.startTime == -1.0f) { lap.startTime = 0.0f; }
                        lap.accurate = true;
                        competitor.qualLapItems.Add(lap);
                    }
                }
            }
            sr.Close();
        }

        /// <summary>
        /// Fills the current grandPrix with a Race, its track and event type, and one competitor
        /// per slot carrying race laps and a finish status. It returns false when the Game line is
        /// missing or names another game, when the Version line is missing, when ignoreOfflineGPs
        /// excludes an offline event, or when no slot was read. The caller then adds nothing.
        /// </summary>
        private bool ParseRaceFile(string fileName)
        {
            Race race = new Race(grandPrix);
            grandPrix.race = race;

            List<string> drivers = new List<string>();

            StreamReader sr = new StreamReader(fileName, encoding);
            Regex regex = new Regex(@"Game=(?<game>.*)",
                RegexOptions.IgnoreCase);
            Match currentMatch;
            string line;

            bool match = false;
            while (sr.Peek() > -1)
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
                if (currentMatch.Success)
                {
                    string gameName = currentMatch.Result("${game}");
                    if (0 == String.Compare(gameName, "BMW M3 Challenge", true))
                    {
                        grandPrix.game = "BMW M3";
                        match = true;
                        break;
                    }
                }
            }
            if (!match)
            {
                sr.Close();
                return false;
            }

            // Logged only after the game check passes, so files from other games leave no trace in
            // log.txt.
            Log("\nrace: " + fileName);
            // parse game version
            regex = new Regex("Version=(?<version>.*)",
                RegexOptions.IgnoreCase);
            match = false;
            while (sr.Peek() > -1)
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
                if (currentMatch.Success)
                {
                    grandPrix.gameVersion = currentMatch.Result("${version}");
                    match = true;
                    break;
                }
            }
            if (!match)
            {
                return false;
            }

            regex = new Regex(@"TimeString=(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})",
                RegexOptions.IgnoreCase);

            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            int year = Int32.Parse(currentMatch.Result("${1}"));
            int month = Int32.Parse(currentMatch.Result("${2}"));
            int day = Int32.Parse(currentMatch.Result("${3}"));
            int hour = Int32.Parse(currentMatch.Result("${4}"));
            int min = Int32.Parse(currentMatch.Result("${5}"));
            int sec = Int32.Parse(currentMatch.Result("${6}"));
            DateTime start = new DateTime(year, month, day, hour, min, sec);
            race.start = start;

            // parsing game mode to determinate event type
            regex = new Regex(@"^RaceMode=(?<mode>[0-9]+)");

            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            int raceMode = Int32.Parse(currentMatch.Result("${mode}"));
            // RaceMode values below 5 count as offline, 5 as online and above 5 as unknown.
            // Example: RaceMode=3 with ignoreOfflineGPs set returns false, so the caller adds no
            // GP and the qualification logs before it stay in filezafter for the standalone pass.
            if (raceMode < 5 && context.ignoreOfflineGPs)
            {
                sr.Close();
                return false;
            }
            if (raceMode == 5)
            {
                grandPrix.type = EventType.Online;
            }
            else if (raceMode < 5)
            {
                grandPrix.type = EventType.Offline;
            }
            else
            {
                grandPrix.type = EventType.Unknown;
            }

            regex = new Regex(@"^Scene=(?<trackFile>.+\\(?<track>.+))\.TRK");
            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            string trackName = currentMatch.Result("${track}").ToLower();
            string trackFile = currentMatch.Result("${trackFile}");

            regex = new Regex(@"^Track Length=(?<length>.+)");
            do
            {
                line = sr.ReadLine();
                currentMatch = regex.Match(line);
            } while (!currentMatch.Success);

            double trackLength = Double.Parse(
                currentMatch.Result("${length}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            Track track;
            if (TrackRepository.Contains(trackName))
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
            race.logFile = fileName;

            // here we parse slot informations
            bool leave = true;
            while (sr.Peek() > -1)
            {
                if (leave)
                {
                    line = sr.ReadLine();
                    currentMatch = slotRegex.Match(line);
                    if (!currentMatch.Success)
                    {
                        continue;
                    }
                }
                leave = false;

                // The competitor is created before its slot is read, because the QualTime line may
                // attach a qualFastestLap to it.
                Competitor competitor = new Competitor(grandPrix);
                string slotContent = "";

                while (sr.Peek() > -1)
                {
                    line = sr.ReadLine();
                    if (line.Contains("[Slot"))
                    {
                        break;
                    }
                    slotContent += line + "\n";
                }
                // the game writes doubled line breaks into the log
                slotContent = System.Text.RegularExpressions.Regex.Replace(slotContent, "\n\n", "\n");


                // Uses the compiled regexes shared from the constructor, while the qualification
                // parsers build the same patterns for each slot. Driver, Vehicle, Laps and
                // RaceTime are read without a Success check, so each slot is expected to have
                // them.
                currentMatch = driverRegex.Match(slotContent);
                string driverName = currentMatch.Result("${driver}");

                currentMatch = vehicleRegex.Match(slotContent);
                string carName = currentMatch.Result("${car}");

                currentMatch = vehicleNumberRegex.Match(slotContent);
                string carNumber = "";
                if (currentMatch.Success)
                {
                    carNumber = currentMatch.Result("${carno}");
                }

                // Penalty, Team and Reason are optional, like VehicleNumber. Missing lines give 0,
                // an empty team and an empty reason.
                currentMatch = penaltyRegex.Match(slotContent);
                int penalty = 0;
                if (currentMatch.Success)
                {
                    penalty = Int32.Parse(currentMatch.Result("${penalty}"));
                }

                currentMatch = teamRegex.Match(slotContent);
                string team = currentMatch.Success ? currentMatch.Result("${team}") : "";

                currentMatch = lapsRegex.Match(slotContent);
                int laps = Int32.Parse(currentMatch.Result("${laps}"));

                currentMatch = raceTimeRegex.Match(slotContent);
                string time = currentMatch.Result("${time}");

                currentMatch = qualTimeRegex.Match(slotContent);
                if (currentMatch.Success)
                {
                    string qualTime = currentMatch.Result("${qualtime}");

                    double timeValue = Lap.TimeStringToDouble(qualTime);
                    // Only a QualTime above 30.0, in the units Lap.TimeStringToDouble returns,
                    // becomes qualFastestLap. Otherwise it stays unset, and
                    // GenerateFakeQualification gives this competitor no lap.
                    if (timeValue > 30.0)
                    {
                        competitor.qualFastestLap = new Lap(competitor);
                        competitor.qualFastestLap.time = Lap.TimeStringToDouble(qualTime);
                    }
                }

                currentMatch = reasonRegex.Match(slotContent);
                string disqReason = "";
                if (currentMatch.Success)
                {
                    disqReason = currentMatch.Result("${reason}");
                }

                // Only offline events rename repeated names with _2. In online or unknown events a
                // repeated name is passed to GetDriverByName unchanged and still gets its own
                // competitor.
                if (grandPrix.type == EventType.Offline)
                {
                    if (drivers.Contains(driverName))
                    {
                        driverName += "_2";
                    }
                    drivers.Add(driverName);
                }

                //creating new player
                Driver driver = championship.GetDriverByName(driverName);
                if (grandPrix.type == EventType.Offline)
                {
                    // if nick list wasnt empty then - determinate whether player was human or AI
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
                else if (grandPrix.type == EventType.Online)
                {
                    driver.humanity = Humanity.Human;
                }
                else
                {
                    if (nicks.Count > 0)
                    {
                        if (!nicks.Contains(driver.name))
                        {
                            driver.humanity = Humanity.Unknown;
                        }
                        else
                        {
                            driver.humanity = Humanity.Human;
                        }
                    }
                }

                // competitor with his stats...
                competitor.driver = driver;
                grandPrix.competitorItems.Add(competitor);


                // ... and car
                string displayCarName;
                string carClassName;
                if (carNames.ContainsKey(carName))
                {
                    displayCarName = carNames[carName];
                    carClassName = carClasses[carName];
                }
                else
                {
                    displayCarName = carName;
                    // An unknown vehicle keeps its raw name and gets an empty class here.
                    carClassName = "";
                }
                Car car = championship.GetCarByName(displayCarName, carName, carClassName);

                competitor.car = car;
                competitor.carNumber = carNumber;
                competitor.team = team;
                // The Penalty value is stored as the competitor's ballast.
                competitor.ballast = penalty;
                // raceLapsCount comes from Laps, and the loop below adds exactly that many entries
                // to raceLapItems.
                competitor.raceLapsCount = laps;

                // laps parsing
                for (int i = 0; i < laps; ++i)
                {
                    if (i >= precompiledLapFormatRegexes)
                    {
                        currentMatch = new Regex(@"^Lap=\(" + i + @"\,(?<start>.+)\,(?<laptime>.+)\)",
                            RegexOptions.Multiline).Match(slotContent);
                    }
                    else
                    {
                        currentMatch = lapFormatRegex[i].Match(slotContent);
                    }
                    // Every lap index gets a Lap. A found line gives real values with accurate
                    // true, and a missing one gives zeros with accurate false, so
                    // raceLapItems.Count always equals Laps.
                    Lap lap = new Lap(competitor);
                    if (currentMatch.Success)
                    {
                        lap.time = Lap.TimeStringToDouble(currentMatch.Result("${laptime}"));
                        lap.startTime = Double.Parse(currentMatch.Result("${start}").Replace(
                            ".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        if (lap.startTime == -1.0f) { lap.startTime = 0.0f; }
                        lap.accurate = true;
                    }
                    else
                    {
                        lap.time = 0.0f;
                        lap.startTime = 0.0f;
                        lap.accurate = false;
                    }
                    competitor.raceLapItems.Add(lap);
                }
                // RaceTime holds DNF, DQ or a race time. For DNF the Reason code picks the status:
                // Reason=2 gives Engine and Reason=7 gives CoolingFailure. A missing Reason, or
                // any code outside 0 to 9, gives Unclassified.
                if (time == "DNF")
                {
                    competitor.didFinish = false;
                    switch (disqReason)
                    {
                        case "0":
                            competitor.FinishStatus = FinishStatus.DNF;
                            break;
                        case "1":
                            competitor.FinishStatus = FinishStatus.Collision;
                            break;
                        case "2":
                            competitor.FinishStatus = FinishStatus.Engine;
                            break;
                        case "3":
                            competitor.FinishStatus = FinishStatus.Electronics;
                            break;
                        case "4":
                            competitor.FinishStatus = FinishStatus.Suspension;
                            break;
                        case "5":
                            competitor.FinishStatus = FinishStatus.StabilityControlFailure;
                            break;
                        case "6":
                            competitor.FinishStatus = FinishStatus.Gearbox;
                            break;
                        case "7":
                            competitor.FinishStatus = FinishStatus.CoolingFailure;
                            break;
                        case "8":
                            competitor.FinishStatus = FinishStatus.Fuel;
                            break;
                        case "9":
                            competitor.FinishStatus = FinishStatus.MechanicalFailure;
                            break;
                        default:
                            competitor.FinishStatus = FinishStatus.Unclassified;
                            break;
                    }
                }
                else if (time == "DQ")
                {
                    competitor.didFinish = false;
                    competitor.FinishStatus = FinishStatus.DQ;
                }
                else
                {
                    // Any other RaceTime is taken as a finish time and converted into raceDuration
                    // by Race.RaceTimeStringToDouble.
                    competitor.raceDuration = Race.RaceTimeStringToDouble(time);
                    competitor.didFinish = true;
                    competitor.FinishStatus = FinishStatus.Finished;
                }
            }
            sr.Close();

            // A race log without any slot returns false, so the caller adds no GP for it.
            return grandPrix.competitorItems.Count > 0;
        }

        #endregion
        #region fields
        /// <summary>
        /// Maps a short vehicle name to its full display name. It is loaded in Initialize and read
        /// by both the qualification and race parsers.
        /// </summary>
        private readonly Dictionary<string, string> carNames;
        /// <summary>
        /// Maps a short vehicle name to its class, filled alongside carNames.
        /// </summary>
        private readonly Dictionary<string, string> carClasses;
        private readonly Encoding encoding;
        /// <summary>
        /// Indexed by lap number; see the constructor for the pattern each entry holds.
        /// </summary>
        private readonly Regex[] lapFormatRegex;
        private readonly Regex slotRegex;
        private readonly Regex driverRegex;
        private readonly Regex vehicleRegex;
        private readonly Regex vehicleNumberRegex;
        private readonly Regex penaltyRegex;
        private readonly Regex teamRegex;
        private readonly Regex lapsRegex;
        private readonly Regex raceTimeRegex;
        private readonly Regex qualTimeRegex;
        private readonly Regex reasonRegex;
        /// <summary>
        /// These four are built in Initialize and are null before it, so the file-name checks need
        /// Initialize to have run.
        /// </summary>
        private Regex raceFormatRegex;
        private Regex qualificationFormatRegex;
        private Regex qualification1FormatRegex;
        private Regex qualification2FormatRegex;
        /// <summary>
        /// Folder given to Initialize; cars.txt, LogNames.txt and log.txt are looked up under it.
        /// </summary>
        private string workingDirectory;
        /// <summary>
        /// Set at the start of each ConvertToChampionship call and read for progress reporting,
        /// ignoreAborted and ignoreOfflineGPs.
        /// </summary>
        private NativePluginContext context;
        private Championship championship;
        /// <summary>
        /// The GrandPrix currently being filled. It is replaced before each race log and before
        /// each standalone qualification log.
        /// </summary>
        private GrandPrix grandPrix;
        /// <summary>
        /// Trimmed nicks from the current call. When it is empty, humanity is left alone for
        /// offline and unknown events.
        /// </summary>
        private List<string> nicks;
        #endregion
    }
}
