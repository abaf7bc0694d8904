/*
 * Converts Common Format XML event logs into grand prix entries of a championship. The converter
 * loads each file into an XmlDocument and adds a new GrandPrix to the championship. ParseGrandPrix
 * then fills it in a fixed order: event info, competitors, qualification, race. The two fields
 * hold the championship and the grand prix being built, and every parse method writes into that
 * shared grand prix, so the parsers must run one file at a time. Qualification and race laps are
 * attached to competitors by index, so competitors must be parsed before any laps.
 */
using System;
using System.IO;
using System.Globalization;
using Brarelor;
using Brarelor.WELVALIX;

using System.Xml;


namespace Plugin_CF2
{
    public class CommonFormat2Converter : INativeConverter, ILogConverter
    {
        /// <summary>
        /// Set from the context at the start of each conversion and used to look up drivers and
        /// cars shared across files.
        /// </summary>
        Championship championship;

        /// <summary>
        /// The grand prix for the file being parsed; it is replaced for each file, and every Parse
        /// method reads or writes this one instance.
        /// </summary>
        GrandPrix grandPrix;


        /// <summary>
        /// Every file name gives one grand prix, in the order of the list. Any parse error ends the
        /// loop, leaving the grand prix already added for that file in the championship.
        /// </summary>
        public void ConvertToChampionship(NativePluginContext context)
        {
            championship = context.championship;

            foreach (string fileName in context.fileNames)
            {
                XmlReader xmlReader = XmlReader.Create(fileName);

                XmlDocument xml = new XmlDocument();
                xml.Load(xmlReader);

                // The document already holds the whole tree after Load, so the reader can be
                // closed before parsing.
                xmlReader.Close();

                // The grand prix is added to the championship before parsing, so it stays in the
                // list even if parsing this file throws.
                grandPrix = new GrandPrix(championship);
                championship.grandPrixItems.Add(grandPrix);

                ParseGrandPrix(xml);
                // As the other converters do, before the grand prix is listed or shown.
                grandPrix.CalculateAdditionalInformation();
            }

        }


        /// <summary>
        /// The match ignores case: "Race.CF.XML" is accepted, while "race.xml" is not.
        /// </summary>
        public bool IsSupportedLogFile(string fileName)
        {
            return fileName.ToLower().EndsWith(".cf.xml");
        }

        public string GetAboutInfo()
        {
            return "Common Format 2 (v0.1)";
        }

        /// <summary>
        /// No setup is needed; the directory argument is not used.
        /// </summary>
        public void Initialize(string dir)
        {
        }

        /// <summary>
        /// Reads the game, event type and track. A missing Game, Type or Track element, or a
        /// missing attribute on them, makes the InnerText access throw.
        /// </summary>
        private void ParseEventInfo(XmlNode xml)
        {
            XmlNode node = xml.SelectSingleNode("/EventLog/EventInfo/Game");
            string gameName = node.Attributes["name"].InnerText;
            string gameVersion = node.Attributes["version"].InnerText;

            grandPrix.game = gameName;
            grandPrix.gameVersion = gameVersion;


            node = xml.SelectSingleNode("/EventLog/EventInfo/Type");
            // The type is lower-cased before the switch, so "Online" or "ONLINE" both give
            // EventType.Online.
            string eventTypeStr = node.InnerText.ToLower();

            switch (eventTypeStr)
            {
                case "online":
                    grandPrix.type = EventType.Online;
                    break;

                case "offline":
                    grandPrix.type = EventType.Offline;
                    break;

                default:
                    grandPrix.type = EventType.Unknown;
                    break;
            }


            node = xml.SelectSingleNode("/EventLog/EventInfo/Track");
            string trackName = node.Attributes["name"].InnerText;
            string trackLengthStr = node.Attributes["length"].InnerText;
            string trackCountryStr = node.Attributes["country"].InnerText;
            // Invariant culture means the length must use a dot as the decimal separator: "4.574"
            // parses to 4.574 under any system locale.
            double trackLength = double.Parse(trackLengthStr, CultureInfo.InvariantCulture);
            // Tracks are shared through the repository, so a known track is reused and only its
            // unset length and country are filled from this file.
            Track track = TrackRepository.GetTrackByFullName(trackName);

            if (track == null)
            {
                track = TrackRepository.AddNewTrack(trackName, trackLength);
            }
            // A negative length on a known track is taken as unset and filled from this file.
            else if (track.length < 0)
            {
                track.length = trackLength;
            }

            // A country already set on the track wins over the one in this file.
            if (track.countryName == "")
            {
                track.countryName = trackCountryStr;
            }

            grandPrix.track = track;
        }

