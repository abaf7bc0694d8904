/*
 * Builds a championship from texts in a sectioned format where each value sits between backticks.
 * ConvertToChampionship takes the championship and the texts from the plugin context and hands
 * each text to ParseCommonFormat. That method cuts out the [GrandPrix], [Competitors],
 * [Qualification] and [Race] sections with ExtractSection, parses them in that order into a new
 * GrandPrix held in the grandPrix field, and then adds it to the championship. Qualification and
 * race parsing index grandPrix.competitorItems by competitor number, so competitors must be parsed
 * first. Drivers and tracks are looked up in shared stores and added when missing, so a name that
 * repeats across texts reuses one object.
 */
using System;

using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Parses the format one text at a time; the three fields hold state shared by every private
	/// parse method during a call.
	/// </summary>
	internal class CommonFormatConverter
    {
        /// <summary>
        /// Target championship taken from the context; new drivers are added to it and parsed
        /// grands prix are appended to it.
        /// </summary>
        private Championship championship;
        /// <summary>
        /// Grand prix currently being built; every Parse* method reads or fills it, so it is
        /// replaced at the start of each text.
        /// </summary>
        private GrandPrix grandPrix;
        /// <summary>
        /// Supplies the championship, the texts and the ignoreAborted switch.
        /// </summary>
        private NativePluginContext context;

        private void ParseCommonFormat(string commonFormat)
        {
            // определим гран-при
            string grandPrixSection = ExtractSection(commonFormat, "[GrandPrix]");

            // Created before any section parser runs, because competitors, laps, qualification and
            // race are all constructed against this object.
            grandPrix = new GrandPrix(championship);

            // выделим информацию о гран-при
            ParseGrandPrixSection(grandPrixSection);

            // выделим информацию об участниках гран-при
            string competitorsSection = ExtractSection(commonFormat, "[Competitors]");
            // Must be assigned before the qualification and race sections are parsed, since their
            // loops write laps into competitorItems[num - 1].
            grandPrix.competitorItems = ParseCompetitorsSection(competitorsSection);

            // выделим информацию о квалификации
            string qualificationSection = ExtractSection(commonFormat, "[Qualification]");
            grandPrix.qualification = ParseQualificationSection(qualificationSection);

            // выделим информацию о гонке
            string raceSection = ExtractSection(commonFormat, "[Race]");
            grandPrix.race = ParseRaceSection(raceSection);
            // race.winner is tested only after these two calls have run.
            grandPrix.FixGrandPrixData();
            grandPrix.CalculateAdditionalInformation();

            // добавим гран-при в чемпионат
            if (context.ignoreAborted)
            {
                // With ignoreAborted set, a grand prix whose race.winner is still null is dropped;
                // otherwise every parsed grand prix is kept.
                if (grandPrix.race.winner != null)
                    championship.grandPrixItems.Add(grandPrix);
            }
            else
                championship.grandPrixItems.Add(grandPrix);
        }

        private void ParseGrandPrixSection(string grandPrixSection)
        {
            Regex regexp;

            // Multiline lets ^ and $ match at each line, so the key can be on any line of the
            // section; IgnoreCase accepts "game" too. Example: the line "Game = `X 2`" gives "X
            // 2".
            regexp = new Regex(@"^\s*Game\s*=\s*`(?<game>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchGame = regexp.Match(grandPrixSection);
            if (!matchGame.Success)
                throw new Exception("'GrandPrix.Game' value is incorrect or not found.");
            grandPrix.game = matchGame.Result("${game}");

            regexp = new Regex(@"^\s*GameVersion\s*=\s*`(?<gameversion>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchGameVersion = regexp.Match(grandPrixSection);
            if (!matchGameVersion.Success)
                throw new Exception("'GrandPrix.GameVersion' value is incorrect or not found.");
            grandPrix.gameVersion = matchGameVersion.Result("${gameversion}");

            regexp = new Regex(@"^\s*Track\s*=\s*`(?<track>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchTrack = regexp.Match(grandPrixSection);
            if (!matchTrack.Success)
                throw new Exception("'GrandPrix.Track' value is incorrect or not found.");
            string trackShortName = matchTrack.Result("${track}");

            regexp = new Regex(@"^\s*TrackLength\s*=\s*`(?<tracklength>\d+(\.\d+)?)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchTracklength = regexp.Match(grandPrixSection);
            if (!matchTracklength.Success)
                throw new Exception("'GrandPrix.TrackLength' value is incorrect or not found.");
            // The number always uses '.', but Double.Parse reads the current culture, so '.' is
            // swapped for the culture's separator first. Example: "5.793" becomes "5,793" under a
            // comma culture and parses to 5.793.
            double trackLength = Double.Parse(matchTracklength.Result("${tracklength}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            Track track;
            // A known track keeps its stored length unless that length is negative; only then is
            // the length from this text filled in. An unknown name is added to the repository with
            // this length.
            if (TrackRepository.Contains(trackShortName))
            {
                track = TrackRepository.GetTrackByShortName(trackShortName);
                if (track.length < 0)
                    track.length = trackLength;
            }
            else
            {
                track = TrackRepository.AddNewTrack(trackShortName, trackLength);
            }
            grandPrix.track = track;
        }

        private List<Competitor> ParseCompetitorsSection(string competitorsSection)
        {
            List<Competitor> list = new List<Competitor>();

            Regex regexp;

            // The declared count decides how many competitor subsections are read; each one from 1
            // to this count must exist, or ExtractSection throws.
            regexp = new Regex(@"^\s*Competitors\s*=\s*`(?<competitorsN>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchCompetitors = regexp.Match(competitorsSection);
            if (!matchCompetitors.Success)
                throw new Exception("'Competitors' value is incorrect or not found.");
            int competitors = int.Parse(matchCompetitors.Result("${competitorsN}"));

            for (int n = 1; n <= competitors; n++)
            {
                // The number is padded to three digits: n = 7 gives "[Competitor 007]".
                string competitorSection = ExtractSection(competitorsSection, String.Format("[Competitor {0:000}]", n));
                Competitor competitor = ParseCompetitor(n, competitorSection);

                list.Add(competitor);
            }

            return list;
        }

        /// <summary>
        /// All patterns are matched first; DriverName, CarType, CarClass and CarNumber are
        /// required, while Team, PenaltyMass, Player and StartPosition are optional. CarNumber and
        /// Team accept an empty value, the others need at least one character.
        /// </summary>
        private Competitor ParseCompetitor(int competitorNumber, string competitorSection)
        {
            Regex regexp;

            regexp = new Regex(@"^\s*DriverName\s*=\s*`(?<driver>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchDriver = regexp.Match(competitorSection);

            regexp = new Regex(@"^\s*CarType\s*=\s*`(?<cartype>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchCar = regexp.Match(competitorSection);

            regexp = new Regex(@"^\s*CarClass\s*=\s*`(?<carclass>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchCarClass = regexp.Match(competitorSection);

            regexp = new Regex(@"^\s*CarNumber\s*=\s*`(?<carnumber>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchCarNumber = regexp.Match(competitorSection);

            regexp = new Regex(@"^\s*Team\s*=\s*`(?<team>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchTeam = regexp.Match(competitorSection);

            regexp = new Regex(@"^\s*PenaltyMass\s*=\s*`(?<ballast>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchBallast = regexp.Match(competitorSection);

            regexp = new Regex(@"^\s*Player\s*=\s*`(?<player>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchPlayer = regexp.Match(competitorSection);

            regexp = new Regex(@"^\s*StartPosition\s*=\s*`(?<startPosition>\d+)`\s*$",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchStartPosition = regexp.Match(competitorSection);

            if (!matchDriver.Success)
                throw new Exception("'GrandPrix.Competitor" + competitorNumber + ".DriverName' value is incorrect or not found.");
            if (!matchCar.Success)
                throw new Exception("'GrandPrix.Competitor" + competitorNumber + ".CarType' value is incorrect or not found.");
            if (!matchCarClass.Success)
                throw new Exception("'GrandPrix.Competitor" + competitorNumber + ".CarClass' value is incorrect or not found.");
            if (!matchCarNumber.Success)
                throw new Exception("'GrandPrix.Competitor" + competitorNumber + ".CarNumber' value is incorrect or not found.");

            Competitor competitor = new Competitor(grandPrix);

            // исходные строки
            string carName = matchCar.Result("${cartype}");
            string carClass = matchCarClass.Result("${carclass}");
            string carNumber = matchCarNumber.Result("${carnumber}");

            // итоговые значения
            competitor.carNumber = carNumber;

            // пилот
            string driverName = matchDriver.Result("${driver}");
            // A driver is shared across all grands prix by name; a new name is created and stored
            // in driverDictionary under that name.
            Driver driver = championship.GetDriverByName(driverName);
            if (driver == null)
            {
                driver = new Driver(driverName);
                championship.driverDictionary.Add(driver.name, driver);
            }
            competitor.driver = driver;

            // команда и машина
            if (matchTeam.Success)
            {
                string teamName = matchTeam.Result("${team}");
                // For these car classes the Team value becomes the car name, the class is
                // normalised, and the team is left empty.
                if ((carClass == "FIA F1 2005") || (carClass == "CTDP F1 2005"))
                {
                    // в RaceCenter модель болида хранится в описании команды (Team)
                    carName = teamName;
                    carClass = "CTDP F1 2005";
                    teamName = "";
                }
                else if (carClass == "CTDP F1 2005SE")
                {
                    // в RaceCenter модель болида хранится в описании команды (Team)
                    carName = teamName;
                    carClass = "CTDP F1 2005SE";
                    teamName = "";
                }
                else if ((carName == "1979") || (carName == "1979_un"))
                {
                    carClass = "F1 1979";
                    // Strips a leading run of non-digits, digits and spaces. Example: "No 5 Lotus"
                    // gives "Lotus"; a name with no digit at all is consumed entirely by \D* and
                    // yields "".
                    Regex remCar = new Regex(@"^\D*\d*\s*(?<team>.*)$");
                    carName = remCar.Match(teamName).Result("${team}");
                    teamName = "";
                }

                // competitor.team is assigned only when a Team line exists.
                competitor.team = teamName;
            }

            // машина
            Car carItem = championship.GetCarByName(carName, carName, carClass);
            competitor.car = carItem;

            // ballast
            if (matchBallast.Success)
                competitor.ballast = int.Parse(matchBallast.Result("${ballast}"));

            // игрок
            if (matchPlayer.Success)
            {
                string playerString = matchPlayer.Result("${player}");
                // Compared in lower case, so "HUMAN" counts as human; any other value gives
                // Unknown. The value goes onto the shared Driver, so the last text processed
                // decides it.
                switch (playerString.ToLower())
                {
                    case "human":
                        driver.humanity = Humanity.Human;
                        break;
                    case "bot":
                        driver.humanity = Humanity.Bot;
                        break;
                    default:
                        driver.humanity = Humanity.Unknown;
                        break;
                }
            }

            if (matchStartPosition.Success)
                competitor.StartPosition = int.Parse(matchStartPosition.Result("${startPosition}")) - 1;

            return competitor;
        }

        private Qualification ParseQualificationSection(string qualificationSection)
        {
            Qualification qualification = new Qualification(grandPrix);

            Regex regexp;
            int num;

            // время начала
            regexp = new Regex(@"^\s*DateTime\s*=\s*`(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchDateTime = regexp.Match(qualificationSection);
            if (!matchDateTime.Success)
                throw new Exception("'Qualification.DateTime' value is incorrect or not found.");
            int year = int.Parse(matchDateTime.Result("${1}"));
            int month = int.Parse(matchDateTime.Result("${2}"));
            int day = int.Parse(matchDateTime.Result("${3}"));
            int hour = int.Parse(matchDateTime.Result("${4}"));
            int minute = int.Parse(matchDateTime.Result("${5}"));
            int second = int.Parse(matchDateTime.Result("${6}"));
            DateTime startTime = new DateTime(year, month, day, hour, minute, second);
            qualification.start = startTime;

            // файл расширенного лога
            regexp = new Regex(@"^\s*LogFile\s*=\s*`(?<filename>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            // The match variable is reused for the optional LogFile line; an empty value is
            // accepted.
            matchDateTime = regexp.Match(qualificationSection);
            if (matchDateTime.Success)
                qualification.logFile = matchDateTime.Result("${filename}");

            // число кругов
            for (num = 1; num <= grandPrix.competitorsCount; num++)
            {
                string competitorSection = ExtractSection(qualificationSection, string.Format("[Competitor {0:000}]", num));

                regexp = new Regex(@"^\s*Laps\s*=\s*`(?<laps>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                Match matchDriver = regexp.Match(competitorSection);
                if (!matchDriver.Success)
                    throw new Exception("'Qualification.Competitor" + num + ".Laps' value is incorrect or not found.");

                int laps = int.Parse(matchDriver.Result("${laps}"));
                for (int l = 1; l <= laps; l++)
                {
                    string lapSection = ExtractSection(competitorSection, String.Format("[Lap {0:000}]", l));
                    // The competitor at index num - 1 becomes the lap's owner, and the lap is
                    // appended to that competitor's qualLapItems.
                    Lap lap = ParseQualificationLap(num, l, lapSection, grandPrix[num - 1]);

                    grandPrix.competitorItems[num - 1].qualLapItems.Add(lap);
                }
            }

            return qualification;
        }


		// загрузка квалификационного круга
		static private Lap ParseQualificationLap(int competitorNumber, int lapNumber, string lapSection, Competitor competitor)
        {
            Regex regexp;

			// These patterns have no ^ or $ anchors, so a key is found anywhere in the lap block.
			// LapTime needs a number, while a sector value may be empty between the backticks.
			regexp = new Regex("LapTime\\s*=\\s*`(?<laptime>\\d+(\\.\\d+)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchLapTime = regexp.Match(lapSection);

			regexp = new Regex("Sector1\\s*=\\s*`(?<sector1>(\\d+(\\.\\d+)?)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchSector1 = regexp.Match(lapSection);

			regexp = new Regex("Sector2\\s*=\\s*`(?<sector2>(\\d+(\\.\\d+)?)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchSector2 = regexp.Match(lapSection);

			regexp = new Regex("Sector3\\s*=\\s*`(?<sector3>(\\d+(\\.\\d+)?)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchSector3 = regexp.Match(lapSection);

            // All four keys must be present, even when a sector value is empty; otherwise the
            // whole lap block is quoted in the exception.
            if (!(matchLapTime.Success && matchSector1.Success && matchSector2.Success && matchSector3.Success))
                throw new Exception("Wrong qualification lap format (Competitor" + competitorNumber + ".Lap" + lapNumber + "): '" + lapSection + "'");

			// создаем круг
            Lap lap = new Lap(competitor);

            lap.time = Double.Parse(matchLapTime.Result("${laptime}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            string strSec1 = matchSector1.Result("${sector1}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            string strSec2 = matchSector2.Result("${sector2}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            string strSec3 = matchSector3.Result("${sector3}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            // An empty sector value is stored as 0 instead of being parsed.
            lap.sectors[0] = strSec1.Length > 0 ? Double.Parse(strSec1) : 0;
            lap.sectors[1] = strSec2.Length > 0 ? Double.Parse(strSec2) : 0;
            lap.sectors[2] = strSec3.Length > 0 ? Double.Parse(strSec3) : 0;

            return lap;
        }

       	// загрузка гоночной части
		private Race ParseRaceSection(string raceSection)
        {
            // создаем гонку
            Race race = new Race(grandPrix);

            Regex regexp;
            int num;

            // время начала
            regexp = new Regex(@"^\s*DateTime\s*=\s*`(\d{4})/(\d{1,2})/(\d{1,2}) (\d{1,2}):(\d{1,2}):(\d{1,2})`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            // Same date and time layout and range rules as in qualification.
            Match matchDateTime = regexp.Match(raceSection);
            if (!matchDateTime.Success)
                throw new Exception("'Race.DateTime' value is incorrect or not found.");

            int year = int.Parse(matchDateTime.Result("${1}"));
            int month = int.Parse(matchDateTime.Result("${2}"));
            int day = int.Parse(matchDateTime.Result("${3}"));
            int hour = int.Parse(matchDateTime.Result("${4}"));
            int minute = int.Parse(matchDateTime.Result("${5}"));
            int second = int.Parse(matchDateTime.Result("${6}"));

            DateTime startTime = new DateTime(year, month, day, hour, minute, second);

            race.start = startTime;

            // файл расширенного лога
            regexp = new Regex(@"^\s*LogFile\s*=\s*`(?<filename>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            matchDateTime = regexp.Match(raceSection);
            if (matchDateTime.Success)
                race.logFile = matchDateTime.Result("${filename}");

            // Every competitor up to competitorsCount needs a race subsection with Laps and
            // Finished; the lap blocks then follow the same numbering as in qualification.
            for (num = 1; num <= grandPrix.competitorsCount; num++)
            {
                string competitorSection = ExtractSection(raceSection, String.Format("[Competitor {0:000}]", num));

                // число кругов
                regexp = new Regex(@"^\s*Laps\s*=\s*`(?<laps>\d+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                Match matchLaps = regexp.Match(competitorSection);
                if (!matchLaps.Success)
                    throw new Exception("'Race.Competitor" + num + ".Laps' value is incorrect or not found.");
                int laps = int.Parse(matchLaps.Result("${laps}"));

                // финишировал ли участник
                regexp = new Regex(@"^\s*Finished\s*=\s*`(?<finished>.+)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                Match matchFinished = regexp.Match(competitorSection);
                if (!matchFinished.Success)
                    throw new Exception("'Race.Competitor" + num + ".Finished' value is incorrect or not found.");
                // Only "True" in any letter case counts as finished; any other text means the
                // competitor did not finish.
                bool finished = string.Compare(matchFinished.Result("${finished}"), "True", true) == 0;
                grandPrix.competitorItems[num - 1].didFinish = finished;

                if (!finished)
                {
                    // причина схода
                    regexp = new Regex(@"^\s*DNFReason\s*=\s*`(?<reason>.*)`\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                    Match matchDNF = regexp.Match(competitorSection);
                    if (!matchDNF.Success)
                        throw new Exception("'Race.Competitor" + num + ".DNFReason' value is incorrect or not found.");
                    string reason = matchDNF.Result("${reason}");
                    // Only the exact upper-case "DQ" maps to disqualified; every other reason,
                    // including an empty one, becomes Unknown, and the raw text is kept in
                    // FinishStatusString.
                    if (reason == "DQ")
                        grandPrix.competitorItems[num - 1].FinishStatus = FinishStatus.DQ;
                    else
                        grandPrix.competitorItems[num - 1].FinishStatus = FinishStatus.Unknown;
                    grandPrix.competitorItems[num - 1].FinishStatusString = reason;
                }
                else
                {
                    // A finisher gets the Finished status, and FinishStatusString is not written.
                    grandPrix.competitorItems[num - 1].FinishStatus = FinishStatus.Finished;
                }

                for (int l = 1; l <= laps; l++)
                {
                    // получим секцию времени соответствующего круга
                    string lapSection = ExtractSection(competitorSection, string.Format("[Lap {0:000}]", l));
                    // загрузим информацию о круге
                    Lap lap = ParseRaceLap(lapSection, grandPrix.competitorItems[num - 1]);

                    grandPrix.competitorItems[num - 1].raceLapItems.Add(lap);
                }
            }

            return race;
        }

		// загрузка гоночного круга
		static private Lap ParseRaceLap(string lapSection, Competitor competitor)
        {
            Regex regexp;

			// These patterns are unanchored too; the LapTime pattern does not match inside
			// "LapStartTime", because the text between "Lap" and "Time" differs.
			regexp = new Regex("Position\\s*=\\s*`(?<position>\\d+)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchPosition = regexp.Match(lapSection);

			regexp = new Regex("LapStartTime\\s*=\\s*`(?<start>\\d+(\\.\\d+)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchStartTime = regexp.Match(lapSection);

			regexp = new Regex("LapTime\\s*=\\s*`(?<laptime>\\d+(\\.\\d+)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchLapTime = regexp.Match(lapSection);

			regexp = new Regex("Sector1\\s*=\\s*`(?<sector1>(\\d+(\\.\\d+)?)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchSector1 = regexp.Match(lapSection);

			regexp = new Regex("Sector2\\s*=\\s*`(?<sector2>(\\d+(\\.\\d+)?)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchSector2 = regexp.Match(lapSection);

			regexp = new Regex("Sector3\\s*=\\s*`(?<sector3>(\\d+(\\.\\d+)?)?)`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchSector3 = regexp.Match(lapSection);

			// With IgnoreCase, "true" or "False" is accepted, and the later comparison is
			// case-insensitive as well.
			regexp = new Regex("Accurate\\s*=\\s*`(?<accurate>(TRUE|FALSE))`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchAccurate = regexp.Match(lapSection);

			regexp = new Regex("Pit\\s*=\\s*`(?<pit>(TRUE|FALSE))`",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match matchPit = regexp.Match(lapSection);

			// создание круга по данным секций в log-файле
			if (matchSector1.Success && matchSector2.Success && matchSector3.Success &&
                matchPosition.Success && matchStartTime.Success && matchLapTime.Success &&
                matchAccurate.Success && matchPit.Success)
			{
				// создание круга по данным секций в log-файле
				Lap lap = new Lap(competitor);

                // All eight keys matched, so each value can be parsed without further checks,
                // using the same separator swap as in qualification.
                lap.position = int.Parse(matchPosition.Result("${position}"));
                lap.startTime = Double.Parse(matchStartTime.Result(
					"${start}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                lap.time = Double.Parse(matchLapTime.Result(
					"${laptime}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                string strSec1 = matchSector1.Result(
					"${sector1}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                string strSec2 = matchSector2.Result(
					"${sector2}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                string strSec3 = matchSector3.Result(
					"${sector3}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                lap.sectors[0] = strSec1.Length > 0 ? Double.Parse(strSec1) : 0;
                lap.sectors[1] = strSec2.Length > 0 ? Double.Parse(strSec2) : 0;
                lap.sectors[2] = strSec3.Length > 0 ? Double.Parse(strSec3) : 0;

                lap.accurate = string.Compare(matchAccurate.Result("${accurate}"), "True", true) == 0;
                lap.pit = string.Compare(matchPit.Result("${pit}"), "True", true) == 0;
                // A pit lap gets the shared pit label as its comment.
                if (lap.pit)
                    lap.comment = DB.STRING_LapLabelPit;

				return lap;
			}
			else
			{
				// некорректный круг
				Lap lap = new Lap(competitor);
                // A lap missing any key is still appended, so lap numbering stays in step, but it
                // is marked inaccurate and carries no parsed values.
                lap.accurate = false;
				return lap;
			}
		}

        /// <summary>
        /// Each call takes its championship and texts from the given context and returns that same
        /// championship after every text has been parsed in list order; an exception on any text
        /// ends the loop.
        /// </summary>
        public Championship ConvertToChampionship(NativePluginContext localContext)
        {
            context = localContext;
            championship = context.championship;
            // Each string in this list is passed directly to ParseCommonFormat as the text to
            // parse.
            List<string> fileNames = context.fileNames;

            for (int i = 0; i < fileNames.Count; i++)
            {
                ParseCommonFormat(fileNames[i]);
            }
            
            return championship;
        }

		// выделяет секцию из строки, в соответствии с указанным маркером начала; выбрасывает exception: 
        // при отсутствии искомой секции или некорректном наборе маркеров начала и конца секции
		static private string ExtractSection(string source, string begin)
		{
			// определяем позиции маркеров начала и конца
			int i1 = source.IndexOf(begin);
			// IndexOf finds the first occurrence, so a repeated begin marker only ever yields its
			// first section.
			if (i1 == -1)
			{
				throw new Exception("Section `" + begin + "` not found.");
			}

            // The returned text starts just after the begin marker, so the marker itself is
            // excluded.
            i1 += begin.Length;
			// The end marker is the begin marker with '/' after the bracket: "[Lap 003]" gives
			// "[/Lap 003]". It is also searched from the start of source, not from the begin
			// marker.
			string end = begin.Insert(1, "/");
			int i2 = source.IndexOf(end);
			if (i2 == -1)
			{
				throw new Exception("Section `" + begin + "` never ends.");
			}

			// возвращаем выделенную секцию
			return source.Substring(i1, i2 - i1);
		}
    }
}
