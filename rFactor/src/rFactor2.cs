/*
 * Converts XML race-result logs into grand prix entries of a championship. ConvertToChampionship
 * sorts the file names and pairs each qualification log with a race log that sorts directly after
 * it. Each pair or lone log goes through ParseQualAndRace, which builds a GrandPrix with a new
 * Qualification and Race, fills it from the XML and appends it to championship.grandPrixItems. The
 * championship field is set only by ConvertToChampionship and is used by the competitor lookups,
 * so parsing needs that call first. Subclasses such as ARCA change the root element path, game
 * name and file suffixes through the virtual methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Brarelor;
using Brarelor.WELVALIX;

namespace Plugin_rFactor
{
    public class rFactor2 : INativeConverter, ILogConverter
    {
        /// <summary>
        /// Set at the start of ConvertToChampionship; FillCompectitorInfo and ParseQualAndRace
        /// dereference it.
        /// </summary>
        Championship championship;

        public void ConvertToChampionship(NativePluginContext context)
        {
            championship = context.championship;

            List<string> logfiles = context.fileNames;
            // Sorts context.fileNames itself, since logfiles is the same list. Pairing depends on
            // a qualification log sorting directly before its race, e.g. "x_SQ.xml" then
            // "x_SR.xml".
            logfiles.Sort();

            for (int i = 0; i < logfiles.Count; ++i)  
            {
                // A race reaching this test had no qualification directly before it, because
                // paired races are skipped by ++i below. Files matching neither suffix are ignored
                // but still advance the progress.
                if (IsRace(logfiles[i]))
                {
                    ParseQualAndRace(null, logfiles[i]);
                }
                else if (IsQualification(logfiles[i])) // is qualification file
                {
                    if (i == logfiles.Count - 1) // last file in list
                    {
                        ParseQualAndRace(logfiles[i], null);
                    }
                    else if (IsRace(logfiles[i + 1]))
                    {
                        ParseQualAndRace(logfiles[i], logfiles[i + 1]);
                        // Skips the race log that was just consumed with its qualification.
                        ++i;
                    }
                    else
                    {
                        ParseQualAndRace(logfiles[i], null);
                    }
                }

                if (context.ReportProgress != null)
                {
                    // Multiplying before the integer division keeps precision: min 0, max 100, 4
                    // files, i 1 gives 25. The last report is (n-1)/n of the range, e.g. 75 at i
                    // 3, never maxProgress.
                    context.ReportProgress(context.minProgress + (context.maxProgress - context.minProgress) * i / context.fileNames.Count);
                }
            }
        }
 
        public bool IsSupportedLogFile(string filename)
        {
            return IsRace(filename) || IsQualification(filename);
        }

        public virtual string GetAboutInfo()
        {
            return "rFactor (v2.6)";
        }

        /// <summary>
        /// Needs no setup; the method is empty.
        /// </summary>
        public void Initialize(string dir)
        {
            
        }

        protected virtual string GetGameName()
        {
            return "rFactor";
        }

        private void ParseQualAndRace(string qual, string race)
        {
            GrandPrix grandPrix = new GrandPrix(championship);
            grandPrix.qualification = new Qualification(grandPrix);
            grandPrix.race = new Race(grandPrix);

            if (qual == null && race != null)
            {
                ParseSingleRace(race, grandPrix);                
            }
            else if (qual != null && race == null)
            {
                ParseSingleQualification(qual, grandPrix);                
            }
            else if (qual != null && race != null)
            {
                // The race is parsed first because only ParseRace calls FillGrandPrixInfo and
                // creates the competitors that ParseQualification then matches by driver.
                ParseRace(race, grandPrix);
                ParseQualification(qual, grandPrix);
            }
            
            grandPrix.FixGrandPrixData();
            grandPrix.CalculateAdditionalInformation();
            championship.grandPrixItems.Add(grandPrix);
        }

        /// <summary>
        /// Every parse path reads its session data through this. If the path is absent it returns
        /// null and the following indexing throws.
        /// </summary>
        protected virtual XmlNode GetResultsNode(XmlNode xmlDocument)
        {
            return xmlDocument.SelectSingleNode("/rFactorXML/RaceResults");
        }

        private void ParseQualification(string qual, GrandPrix gp)
        {
            XmlDocument doc = GetXMLDocument(qual);

            gp.qualification.logFile = qual;

            XmlNode results = GetResultsNode(doc);

            // A missing TimeString throws here. DateTime.Parse uses the current culture.
            String start = results["TimeString"].InnerText;
            gp.qualification.start = DateTime.Parse(start);

            XmlNodeList driversNode = doc.GetElementsByTagName("Driver");
            foreach (XmlNode driverNode in driversNode)
            {
                Competitor competitor = new Competitor(gp);
                FillCompectitorInfo(driverNode, competitor);

                bool existsCompetitor = false;
                foreach (Competitor item in gp.competitorItems)
                {
                    // On a match the race competitor is reused and the newly filled one is
                    // discarded, so its qualification laps land on the race entry.
                    if (item.driver == competitor.driver)
                    {
                        competitor = item;
                        existsCompetitor = true;
                        break;
                    }
                }

                // A driver who qualified but is absent from the race log is added as a
                // non-starter.
                if (!existsCompetitor)
                {
                    gp.competitorItems.Add(competitor);
                    competitor.didFinish = false;
                    competitor.FinishStatus = FinishStatus.DNS;
                    competitor.FinishStatusString = "DNS";
                }

                // Replaces any qualification laps the competitor already had.
                List<Lap> qualLaps = GetQualificationLaps(driverNode, competitor);
                competitor.qualLapItems = qualLaps;
            }
        }

        private void ParseRace(string race, GrandPrix gp)
        {
            XmlDocument doc = GetXMLDocument(race);

            FillGrandPrixInfo(doc, gp);

            gp.race.logFile = race;

            XmlNode results = GetResultsNode(doc);

            String start = results["TimeString"].InnerText;
            gp.race.start = DateTime.Parse(start);

            XmlNodeList driversNode = doc.GetElementsByTagName("Driver");
            foreach (XmlNode driverNode in driversNode)
            {
                Competitor competitor = new Competitor(gp);
                FillCompectitorInfo(driverNode, competitor);

                String raceDuration, grid, ballast;
                // A missing PenaltyMass element makes the indexer return null; the resulting
                // exception falls back to a ballast of "0".
                try
                {
                    ballast = driverNode["PenaltyMass"].InnerText;
                }
                catch
                {
                    ballast = "0";
                }

                // The presence of FinishTime alone decides that the driver finished. Without it
                // the duration becomes -1 and the status comes from FinishStatus.
                try
                {
                    raceDuration = driverNode["FinishTime"].InnerText;
                    competitor.FinishStatus = FinishStatus.Finished;
                    competitor.didFinish = true;
                }
                catch
                {
                    raceDuration = "-1";
                    competitor.didFinish = false;

                    // Not guarded: a log lacking both FinishTime and FinishStatus for a driver
                    // throws out of the whole conversion.
                    String finishStatus = driverNode["FinishStatus"].InnerText;
                    if (finishStatus == "DQ")
                    {
                        competitor.FinishStatus = FinishStatus.DQ;
                        competitor.FinishStatusString = "DQ";
                    }
                    else
                    {
                        try
                        {
                            // When a DNF reason is present, only the status string is set from it.
                            // The status enum is set to DNF only when the reason is
                            // missing.
                            string dnfReason = driverNode["DNFReason"].InnerText;
                            competitor.FinishStatusString = dnfReason;
                        }
                        catch
                        {
                            competitor.FinishStatus = FinishStatus.DNF;
                        }
                    }
                }

                // GridPos is required. The log counts from 1 and StartPosition from 0, so GridPos
                // 1 gives StartPosition 0.
                grid = driverNode["GridPos"].InnerText;

                // The log writes a dot as decimal point, so it is swapped for the current
                // culture's separator before parsing. Under a comma culture "5412.3" becomes
                // "5412,3"; "-1" is unaffected.
                competitor.raceDuration = double.Parse(raceDuration.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                competitor.StartPosition = int.Parse(grid) - 1;
                // The cast truncates, so a PenaltyMass of "25.7" gives ballast 25.
                competitor.ballast = (int)double.Parse(ballast.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                List<Lap> raceLaps = GetRaceLaps(driverNode, competitor);
                competitor.raceLapItems = raceLaps;

                // The race path adds every Driver node without a duplicate check.
                gp.competitorItems.Add(competitor);
            }
        }

        private void ParseSingleQualification(string qual, GrandPrix gp)
        {
            XmlDocument doc = GetXMLDocument(qual);

            FillGrandPrixInfo(doc, gp);

            gp.qualification.logFile = qual;

            XmlNode results = GetResultsNode(doc);

            String start = results["TimeString"].InnerText;
            gp.qualification.start = DateTime.Parse(start);
            // With no race log the race start is taken from the qualification.
            gp.race.start = gp.qualification.start;

            XmlNodeList driversNode = doc.GetElementsByTagName("Driver");

            foreach (XmlNode driverNode in driversNode)
            {
                Competitor competitor = new Competitor(gp);
                
                FillCompectitorInfo(driverNode, competitor);

                // Every competitor of a qualification-only event is marked DNF.
                competitor.didFinish = false;
                competitor.FinishStatus = FinishStatus.DNF;

                List<Lap> qualLaps = GetQualificationLaps(driverNode, competitor);
                competitor.qualLapItems = qualLaps;

                gp.competitorItems.Add(competitor);
            }
        }

        private void ParseSingleRace(string race, GrandPrix gp)
        {
            ParseRace(race, gp);
        }

        private static List<Lap> GetQualificationLaps(XmlNode node, Competitor competitor)
        {
            List<Lap> laps = new List<Lap>();

            // Only direct Lap children are read. Lap text that fails to parse, such as empty or
            // non-numeric, is dropped silently, so the list can be shorter than the Lap elements.
            XmlNodeList qualificationLapNodes = node.SelectNodes("Lap");
            foreach (XmlNode qualificationLapNode in qualificationLapNodes)
            {
                String lapTime = qualificationLapNode.InnerText;
                try
                {
                    double qualTime = double.Parse(lapTime.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                    Lap lap = new Lap(competitor);
                    lap.time = qualTime;
                    laps.Add(lap);
                }
                catch
                { 
                }
            }

            return laps;
        }

        private static List<Lap> GetRaceLaps(XmlNode node, Competitor competitor)
        {
            // Laps sets only the initial capacity and must exist. The list count equals the number
            // of Lap children.
            int numberOfLaps = int.Parse(node["Laps"].InnerText);
            List<Lap> laps = new List<Lap>(numberOfLaps);

            XmlNodeList raceLapNodes = node.SelectNodes("Lap");
            foreach (XmlNode raceLapNode in raceLapNodes)
            {
                Lap lap = new Lap(competitor);

                // Unlike qualification, a race lap with an unreadable et or time is kept and
                // flagged inaccurate, so lap indexes stay aligned with the log.
                try
                {
                    double startTime = double.Parse(raceLapNode.Attributes["et"].InnerText.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                    lap.startTime = startTime;
                }
                catch
                {
                    lap.accurate = false;
                }

                try
                {
                    // A missing pit attribute throws and is ignored. Any value other than "1"
                    // leaves pit at the Lap default.
                    string pit = raceLapNode.Attributes["pit"].InnerText;
                    if (pit == "1")
                    {
                        lap.pit = true;
                    }
                }
                catch
                {
                }

                String lapTime = raceLapNode.InnerText;
                try
                {
                    double time = double.Parse(lapTime.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                    lap.time = time;
                }
                catch
                {
                    lap.accurate = false;
                }

                laps.Add(lap);
            }

            return laps;
        }

        private void FillCompectitorInfo(XmlNode node, Competitor competitor)
        {
            String driverName = node["Name"].InnerText;
            // The car is looked up by the CarClass text, and the carClass property of the returned
            // car object is then overwritten with CarType.
            String shortName = node["CarClass"].InnerText;
            String className = node["CarType"].InnerText;
            String carNumber = node["CarNumber"].InnerText;
            String teamName = node["TeamName"].InnerText;

            competitor.driver = championship.GetDriverByName(driverName);
            competitor.car = championship.GetCarByShortName(shortName);
            competitor.car.carClass = className;
            competitor.carNumber = carNumber;
            competitor.team = teamName;
        }

        private void FillGrandPrixInfo(XmlNode xml, GrandPrix gp)
        {
            XmlNode node = GetResultsNode(xml);

            string gameName = GetGameName();
            string gameVersion = node["GameVersion"].InnerText;
            string trackShortName = node["TrackCourse"].InnerText;
            string tracklength = node["TrackLength"].InnerText;
            string session = node["Setting"].InnerText;

            gp.game = gameName;
            gp.gameVersion = gameVersion;

            Track track = TrackRepository.GetTrackByShortName(trackShortName);
            // Length is parsed before the lookup so a new track can be created with it; an
            // existing track also has its length replaced by the log value.
            double length = double.Parse(tracklength.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            if (track == null)
            {
                track = TrackRepository.AddNewTrack(trackShortName, length);
            }

            track.length = length;

            gp.track = track;
            // Setting "Multiplayer" gives a Race event; any other value gives a TestDay.
            gp.type = (session == "Multiplayer" ? EventType.Race : EventType.TestDay);
        }

        private static XmlDocument GetXMLDocument(string filename)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources such as a referenced DTD are not fetched.
            doc.XmlResolver = null;

            try
            {
                doc.Load(filename);
            }
            catch (XmlException)
            {
                // After the first load fails, the raw bytes are rewritten and loaded once more; an
                // XmlException from that second load propagates.
                byte[] data = File.ReadAllBytes(filename);
                MemoryStream stream = new MemoryStream(data.Length);

                for (int i = 0; i < data.Length; i++)
                {
                    // A byte of 128 or more is replaced together with the byte after it by one
                    // '?'. A lone high final byte pushes i past the end, which ends the loop.
                    if (data[i] >= 128)
                    {
                        i++;
                        stream.WriteByte((byte)'?');
                    }
                    else if (data[i] == 38)
                    {
                        stream.WriteByte((byte)'&');
                        stream.WriteByte((byte)'a');
                        stream.WriteByte((byte)'m');
                        stream.WriteByte((byte)'p');
                        stream.WriteByte((byte)';');
                    }
                    else
                    {
                        stream.WriteByte(data[i]);
                    }
                }

                // Writing left the position at the end; without rewinding, Load would read
                // nothing.
                stream.Seek(0, SeekOrigin.Begin);
                doc.Load(stream);
            }


            return doc;
        }

        protected virtual bool IsQualification(string filename)
        {
            // The test ignores case, so "Race_SQ.XML" is treated as qualification.
            return filename.ToLower().EndsWith("sq.xml");
        }

        protected virtual bool IsRace(string filename)
        {
            return filename.ToLower().EndsWith("sr.xml");
        }
    }

    /// <summary>
    /// Reuses all of the parsing and changes only the about text, game name, root element and file
    /// suffixes.
    /// </summary>
    public class ARCA : rFactor2
    {
        #region ILogConverter Members

        public override string GetAboutInfo()
        {
            return "ARCA (v2.6)";
        }

        protected override string GetGameName()
        {
            return "ARCA";
        }

        protected override XmlNode GetResultsNode(XmlNode xmlDocument)
        {
            return xmlDocument.SelectSingleNode("/ARCAXML/RaceResults");
        }

        protected override bool IsQualification(string filename)
        {
            return filename.ToLower().EndsWith("q1.xml");
        }

        protected override bool IsRace(string filename)
        {
            // Pairing still needs the "q1.xml" log to sort directly before its "r1.xml" log.
            return filename.ToLower().EndsWith("r1.xml");
        }

        #endregion
    }
}
