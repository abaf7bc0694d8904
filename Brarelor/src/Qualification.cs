/*
 * Holds a grand prix's qualifying session: start times, an optional second session, the pole
 * sitter, ordered positions, fastest lap and log file names. Both indexers fetch a lap from a
 * competitor's qualLapItems in the owning GrandPrix.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using Brarelor.WELVALIX;

namespace Brarelor {
    public class Qualification {
        public GrandPrix grandPrix;
        public bool twoQualifications;
        public System.DateTime start;
        public System.DateTime start2;
        public Competitor polePosition;
        public List<Competitor> positions;
        internal int maxLaps;
        public Lap fastestLap;
        public Qualification(GrandPrix parent) {
            grandPrix = parent;
            positions = new List<Competitor>();
            start = new System.DateTime();
        }
        public Lap this[Competitor competitor, int lapNo] {
            get {
                // Finds the competitor's index in the grand prix list and then reads back through
                // that index.
                int index = grandPrix.competitorItems.IndexOf(competitor);
                return grandPrix.competitorItems[index].qualLapItems[lapNo];
            }
        }
        public Lap this[int competitorNo, int lapNo] {
            get {
                // Here the caller passes the competitor's position in grandPrix.competitorItems
                // directly.
                return grandPrix.competitorItems[competitorNo].qualLapItems[lapNo];
            }
        }
        public string logFile = "";
        public string logFile2 = "";
    }
}