        /// <summary>
        /// Each child of Competitors becomes one competitor, added to the grand prix in document
        /// order before its fields are read.
        /// </summary>
        private void ParseCompetitors(XmlNode xml)
        {
            XmlNode node = xml.SelectSingleNode("/EventLog/Competitors");

            foreach (XmlNode child in node.ChildNodes)
            {
                Competitor competitor = new Competitor(grandPrix);
                grandPrix.competitorItems.Add(competitor);


                // Each of these child elements is required; a missing one makes the indexer return
                // null and the InnerText access throw.
                string driverName = child["Name"].InnerText;
                string teamName = child["Team"].InnerText;
                string carName = child["Vehicle"].InnerText;
                string carNumber = child["VehicleNumber"].InnerText;
                string carClass = child["VehicleClass"].InnerText;
                string finishStatusStr = child["FinishStatus"].InnerText;

                string lapsStr = child["Laps"].InnerText;
                string raceDurationStr = child["RaceDuration"].InnerText;
                string startPositionStr = child["StartPosition"].InnerText;
                string ballastStr = child["Ballast"].InnerText;
                string penaltyStr = child["Penalty"].InnerText;

                // Drivers and cars are resolved through the championship, so the same name in
                // several files maps to whatever the championship returns for it.
                Driver driver = championship.GetDriverByName(driverName);
                competitor.driver = driver;
                competitor.team = teamName;
                Car car = championship.GetCarByName(carName, carName, carClass);
                competitor.car = car;
                competitor.carNumber = carNumber;

                // Status text is matched in lower case; any unlisted value, including an empty
                // one, becomes Unknown.
                switch (finishStatusStr.ToLower())
                {
                    case "finished":
                        competitor.FinishStatus = FinishStatus.Finished;
                        break;

                    case "dq":
                        competitor.FinishStatus = FinishStatus.DQ;
                        break;

                    case "dnf":
                        competitor.FinishStatus = FinishStatus.DNF;
                        break;

                    case "engine":
                        competitor.FinishStatus = FinishStatus.Engine;
                        break;

                    case "gearbox":
                        competitor.FinishStatus = FinishStatus.Gearbox;
                        break;

                    case "clutch":
                        competitor.FinishStatus = FinishStatus.Clutch;
                        break;

                    case "suspension":
                        competitor.FinishStatus = FinishStatus.Suspension;
                        break;

                    case "breaks":
                        competitor.FinishStatus = FinishStatus.Breaks;
                        break;

                    case "collision":
                        competitor.FinishStatus = FinishStatus.Collision;
                        break;

                    case "enginestalled":
                    case "engine stalled":
                        competitor.FinishStatus = FinishStatus.EngineStalled;
                        break;

                    case "electronics":
                        competitor.FinishStatus = FinishStatus.Electronics;
                        break;

                    case "fuel":
                    case "out of fuel":
                        competitor.FinishStatus = FinishStatus.Fuel;
                        break;

                    default:
                        competitor.FinishStatus = FinishStatus.Unknown;
                        break;
                }
                // As the other converters do, only a finisher counts as one.
                competitor.didFinish = competitor.FinishStatus == FinishStatus.Finished;

                // Laps, start position, ballast and penalty are parsed with the current culture
                // and must be whole numbers; an empty value throws.
                competitor.raceLapsCount = int.Parse(lapsStr);

                // An empty race duration leaves raceDuration at whatever the competitor already
                // holds; any other text must parse with a dot decimal separator, for example
                // "3605.25".
                if (raceDurationStr != "")
                {
                    competitor.raceDuration = double.Parse(raceDurationStr, CultureInfo.InvariantCulture);
                }

                competitor.StartPosition = int.Parse(startPositionStr);
                competitor.ballast = int.Parse(ballastStr);
                competitor.penalty = int.Parse(penaltyStr);

            }
        }

