/*
 * Downloads an update-info text once in the constructor, then parses "Key = value" lines from it
 * on every property read. Each getter runs its own regex against the same text. When a key is
 * missing, the defaults are the local version, DateTime.MinValue, "about:blank" or an empty
 * string. IsThereNewerVersion gives false unless the download succeeded.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;


namespace Brarelor
{
    class Updater
    {
        private Boolean successful = false;
        /// <summary>
        /// This becomes null after a failed download, and Regex.Match rejects null, so check
        /// InformationIsAvailable before reading the parsed properties.
        /// </summary>
        private String rawInfo = "";


        internal Boolean InformationIsAvailable
        {
            get { return this.successful; }
        }
        internal String Version
        {
            get { return GetVersion();}
        }
        internal String Date
        {
            // A missing or malformed date shows the long form of DateTime.MinValue.
            get { return GetDate().ToLongDateString();}
        }
        internal String DownloadURL
        {
            get { return GetDownloadURL(); }
        }
        internal String DescriptionURL
        {
            get { return GetDescriptionURL(); }
        }
        internal String Info
        {
            get { return GetInfo(); }
        }
        internal Boolean IsThereNewerVersion
        {
            get
            {
                if (!this.InformationIsAvailable)
                    return false;
                // Versions that parse as dotted numbers are compared part by part, so "1.10" sorts
                // after "1.9"; any other form falls back to a string comparison.
                System.Version remote, local;
                if (System.Version.TryParse(this.Version, out remote) && System.Version.TryParse(Properties.Settings.Default.Version, out local))
                    return remote > local;
                return 0 < this.Version.CompareTo(Properties.Settings.Default.Version);
            }
        }


        internal Updater(String URL)
        {
            // The download waits with a 5000 timeout passed to HTTP.DownloadHttpPage. A null
            // result marks the information as unavailable.
            rawInfo = HTTP.DownloadHttpPage(URL, 5000);
            this.successful = rawInfo != null;
        }

        
        private DateTime GetDate()
        {
            // Multiline makes ^ and $ match at each line. The value must contain no spaces, and
            // the trailing \s* also absorbs the \r of CRLF text.
            Regex regex = new Regex("^\\s*Date\\s*=\\s*(?<Date>\\S+)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(this.rawInfo);
            if (m.Success)
            {
                string dateString = m.Result("${Date}");
                DateTime date;
                // The date must be two-digit day, two-digit month and four-digit year separated by
                // dashes. The null provider means the current culture's calendar is used.
                if (DateTime.TryParseExact(dateString, "dd-MM-yyyy", null, DateTimeStyles.None, out date))
                    return date;
            }
            return DateTime.MinValue;
        }
        private String GetVersion()
        {
            Regex regex = new Regex("^\\s*Version\\s*=\\s*(?<Version>\\S+)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(this.rawInfo);
            if (m.Success)
                return m.Result("${Version}");
            // A missing Version line falls back to the local version, so IsThereNewerVersion then
            // gives false.
            return Properties.Settings.Default.Version;
        }
        private String GetDownloadURL()
        {
            Regex regex = new Regex("^\\s*DownloadURL\\s*=\\s*(?<DownloadURL>\\S+)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(this.rawInfo);
            if (m.Success)
                return m.Result("${DownloadURL}");
            // A missing URL gives "about:blank" so callers always get a valid address to open.
            return "about:blank";
        }
        private String GetDescriptionURL()
        {
            Regex regex = new Regex("^\\s*DescriptionURL\\s*=\\s*(?<DescriptionURL>\\S+)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(this.rawInfo);
            if (m.Success)
                return m.Result("${DescriptionURL}");
            return "about:blank";
        }
        private String GetInfo()
        {
            // The Info value must sit inside backticks on a single line, and each '|' becomes a
            // line break. For example, "`a|b`" gives "a", a CRLF, then "b".
            Regex regex = new Regex("^\\s*Info\\s*=\\s*`(?<Info>.+)`\\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(this.rawInfo);
            if (m.Success)
                return m.Result("${Info}").Replace("|", "\r\n");
            return "";
        }
    }
}
