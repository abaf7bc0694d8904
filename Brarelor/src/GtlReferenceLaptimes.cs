/*
 * Keeps reference lap times by track and car class, parsed from an HTML table page. It uses a
 * cached copy on disk and downloads a fresh one when the cache is missing, when its timestamp is
 * more than 30 days old, or when a forced refresh asks for it. Refresh splits the page into table
 * rows, matches each with a precompiled regex, and registers unknown tracks in TrackRepository.
 * The last downloaded page is held in refTimes, and the finalizer writes it back to the cache
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;


namespace Brarelor
{
    class GtlReferenceLaptimes
    {
        /// <summary>
        /// For each track and class pair, the first time seen on the page is kept and later
        /// duplicates are ignored.
        /// </summary>
        private Dictionary<Track, Dictionary<String, Double>> referenceLaptimes = new Dictionary<Track, Dictionary<String, Double>>();
        private Regex precompiledRegex;
        /// <summary>
        /// This holds the last page downloaded in this process. It stays null when data came only
        /// from the cache, and in that case the finalizer writes nothing.
        /// </summary>
        private string refTimes;


        internal GtlReferenceLaptimes()
        {
            precompiledRegex = new Regex("<td[^>]*>\\d+</td>\\s*" +
                "<td[^>]*>(?<track>\\S+)</td>\\s*" +
                "<td[^>]*>(?<carClass>\\S+)</td>\\s*" +
                "<td[^>]*>(?<laptime>\\d+\\.\\d+)</td>",
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Construction may block on a download and may show a message box when there is no
            // cache file.
            this.Refresh(false);
        }
        
        
        /// <summary>
        /// Returns 0 when the track or the class is unknown, so 0 means "no reference time".
        /// </summary>
        internal Double this[Track track, String carClass]
        {
            get
            {
                if (!referenceLaptimes.ContainsKey(track))
                    return 0;
                if (!referenceLaptimes[track].ContainsKey(carClass))
                    return 0;
                return (referenceLaptimes[track][carClass]);
            }
        }


        /// <summary>
        /// Tries to download reference laptimes
        /// </summary>
        /// <returns>Last successfully downloaded page or null if nothing was downloaded</returns>
        private string DownloadReferenceTimes(Boolean showMessage)
        {
            string downloaded = HTTP.DownloadHttpPage("http://gtl.gplrank.info/refTimes", 10000);
            if (downloaded == null)
            {
                if (showMessage)
                    MessageBox.Show("Cannot download GTLRank reference laptimes.", Properties.Settings.Default.FullName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
                this.refTimes = downloaded;
            // On failure this returns any earlier successful download, or null if there was none.
            return refTimes;
        }
        /// <summary>
        /// Checks if page contains date older than 30 days
        /// </summary>
        /// <param name="page">Downloaded page</param>
        /// <returns>True if old</returns>
        private bool IsPageTooOld(string page)
        {
            // The first date-time stamp in the page is used. A page without a stamp is never
            // treated as too old.
            Regex r = new Regex("(?<date>\\d\\d\\d\\d-\\d\\d-\\d\\d) \\d\\d:\\d\\d:\\d\\d");
            Match m = r.Match(page);
            if (!m.Success)
                return false;
            DateTime date = DateTime.Today;
            try
            {
                // If the date cannot be parsed, date stays at today, giving 0 days, so the page
                // counts as fresh.
                date = DateTime.ParseExact(m.Result("${date}"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch { }
            int days = DateTime.Today.Subtract(date).Days;
            // Example: a stamp 31 days before today gives true, and one exactly 30 days before
            // gives false.
            return days > 30;
        }

        internal void Refresh(bool forceDownload)
        {
            string currentPage = null;
            // A forced download shows a message on failure. If it fails and nothing was downloaded
            // earlier, currentPage is null and the existing table is kept.
            if (forceDownload)
                currentPage = DownloadReferenceTimes(true);
            else
            {
                try
                {
                    if (File.Exists(DB.rootDirectory + "\\refTimes.htm"))
                        currentPage = File.ReadAllText(DB.rootDirectory + "\\refTimes.htm");
                }
                catch { }
                string newPage = null;
                // A missing cache triggers a download that reports failure. A stale cache triggers
                // a silent download, and if that fails the stale page is still used.
                if (currentPage == null)
                    newPage = DownloadReferenceTimes(true);
                else if (IsPageTooOld(currentPage))
                    newPage = DownloadReferenceTimes(false);
                if (newPage != null)
                    currentPage = newPage;
            }
            if (currentPage == null)
                return;

            // The table is replaced only once a page is in hand, so a failed refresh leaves the
            // old data intact.
            referenceLaptimes = new Dictionary<Track, Dictionary<string, Double>>();
            // Splitting on "</tr>" gives one table row per chunk. A row matches only if it has
            // four adjacent cells: a number, the track, the class and a decimal lap time.
            string[] lines = currentPage.Split(new string[] { "</tr>" }, StringSplitOptions.None);
            
            foreach (string line in lines)
            {
                // Pumping messages keeps the window responsive while parsing, but UI event
                // handlers can run in the middle of this loop.
                Application.DoEvents();
                Match m = precompiledRegex.Match(line);
                if (!m.Success)
                    continue;

                string track = m.Result("${track}");
                string carClass = m.Result("${carClass}");
                // The dot is replaced with the current culture's decimal separator because
                // Double.TryParse uses the current culture. For example, "93.25" becomes "93,25"
                // under a comma culture.
                string laptime = m.Result("${laptime}").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                Track t;
                if (TrackRepository.Contains(track))
                    t = TrackRepository.GetTrackByShortName(track);
                else
                    t = TrackRepository.AddNewTrack(track, -1);

                // The page's "GTC76" class name is stored as "GTC/TC76", so lookups must use that
                // name.
                if (carClass == "GTC76")
                    carClass = "GTC/TC76";

                Double time;
                // A time that fails to parse is stored as 0, which reads the same as "no
                // reference".
                Double.TryParse(laptime, out time);
                if (!referenceLaptimes.ContainsKey(t))
                    referenceLaptimes.Add(t, new Dictionary<String, Double>());
                if (!referenceLaptimes[t].ContainsKey(carClass))
                    referenceLaptimes[t].Add(carClass, time);
            }
        }

        /// <summary>
        /// Writes the last download to the cache file. This happens only when the garbage collector
        /// runs the finalizer, and any write error is swallowed.
        /// </summary>
        ~GtlReferenceLaptimes()
        {
            if (refTimes != null)
                try
                {
                    File.WriteAllText(DB.rootDirectory + "\\refTimes.htm", refTimes);
                }
                catch { }
        }
    }
}
