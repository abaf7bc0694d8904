/*
 * Reads update information from a text page fetched over HTTP when the object is built. The page
 * holds lines like Key = value, and each property runs its own regular expression over the raw
 * text on every access, falling back to a default when the key is absent. IsThereNewerVersion
 * compares the advertised version with the one in the application settings.
 */
using System.Text.RegularExpressions;

namespace Brarelor.WELVALIX {
  class Updater {
    private readonly bool successful;
    private readonly string rawInfo = "";

    internal Updater(string URL) {
      rawInfo = HTTP.DownloadHttpPage(URL, 5000);
      // A null download result marks the information as unavailable.
      successful = rawInfo != null;
    }

    internal bool InformationIsAvailable {
      get { return successful; }
    }

    internal string Version {
      get { return GetVersion(); }
    }

    internal string Date {
      get { return GetDate().ToLongDateString(); }
    }

    internal string DownloadURL {
      get { return GetDownloadURL(); }
    }

    internal string DescriptionURL {
      get { return GetDescriptionURL(); }
    }

    internal string Info {
      get { return GetInfo(); }
    }

    internal bool IsThereNewerVersion {
      get {
        if (!InformationIsAvailable) return false;
        // Versions that parse as dotted numbers are compared part by part, so "1.10" sorts after "1.9";
        // any other form falls back to a string comparison.
        System.Version remote, local;
        if (System.Version.TryParse(Version, out remote) && System.Version.TryParse(Properties.Settings.Default.Version, out local)) {
          return remote > local;
        }
        return Version.CompareTo(Properties.Settings.Default.Version) > 0;
      }
    }

    private System.DateTime GetDate() {
      // The date must be a two-digit day, two-digit month and four-digit year joined by dashes; a
      // missing or differently formatted date yields DateTime.MinValue.
      Regex reg = new Regex(@"^\s*Date\s*=\s*(?<Date>\S+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
      Match m = reg.Match(rawInfo);
      if (m.Success) {
        string txt = m.Result("${Date}");
        System.DateTime dt;
        if (System.DateTime.TryParseExact(txt, "dd-MM-yyyy", null, System.Globalization.DateTimeStyles.None, out dt)) {
          return dt;
        }
      }
      return System.DateTime.MinValue;
    }

    private string GetVersion() {
      Regex reg = new Regex(@"^\s*Version\s*=\s*(?<Version>\S+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
      Match m = reg.Match(rawInfo);
      if (m.Success) {
        return m.Result("${Version}");
      }
      // Without a Version line the local version is returned, so IsThereNewerVersion reports no
      // update.
      return Properties.Settings.Default.Version;
    }

    private string GetDownloadURL() {
      Regex reg = new Regex(@"^\s*DownloadURL\s*=\s*(?<DownloadURL>\S+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
      Match m = reg.Match(rawInfo);
      if (m.Success) {
        return m.Result("${DownloadURL}");
      }
      // A missing key gives about:blank rather than null.
      return "about:blank";
    }

    private string GetDescriptionURL() {
      Regex reg = new Regex(@"^\s*DescriptionURL\s*=\s*(?<DescriptionURL>\S+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
      Match m = reg.Match(rawInfo);
      if (m.Success) {
        return m.Result("${DescriptionURL}");
      }
      return "about:blank";
    }

    private string GetInfo() {
      // Info must sit between backticks on one line; each '|' becomes a line break, so `a|b` gives
      // two lines.
      Regex reg = new Regex(@"^\s*Info\s*=\s*`(?<Info>.+)`\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
      Match m = reg.Match(rawInfo);
      if (m.Success) {
        return m.Result("${Info}").Replace("|", "\r\n");
      }
      return "";
    }
  }
}
