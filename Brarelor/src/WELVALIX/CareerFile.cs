/*
 * Turns a career text made of [PLAYERTRACKSTAT] sections into CareerEntry records and answers
 * lookups by track and car. The constructor splits the text on that marker. ParseCareerSection
 * reads each key through ExtractValue, then resolves the track through TrackRepository and the car
 * through DB.championship. Sections whose lap count or best time fail to parse are dropped, and
 * the lookups scan the list in file order.
 */
namespace Brarelor.WELVALIX {
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Globalization;

    internal class CareerFile {
        private List<CareerEntry> entries;

        internal CareerFile( string careerFileContent ) {
            this.entries = new List<CareerEntry>();
            this.ParseCareerData( careerFileContent );
        }

        internal CareerEntry this[Track track, Car car] {
            get {
                foreach ( CareerEntry c in this.entries ) {
                    if ( c.track == track ) {
                        if ( c.car == car ) {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        private void ParseCareerData( string careerFileContent ) {
            string[] items = careerFileContent.Split( new string[] { "[PLAYERTRACKSTAT]" }, StringSplitOptions.RemoveEmptyEntries );
            // The first piece of the split is never parsed; a section that returns null is left
            // out rather than reported.
            for ( int i = 1; i < items.Length; i++ ) {
                CareerEntry ce = ParseCareerSection( items[i] );
                if ( ce != null ) {
                    this.entries.Add( ce );
                }
            }
        }

        private CareerEntry ParseCareerSection( string section ) {
            // [PLAYERTRACKSTAT]
            // TrackName=Australia-Phillip Island
            // CarDescription=AUDI_R8_LMS_ULTRA
            // TotalNumLaps=40 
            // BestLapTime=110.03
            CareerEntry entry = new CareerEntry();

            string value = ExtractValue( "TrackName", section );
            // An unknown track name is registered through AddNewTrack, with -1.0 passed as its
            // second argument.
            entry.track = TrackRepository.GetTrackByShortName( value );
            if ( entry.track == null ) {
                entry.track = TrackRepository.AddNewTrack( value, -1.0 );
            }
            string carDescription = ExtractValue( "CarDescription", section );
            // Any casing of the spaced Corvette name becomes "CHEVROLET_CORVETTE" before the car
            // lookup; other descriptions pass through unchanged as both name arguments.
            if ( carDescription.ToUpper() == "CHEVROLET CORVETTE" ) {
                carDescription = "CHEVROLET_CORVETTE";
            }
            entry.car = DB.championship.GetCarByName( carDescription, carDescription, "" );
            string laps = ExtractValue( "TotalNumLaps", section );
            int l;
            // A missing key yields "" from ExtractValue, which fails TryParse, so the section
            // returns null and is skipped.
            if ( Int32.TryParse( laps, out l ) ) {
                entry.lapCount = l;
            } else {
                return null;
            }
            // The dot is swapped for the current culture's decimal separator so the
            // culture-dependent TryParse reads it, e.g. "110.03" becomes "110,03" under a comma
            // culture and parses to 110.03.
            string time = ExtractValue( "BestLapTime", section ).Replace( ".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator );
            double t;
            if ( Double.TryParse( time, out t ) ) {
                entry.time = t;
            } else {
                return null;
            }
            return entry;
        }

        private string ExtractValue( string parameter, string section ) {
            // Multiline anchors ^ and $ to each line, and IgnoreCase accepts any casing of the
            // key. Only the first matching line counts. The greedy group keeps trailing spaces,
            // e.g. "TotalNumLaps=40 " yields "40 ", which Int32.TryParse still accepts.
            Regex pattern = new Regex( "^\\s*" + parameter + "\\s*=\\s*(?<value>.*)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline );
            Match m = pattern.Match( section.Replace( "\r", "" ) ); // Regex system does not handle "new line" as "^$" very well. Best to replace "\r\n" with or just "\n". Keep "\n"
            if ( m.Success ) {
                return m.Result( "${value}" );
            } else {
                return "";
            }
        }

        /// <summary>
        /// Returns the first entry matching both track and car, the same result as the indexer, or
        /// null if none matches.
        /// </summary>
        internal CareerEntry GetFastestCarTime( Track track, Car car ) {
            foreach ( CareerEntry ce in this.entries ) {
                if ( (ce.track == track) & (ce.car == car) ) {
                    return ce;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the lowest time among entries on the track whose car has the given class. Strict
        /// &lt; keeps the earlier entry on a tie, e.g. times 110.5, 109.9, 109.9 pick the second;
        /// null means no entry matched.
        /// </summary>
        internal CareerEntry GetFastestClassTime( Track track, string carClass ) {
            CareerEntry ce = null;
            foreach ( CareerEntry e in this.entries ) {
                if ( e.track == track & e.car.carClass == carClass ) {
                    if ( ce == null ) {
                        ce = e;
                    } else {
                        if ( e.time < ce.time ) {
                            ce = e;
                        }
                    }
                }
            }
            return ce;
        }
    }
}
