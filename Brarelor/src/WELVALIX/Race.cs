/*
 * Holds one race of a grand prix; lap data is read through the parent's competitor list. Also
 * converts race times between H:MM:SS.fff text and seconds.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Brarelor.WELVALIX
{
    public class Race
    {
        public Lap fastestLap = null;
        public GrandPrix grandPrix = null;
        public string logFile = "";
        public int lapsCount = 0;
        public DateTime start = default(DateTime);
        public StartType startType = StartType.Unknown;
        public Competitor winner = null;

        public Race(GrandPrix parent)
        {
            this.grandPrix = parent;
        }

        /// <summary>
        /// A competitor missing from grandPrix.competitorItems makes IndexOf return -1, and the
        /// list indexer then throws.
        /// </summary>
        public Lap this[Competitor competitor, int lapNo]
        {
            get
            {
                int i = grandPrix.competitorItems.IndexOf(competitor);
                return grandPrix.competitorItems[i].raceLapItems[lapNo];
            }
        }

        public Lap this[int competitorNo, int lapNo]
        {
            get
            {
                return grandPrix.competitorItems[competitorNo].raceLapItems[lapNo];
            }
        }

        private static readonly Regex stringTodoubleRegex = new Regex(
     @"(?<hour>[0-9]+):(?<min>[0-9]+):(?<sec>[0-9]+\.[0-9]+)",
     RegexOptions.Compiled);

        /// <summary>
        /// Example: "1:02:03.5" gives 3.5 + 60 * (2 + 60 * 1) = 3723.5 seconds. Text with no match,
        /// including a time without a fractional part, returns 1000000.
        /// </summary>
        public static double RaceTimeStringToDouble(string time)
        {
            Match m = stringTodoubleRegex.Match(time);
            if (!m.Success)
            {
                return 1000000;
            }
            else
            {
                int hour = int.Parse(m.Result("${hour}"));
                int min = int.Parse(m.Result("${min}"));
                // double.Parse follows the current culture, so the dot is first swapped for that
                // culture's decimal separator.
                double sec = double.Parse(m.Result("${sec}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                return sec + 60 * (min + 60 * hour);
            }
        }

        public static string RaceTimeDoubleToString(double time)
        {
            int hours = (int)(time / 3600.0);
            time -= hours * 3600;
            int mins = (int)(time / 60.0);
            time -= mins * 60;
            double secs = time;

            // This is the inverse of RaceTimeStringToDouble: 3723.5 becomes "1:02:03.500". The
            // comma replace keeps a dot in cultures that format decimals with a comma.
            return hours.ToString("0") + ":" + mins.ToString("00") + ":" + secs.ToString("00.000").Replace(",", ".");
        }
    }
}