        /// <summary>
        /// A Qualification object is always created, even when the log has none, so later code
        /// finds grandPrix.qualification set.
        /// </summary>
        private void ParseQualification(XmlNode xml)
        {
            grandPrix.qualification = new Qualification(grandPrix);

            XmlNode node = xml.SelectSingleNode("/EventLog/Qualifications/Qualification");
            // An event without qualifying is written as Qualifications count="0" alone (XmlExporter).
            if (node == null) return;
            // The date text is parsed with the current culture's DateTime rules.
            string startDateTimeStr = node["DateTime"].InnerText;
            grandPrix.qualification.start = DateTime.Parse(startDateTimeStr);


            // Each lap element carries a competitor index attribute and the lap time as its text,
            // for example competitor="2" with text "92.418" giving a time of 92.418.
            foreach (XmlNode child in node["Laps"].ChildNodes)
            {
                string competitorStr = child.Attributes["competitor"].InnerText;
                int competitorIndex = int.Parse(competitorStr);
                string lapTimeStr = child.InnerText;
                double lapTime = double.Parse(lapTimeStr, CultureInfo.InvariantCulture);

                // The index goes to the grand prix indexer, which looks the competitor up among
                // those added by ParseCompetitors; the lap is added to that competitor's
                // qualification laps.
                Lap lap = new Lap(grandPrix[competitorIndex]);
                grandPrix[competitorIndex].qualLapItems.Add(lap);

                lap.time = lapTime;
            }

        }

        /// <summary>
        /// Unlike qualification, the race element is required: a missing Races/Race node makes the
        /// DateTime lookup throw.
        /// </summary>
        private void ParseRace(XmlNode xml)
        {
            grandPrix.race = new Race(grandPrix);

            XmlNode node = xml.SelectSingleNode("/EventLog/Races/Race");
            string startDateTimeStr = node["DateTime"].InnerText;
            grandPrix.race.start = DateTime.Parse(startDateTimeStr);


            // Race laps refer to competitors by index, as qualification laps do, and come in lap
            // order for each competitor.
            foreach (XmlNode child in node["Laps"].ChildNodes)
            {
                string competitorStr = child.Attributes["competitor"].InnerText;
                int competitorIndex = int.Parse(competitorStr);
                // The start attribute and the lap time both use the invariant culture, so dot
                // decimals are expected.
                string startTimeStr = child.Attributes["start"].InnerText;
                string lapTimeStr = child.InnerText;
                double startTime = double.Parse(startTimeStr, CultureInfo.InvariantCulture);
                double lapTime = double.Parse(lapTimeStr, CultureInfo.InvariantCulture);

                Lap lap = new Lap(grandPrix[competitorIndex]);
                grandPrix[competitorIndex].raceLapItems.Add(lap);

                lap.startTime = startTime;
                lap.time = lapTime;
                // The flags are written as "1" or "0".
                lap.pit = child.Attributes["pitstop"].InnerText == "1";
                lap.calculated = child.Attributes["calculated"].InnerText == "1";
                lap.accurate = child.Attributes["accurate"].InnerText == "1";
                lap.cut = child.Attributes["cut"].InnerText == "1";
            }

        }
        
        /// <summary>
        /// The order matters: event info sets the track and type, competitors must exist before
        /// qualification and race laps can refer to them by index.
        /// </summary>
        private void ParseGrandPrix(XmlNode xml)
        {

            ParseEventInfo(xml);

            ParseCompetitors(xml);

               ParseQualification(xml);

               ParseRace(xml);

        }
    }
}
