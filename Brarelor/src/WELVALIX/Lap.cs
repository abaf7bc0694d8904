using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// One lap of a competitor in qualifying or the race. Times are in seconds.
	/// </summary>
	public class Lap
	{
		public Competitor competitor;
		public double time;
		public double startTime;
		public double[] sectors = new double[3];
		public int position;
		/// <summary>
		/// True unless a converter could not place the lap exactly in the lap sequence.
		/// </summary>
		public bool accurate = true;
		public bool pit;
		public bool calculated;
		public bool cut;
		public string comment = "";

		/// <summary>
		/// "m:ss.fff" as the logs write lap times; the minutes may be left out.
		/// </summary>
		private static readonly Regex stringToDoubleRegex = new Regex(
			@"^\s*(?:(?<min>[0-9]+):)?(?<sec>[0-9]+(?:\.[0-9]+)?)\s*$",
			RegexOptions.Compiled);

		public Lap(Competitor competitor)
		{
			this.competitor = competitor;
		}

		/// <summary>
		/// Orders the slowest lap first, so a list sorted with it holds at index 0 the lap that a
		/// faster one replaces.
		/// </summary>
		public static int CompareByTime(Lap x, Lap y)
		{
			return y.time.CompareTo(x.time);
		}

		/// <summary>
		/// Parses "m:ss.fff" into seconds, e.g. "1:45.500" gives 105.5. Unparseable text returns
		/// 1000000, which sorts after any real time, as Race.RaceTimeStringToDouble does.
		/// </summary>
		public static double TimeStringToDouble(string time)
		{
			Match m = stringToDoubleRegex.Match(time);
			if (!m.Success)
				return 1000000;
			int min = m.Groups["min"].Success ? int.Parse(m.Result("${min}")) : 0;
			return double.Parse(m.Result("${sec}"), CultureInfo.InvariantCulture) + 60 * min;
		}

		/// <summary>
		/// Inverse of TimeStringToDouble: 105.5 becomes "1:45.500".
		/// </summary>
		public static string TimeDoubleToString(double time)
		{
			string sign = time < 0 ? "-" : "";
			time = Math.Abs(time);
			int mins = (int)(time / 60.0);
			double secs = time - mins * 60;
			return sign + mins.ToString("0") + ":" + secs.ToString("00.000", CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return TimeDoubleToString(time);
		}
	}
}
