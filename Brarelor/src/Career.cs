/*
 * Reads a player-stats text file in which each section starts with [PLAYERTRACKSTAT], and turns
 * each section into a CareerEntry holding a track, car, lap count and best lap time. Values are
 * pulled out by key with a line-anchored regex. Tracks not yet in TrackRepository are added on the
 * fly. Sections whose lap count or time does not parse are dropped. The parsed entries can then be
 * looked up by track and car, or by track and car class to find the fastest time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
namespace Brarelor {
    internal class CareerItemData : IComparable
    {
         internal Track track;
        internal Car car;
        internal int laps;
        internal double laptime;
        internal int calcLaps;
        internal double calcLaptime;
        internal string text;
        internal string textToAdd;
        internal double referenceLaptime;
        internal CareerItemFlag flag = CareerItemFlag.NormalItem;
        #region IComparable Members

        /// <summary>
        /// Orders items by track name with a culture-sensitive string comparison, so sorting a list
        /// of these groups it alphabetically by track.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return string.Compare(track.name, (obj as CareerItemData).track.name);
        }


        #endregion
    }
    internal class CareerEntry {
        internal Track track;
        internal Car car;
        internal double time;
        internal int lapCount;
    }
    internal class CareerFile {
        private List<CareerEntry> entries;

        internal CareerFile(string careerFileContent) {
            entries = new List<CareerEntry>();
            ParseCareerData(careerFileContent);
        }

        private void ParseCareerData(string careerFileContent) {
            // Split up the personaldata file on each line starting with [PLAYERTRACKSTAT] into one section per track
            string content = careerFileContent;
            string[] sections = content.Split(new string[] { "[PLAYERTRACKSTAT]" }, StringSplitOptions.RemoveEmptyEntries);
            // And process each section
            for (int s = 1; s < sections.Length; s++ ) {
                CareerEntry entry = ParseCareerSection(sections[s]);
                if (entry != null) entries.Add(entry);
            }
        }

        private CareerEntry ParseCareerSection(string section) {
            CareerEntry careerEntry = new CareerEntry();

            // Extract track name and check if we actually have this track in the repository
            string trackName = ExtractValue("TrackName", section);
            careerEntry.track = TrackRepository.GetTrackByShortName(trackName);
            // An unknown track name is added with -1.0 as its second argument, so the entry still
            // gets a Track object.
            if (careerEntry.track == null) {
                // Add a track to the repository if it isn't there
                careerEntry.track = TrackRepository.AddNewTrack(trackName, -1.0);
            }

            // Also check if we have this car
            string carName = ExtractValue("CarDescription", section);
            // The car name is rewritten to the underscore form before lookup; the comparison
            // ignores case.
            if (carName.ToUpper() == "CHEVROLET CORVETTE") carName = "CHEVROLET_CORVETTE";
            careerEntry.car = DB.championship.GetCarByName(carName, carName, "");

            // Set the number of laps (section is skipped if absent)
            string lapCount = ExtractValue("TotalNumLaps", section);
            int lapCountResult;
            if (int.TryParse(lapCount, out lapCountResult)) {
                careerEntry.lapCount = lapCountResult;
            } else {
                return null;
            }

            // Set the laptime (section is skipped if absent)
            string time = ExtractValue("BestLapTime", section).Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            double timeResult = 0.0;
            if (double.TryParse(time, out timeResult)) {
                careerEntry.time = timeResult;
            } else {
                return null;
            }

            return careerEntry;
        }
        
        private string ExtractValue(string parameter, string section) {
            // Matches "key = value" on any line, ignoring case. The capture takes the rest of the
            // line after the equals sign and any spaces. The parameter is inserted into the
            // pattern as is.
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("^\\s*" + parameter + "\\s*=\\s*(?<value>.*)\\s*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            // Carriage returns are removed first, so a value on a CRLF line does not end with
            // '\r'.
            System.Text.RegularExpressions.Match rxMatch = rx.Match(section.Replace("\r", ""));
            if (rxMatch.Success) {
                return rxMatch.Result("${value}");
            }

            // A missing key yields "". For the lap count and lap time, this makes TryParse fail
            // and the section is dropped.
            return "";
        }

        /// <summary>
        /// Matches by reference on both track and car and returns the first entry found, or null.
        /// </summary>
        internal CareerEntry this[Track track, Car car] {
            get {
                foreach (CareerEntry entry in entries) {
                    if (entry.track == track && entry.car == car) return entry;
                }
                return null;
            }
        }

        internal CareerEntry GetFastestCarTime(Track track, Car car) {
            foreach (CareerEntry entry in entries) {
                // Returns the first entry for this track and car without comparing times. Its
                // result is the same as the indexer's.
                if (entry.track == track & entry.car == car) return entry;
            }

            return null;
        }

        internal CareerEntry GetFastestClassTime(Track track, string carClass) {
            CareerEntry fastestEntry = null;
            foreach (CareerEntry entry in entries) {
                // Keeps the entry with the smallest time for this track and class. On a tie the
                // earlier entry stays. The result is null if nothing matches.
                if (entry.track == track & entry.car.carClass == carClass) {
                    if (fastestEntry == null) fastestEntry = entry;
                    else if (entry.time < fastestEntry.time) fastestEntry = entry;
                }
            }

            return fastestEntry;
        }
    }
}
