/*
 * Report plugin that renders one grand prix's classification through a text template and writes it
 * to eventN.php on the desktop. Export loads the template, a points table and driver profiles from
 * the plugin's working directory, then cuts the template into a head, a per-driver section and a
 * tail around the section markers. The driver section is repeated once per competitor in result
 * order, its markers filled with race data and profile values. GetProfileValue looks fields up by
 * driver alias, falling back to a "default" profile and then to a supplied value; profiles and
 * points are rebuilt on each Export call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Brarelor.WELVALIX {
  class BrareLorResults : ReportPlugin {
    /// <summary>
    /// Driver profiles keyed by alias, filled by Export from DriverProfiles.txt; an entry under
    /// "default", if present, serves every driver without its own.
    /// </summary>
    private Dictionary<string, DriverProfile> profiles;
    /// <summary>
    /// Points per finishing place, index 0 being the winner's.
    /// </summary>
    private List<int> points;

    public override string GetAboutInfo() {
      return "simleague.example event results (v1.3a)";
    }

    public override string GetButtonCaption() {
      try {
        // The caption is the trimmed text of ButtonName.txt in the plugin folder; if reading
        // fails, the folder's own name is used.
        TextReader textReader = new StreamReader(workingDirectory + "\\ButtonName.txt");
        string s = textReader.ReadToEnd().Trim();
        textReader.Close();
        return s;
      } catch {
        return Path.GetFileName(workingDirectory);
      }
    }

    /// <summary>
    /// Placeholders replaced in each copy of the driver section; the two section markers only
    /// delimit that section and are dropped from the output.
    /// </summary>
    private const string markerBallast = "<!-- Ballast -->";
    private const string markerCar = "<!-- Car -->";
    private const string markerCountry = "<!-- Country -->";
    private const string markerDriver = "<!-- Driver -->";
    private const string markerDriverSectionBegin = "<!-- DriverSectionBegin -->";
    private const string markerDriverSectionEnd = "<!-- DriverSectionEnd -->";
    private const string markerFastestLap = "<!-- FastestLap -->";
    private const string markerFlag = "<!-- Flag -->";
    private const string markerLaps = "<!-- Laps -->";
    private const string markerPoints = "<!-- Points -->";
    private const string markerPosition = "<!-- Position -->";
    private const string markerQualLapTime = "<!-- QualLapTime -->";
    private const string markerRaceTime = "<!-- RaceTime -->";
    private const string markerTeam = "<!-- Team -->";

    /// <summary>
    /// An alias with no profile falls back to "default"; if that is missing too, or the profile
    /// gives null for the parameter, defaultValue is returned. E.g. alias "Bob" with no entry and a
    /// default profile lacking "team" yields the competitor's own team.
    /// </summary>
    private string GetProfileValue(string alias, string parameter, string defaultValue) {
      if (!profiles.ContainsKey(alias)) alias = "default";
      if (profiles.ContainsKey(alias)) {
        string res = profiles[alias][parameter];
        if (res != null) return res;
      }
      return defaultValue;
    }

    public override Image GetButtonImage() {
      try {
        // The button gets no image when ButtonImage.png is missing or unreadable.
        return Image.FromFile(workingDirectory + "\\ButtonImage.png");
      } catch (Exception) {
        return null;
      }
    }

    public override ReportPluginCapabilities GetCapatibilities() {
      ReportPluginCapabilities res = new ReportPluginCapabilities();
      res.supportMultipleActions = false;
      return res;
    }

    public override void Export(ReportPluginContext context) {
      string template = "";
      TextReader textReader;
      try {
        // plugin_brarelor_template.txt is tried first, then Template.txt; if both fail the
        // template stays an empty string.
        textReader = new StreamReader(workingDirectory + "\\plugin_brarelor_template.txt", Encoding.Default);
        template = textReader.ReadToEnd();
        textReader.Close();
      } catch {
        try {
          textReader = new StreamReader(workingDirectory + "\\Template.txt", Encoding.Default);
          template = textReader.ReadToEnd();
          textReader.Close();
        } catch {
        }
      }

      points = new List<int>();
      try {
        textReader = new StreamReader(workingDirectory + "\\Points.txt", Encoding.Default);
        // Lines that do not parse as integers are skipped, so Points.txt may hold blank lines or
        // notes; if the file cannot be read, the 10-8-6-5-4-3-2-1 table is used instead.
        while (!(textReader.Peek() == -1)) {
          string s = textReader.ReadLine().Trim();
          int i;
          if (int.TryParse(s, out i)) points.Add(i);
        }
        textReader.Close();
      } catch {
        points.Clear();
        points.AddRange(new int[] { 10, 8, 6, 5, 4, 3, 2, 1 });
      }

      textReader = new StreamReader(workingDirectory + "\\DriverProfiles.txt", Encoding.Default);
      string raws = textReader.ReadToEnd();
      textReader.Close();
      // Profiles are separated by '~'; a chunk starting with '#' is a comment, and a chunk for
      // which DriverProfile yields no alias is skipped.
      string[] raw = raws.Split('~');
      profiles = new Dictionary<string, DriverProfile>();
      foreach (string s in raw) {
        if (s.StartsWith("#")) continue;
        string alias;
        DriverProfile dp = new DriverProfile(s.Trim(), out alias);
        if (alias == null) continue;
        // On a duplicate alias the user decides: OK lets the later entry replace the earlier one,
        // Cancel ends the whole export before any file is written.
        if (profiles.ContainsKey(alias)) {
          if (MessageBox.Show("'" + alias + "' alias duplication found. This entry will be used:\n" + s.Replace("\n\n", "\n") + "\n Proceed?",
            "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Cancel) return;
          profiles.Remove(alias);
          profiles.Add(alias, dp);
        } else {
          profiles.Add(alias, dp);
        }
      }
      // The template needs both section markers, begin before end: the head is the text before the
      // begin marker, the driver section lies between the markers, the tail follows the end
      // marker.
      int iDriverSectionBegin = template.IndexOf(markerDriverSectionBegin);
      int iDriverSectionEnd = template.IndexOf(markerDriverSectionEnd);
      string txtHead = template.Substring(0, iDriverSectionBegin);
      string txtDriver = template.Substring(iDriverSectionBegin + markerDriverSectionBegin.Length, iDriverSectionEnd - (iDriverSectionBegin + markerDriverSectionBegin.Length));
      string txtTail = template.Substring(iDriverSectionEnd + markerDriverSectionEnd.Length, template.Length - (iDriverSectionEnd + markerDriverSectionEnd.Length));

      string txtReport = txtHead;
      GrandPrix grandPrix = context.grandPrix;
      // Competitors come in result order, so n + 1 is the printed position and n also indexes the
      // points table.
      for (int n = 0; n < grandPrix.competitorsCount; n++) {
        Competitor competitor = grandPrix[n];
        string positionString = (n + 1).ToString();
        string alias = competitor.driver.ToString();
        string driver = GetProfileValue(alias, "realname", competitor.driver.ToString());
        string team = GetProfileValue(alias, "team", competitor.team);
        string qualFastestLap = competitor.qualFastestLap == null ? "-" : competitor.qualFastestLap.ToString();
        string raceFastestLap = competitor.raceFastestLap == null ? "-" : competitor.raceFastestLap.ToString();
        string laps = competitor.raceLapItems.Count.ToString();
        string car = competitor.car.ToString();
        string raceTime;
        // Non-finishers show their finish status, the winner the total race time, lead-lap
        // finishers the gap to the winner, and lapped finishers the laps down: 58 of 60 laps gives
        // "+2 laps", 59 gives "+1 lap".
        if (!competitor.didFinish) {
          raceTime = competitor.FinishStatusString;
        } else {
          if (competitor == grandPrix.race.winner) {
            raceTime = Lap.TimeDoubleToString(competitor.raceDuration);
          } else {
            if (competitor.raceLapItems.Count == grandPrix.race.lapsCount & competitor.didFinish) {
              raceTime = "+" + Lap.TimeDoubleToString(competitor.raceDuration - grandPrix.race.winner.raceDuration);
            } else {
              int lap = grandPrix.race.lapsCount - competitor.raceLapItems.Count;
              raceTime = "+" + (lap) + (lap > 1 ? " laps" : " lap");
            }
          }
        };
        string ballast = competitor.ballast.ToString();
        // Places beyond the points table score 0, as does a disqualified competitor; with the
        // default table, ninth place scores 0.
        string pointsString = (n + 1 > points.Count) ? "0" : points[n].ToString();
        if (competitor.FinishStatus == FinishStatus.DQ) pointsString = "0";
        // Without a profile value, country and flag are filled with a pair of double quotes.
        string country = GetProfileValue(alias, "country", "\"\"");
        string flag = GetProfileValue(alias, "flag", "\"\"");

        string txt = txtDriver;
        // Each <!-- %key% --> placeholder takes the profile field named by the key in lower case,
        // from the driver's profile or the default one, or an empty string; e.g. <!-- %Nick% -->
        // reads "nick". This runs before the fixed markers are replaced.
        Regex reg = new Regex(@"<!-- %(?<key>\S+)% -->");
        MatchCollection mc = reg.Matches(txtDriver);
        if (mc.Count > 0) {
          foreach (Match m in mc) {
            string key = m.Result("${key}");
            string val = GetProfileValue(alias, key.ToLower(), "");
            txt = txt.Replace("<!-- %" + key + "% -->", val);
          }
        }

        txtReport +=
          txt.Replace(markerPosition, positionString)
              .Replace(markerDriver, driver)
              .Replace(markerTeam, team)
              .Replace(markerQualLapTime, qualFastestLap)
              .Replace(markerFastestLap, raceFastestLap)
              .Replace(markerLaps, laps)
              .Replace(markerRaceTime, raceTime)
              .Replace(markerBallast, ballast)
              .Replace(markerPoints, pointsString)
              .Replace(markerCountry, country)
              .Replace(markerFlag, flag)
              .Replace(markerCar, car);
      }
      txtReport += txtTail;
      // Each export overwrites eventN.php on the user's desktop, written in the system default
      // encoding.
      string fileName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\eventN.php";
      StreamWriter streamWriter = new StreamWriter(fileName, false, Encoding.Default);
      streamWriter.Write(txtReport);
      streamWriter.Close();
      // As the summary export does with Excel: where there is no explorer, the file stays unshown.
      try {
        Process.Start("explorer", "/select," + fileName);
      } catch {
      }
    }
  }
}
