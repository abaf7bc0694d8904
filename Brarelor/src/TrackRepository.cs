/*
 * Loads a track list once from a semicolon-separated tracks.csv file, keyed by lowercase short
 * name, and serves lookups that first resolve the championship's track aliases. It also builds a
 * driver's totals and averages over a championship's grands prix, keeping only those that match a
 * simulator, a list of tracks, a list of cars and an inclusive date range.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Brarelor.WELVALIX;

namespace Brarelor
{
    public static class TrackRepository
    {
        /// <summary>
        /// Filled from the dictionary's values after loading, and AddNewTrack appends to both
        /// collections so they hold the same tracks.
        /// </summary>
        internal static List<Track> tracks;

        /// <summary>
        /// Keys are lowercase short names, so lookups must lowercase their input too.
        /// </summary>
        private static Dictionary<string, Track> trackDictionary;

        public static Track GetTrackByShortName(string shortname)
        {
            // The alias is resolved before lowercasing, so an alias in any case maps to its real
            // name, and that name is then lowercased to match the dictionary key.
            string lowerCaseName = RealName(shortname).ToLower();
            if (trackDictionary.ContainsKey(lowerCaseName))
            {
                return trackDictionary[lowerCaseName];
            }
            
            return null;
        }

        public static Track GetTrackByFullName(string fullName)
        {
            // Linear scan comparing lowercased names on both sides; the first match in list order
            // wins.
            string lowerCaseFullName = fullName.ToLower();
            foreach (Track track in tracks)
            {
                if (track.name.ToLower() == lowerCaseFullName)
                {
                    return track;
                }
            }

            return null;
        }

        public static bool Contains(string shortname)
        {
            string lowerCaseName = RealName(shortname).ToLower();
            return trackDictionary.ContainsKey(lowerCaseName);
        }

        /// <summary>
        /// The real name of a track alias of DB.championship, matched ignoring case as car aliases
        /// are; any other name as it stands.
        /// </summary>
        private static string RealName(string name)
        {
            // The first alias group, in dictionary enumeration order, that lists the name decides
            // the result.
            foreach (KeyValuePair<string, List<string>> aliases in DB.championship.trackAliases)
                if (aliases.Value.Exists(a => string.Equals(a, name, System.StringComparison.InvariantCultureIgnoreCase)))
                    return aliases.Key;
            return name;
        }
            
        static TrackRepository()
        {
            // Runs before the first use of the class, so an unreadable file or a repeated short
            // name fails here and surfaces as a TypeInitializationException.
            LoadTracksFromFile(DB.rootDirectory + @"\tracks.csv");

            tracks = new List<Track>(trackDictionary.Values);
        }
        
        public static Track AddNewTrack(string shortName, double length)
        {
            // Lowercased so the key matches what the lookups build; the short name also serves as
            // the full name, and a short name already present makes Add throw.
            shortName = shortName.ToLower();
            Track track = new Track(shortName, shortName, length, "");
            trackDictionary.Add(track.shortName, track);
            tracks.Add(track);

            return track;
        }

        private static void LoadTracksFromFile(string filename)
        {
            trackDictionary = new Dictionary<string, Track>();

            // Carriage returns are removed so that, with Multiline, the trailing $ matches at each
            // \n line end.
            string fileContent = File.ReadAllText(filename).Replace("\r", "");

            // Matches only lines with exactly three fields, and any other line is skipped; the
            // short name is trimmed by the lazy group, and the country may be empty, so " Monza ;
            // Autodromo ; ITA" yields short name "monza".
            Regex r = new Regex(@"^\s*(?<shortname>[^;\n]+?)\s*;\s*(?<fullname>[^;\n]+)\s*;\s*(?<country>[^;\n]*)$", RegexOptions.Multiline);
            foreach (Match m in r.Matches(fileContent))
            {
                string shortName = m.Result("${shortname}").ToLower();
                // Lines whose first field starts with # are treated as comments.
                if (shortName.StartsWith("#"))
                    continue;

                string fullName = m.Result("${fullname}");
                string countryAlpha3 = m.Result("${country}").TrimEnd();
                string countryName = countryAlpha3 == "" ? "" : CountryRepository.GetCountryName(countryAlpha3);

                // Loaded tracks get length -1 here; only AddNewTrack sets a length.
                Track track = new Track(fullName, shortName, -1, countryName);
                track.countryAlpha3 = countryAlpha3;
                trackDictionary.Add(track.shortName, track);
            }
        }
    }

    class Statistics
    {
        /// <summary>
        /// For each grand prix on the given track, only the driver's first entry counts, and it
        /// adds its qualifying laps plus raceLapsCount only when its car is the given one; a
        /// different car makes that grand prix add nothing.
        /// </summary>
        static internal int GetLapsNumber(Driver driver, Car car, Track track, Championship championship)
        {
            int ret = 0;

            foreach (GrandPrix grandPrix in championship.grandPrixItems)
            {
                if (grandPrix.track == track)
                {
                    foreach (Competitor competitor in grandPrix.competitorItems)
                    {
                        if (competitor.driver == driver)
                        {
                            if (competitor.car != car) break;

                            ret += competitor.qualLapItems.Count;
                            ret += competitor.raceLapsCount;
                            break;
                        }
                    }
                }
            }

            return ret;
        }

        internal GroupStatisticsBy grouping;
        internal Driver driver;
        internal Track Track;
        internal Car car;

        internal readonly int totalGrandsPrix;
        internal readonly int totalLaps;
        internal readonly int totalWins;
        internal readonly int totalTop5;
        internal readonly int totalTop10;
        internal readonly int totalPoles;
        internal readonly int totalFastestLaps;
        internal readonly int totalOvertakes;
        internal readonly double averageQualificationPosition;
        /// <summary>
        /// Starts at 200 so the first counted position replaces it; it stays 200 when nothing is
        /// counted.
        /// </summary>
        internal readonly int bestQualificationPosition = 200;
        internal readonly double averageFinishPosition;
        internal readonly int bestFinishPosition = 200;
        internal readonly double distanceTraveled;
        internal readonly int DNFs;

        public Statistics(Championship championship, Driver driver, List<Track> tracks, List<Car> cars,
            System.DateTime since, System.DateTime until, string simulator)
        {
            int totalFinishes = 0;
            int totalQualifications = 0;

            this.driver = driver;
                        
            foreach (GrandPrix grandPrix in championship.grandPrixItems)
            {
                // An empty simulator string accepts every game.
                if ((grandPrix.game != simulator) & (simulator != "")) continue;

                if (!tracks.Contains(grandPrix.track)) continue;

                System.DateTime raceDate = grandPrix.race.start.Date;
                // Only the race's calendar date is compared, so since and until are both
                // inclusive.
                if (raceDate < since || raceDate > until) continue;
                
                foreach (Competitor competitor in grandPrix.competitorItems)
                {
                    if (competitor.driver != driver) continue;
                    // break rather than continue: the driver's entry was found but its car is not
                    // wanted, so the whole grand prix is skipped.
                    if (!cars.Contains(competitor.car)) break;

                    totalGrandsPrix++;
                    totalLaps += competitor.qualLapItems.Count + competitor.raceRealLapsCount;

                    if (grandPrix.qualification.polePosition != null && grandPrix.qualification.polePosition.driver == driver)
                    {
                        totalPoles++;
                    }
                    if (grandPrix.race.winner != null && grandPrix.race.winner.driver == driver)
                    {
                        totalWins++;
                    }
                    if (grandPrix.race.fastestLap != null && grandPrix.race.fastestLap.competitor.driver == driver)
                    {
                        totalFastestLaps++;
                    }

                    distanceTraveled += grandPrix.track.length * (competitor.qualLapItems.Count + competitor.raceLapItems.Count);
                    totalOvertakes += competitor.overtakes;

                    if (!competitor.didFinish) DNFs++;
                    else
                    {
                        // The finishing position is the index in competitorItems plus one, which
                        // takes list order as the finishing order; for example, index 2 gives
                        // third place, counted in both the top 5 and the top 10.
                        int pos = grandPrix.competitorItems.IndexOf(competitor);
                        if (pos + 1 < bestFinishPosition) bestFinishPosition = grandPrix.competitorItems.IndexOf(competitor) + 1;
                        if (pos + 1 <= 5) totalTop5++;
                        if (pos + 1 <= 10) totalTop10++;

                        averageFinishPosition += grandPrix.competitorItems.IndexOf(competitor) + 1;
                        totalFinishes++;
                    }

                    // Without qualifying laps, the qualification figures skip this grand prix,
                    // though its race figures are already counted.
                    if (competitor.qualLapItems.Count <= 0) break;

                    // The qualifying position is the index in qualification.positions plus one.
                    if (grandPrix.qualification.positions.IndexOf(competitor) + 1 < bestQualificationPosition)
                        bestQualificationPosition = grandPrix.qualification.positions.IndexOf(competitor) + 1;

                    averageQualificationPosition += grandPrix.qualification.positions.IndexOf(competitor) + 1;
                    totalQualifications++;
                    break;
                }
            }

            // The sums become means, for example finishes 1, 3 and 5 give 9 / 3 = 3; they are set
            // to 0 when nothing was counted, to avoid dividing by zero.
            if (totalFinishes > 0) averageFinishPosition /= totalFinishes;
            else averageFinishPosition = 0;
            
            if (totalQualifications > 0) averageQualificationPosition /= totalQualifications;
            else averageQualificationPosition = 0;
        }
    }
}
