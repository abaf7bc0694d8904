/*
 * Holds one race of a grand prix: start time, lap count, fastest lap, winner, log file and start
 * type. Its indexers reach laps through the parent grand prix's competitor list. Static helpers
 * convert between "h:mm:ss.fff" text and a number of seconds.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Brarelor
{
    public class Race
    {
        public GrandPrix grandPrix;
        public DateTime start;
        public Int32 lapsCount;
        public Lap fastestLap;
        public Competitor winner;
        public String logFile = "";
        public StartType startType = StartType.Unknown;

        private static Regex stringTodoubleRegex;
        
        
        public Race(GrandPrix parent)
        {
            this.grandPrix = parent;
            this.start = new DateTime();
        }

        public Lap this[Competitor competitor, int lapNo]
        {
            get
            {
                // A competitor not in the list gives -1 here, and the list indexer then throws.
                int competitorNo = grandPrix.competitorItems.IndexOf(competitor);
                return grandPrix.competitorItems[competitorNo].raceLapItems[lapNo];
            }
        }
        public Lap this[int competitorNo, int lapNo]
        {
            get { return grandPrix.competitorItems[competitorNo].raceLapItems[lapNo]; }
        }
        
        
        static Race()
        {
            Race.stringTodoubleRegex = new Regex("(?<hour>[0-9]+):(?<min>[0-9]+):(?<sec>[0-9]+\\.[0-9]+)",
                RegexOptions.Compiled);
        }
        public static double RaceTimeStringToDouble(String time)
        {
            // The pattern is not anchored, so the first h:m:s.fraction sequence anywhere in the
            // string is used. The seconds part must contain a decimal point.
            Match m = Race.stringTodoubleRegex.Match(time);
            // Text that does not match gives 1000000 seconds, which is larger than any realistic
            // race time.
            if (!m.Success)
                return 1000000;
            int hour = int.Parse(m.Result("${hour}"));
            int min = int.Parse(m.Result("${min}"));
            double sec = double.Parse (m.Result("${sec}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
            // Example: "1:02:03.5" gives 3.5 + 60 × (2 + 60 × 1) = 3723.5 seconds.
            return sec + 60 * (min + 60 * hour);
        }
        public static string RaceTimeDoubleToString(double time)
        {
            // Example: 3723.5 gives hour 1, leaving 123.5, then min 2, leaving 3.5, so the result
            // is "1:02:03.500". A comma separator is turned back into a dot.
            int hour = (int)(time / (60 * 60));
            time -= hour * 60 * 60;
            int min = (int)(time / 60);
            time -= min * 60;
            double sec = time;
            return hour.ToString("0") + ":" + min.ToString("00") + ":" + sec.ToString("00.000").Replace(",", ".");
        }
    }
}
