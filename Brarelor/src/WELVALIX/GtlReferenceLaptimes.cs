/*
 * Keeps a table of reference lap times keyed by track and car class, parsed from an HTML page.
 * Refresh chooses the page. With a forced download it fetches the page online. Otherwise it reads
 * the cached refTimes.htm in the root directory and downloads again if that file is missing or its
 * date is over 30 days old. Each table row that the regex matches adds its track, creating unknown
 * tracks in TrackRepository, and the first time seen for that class. The last downloaded page is
 * kept in refTimes and written back to refTimes.htm by the finalizer. The indexer returns 0 for
 * any pair it lacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Globalization;

using Brarelor.WELVALIX.Properties;

namespace Brarelor.WELVALIX
{
    /// <summary>
    /// Downloads reference laptimes and provides a method to read them
    /// </summary>
    class GtlReferenceLaptimes
    {
        readonly Regex precompiledRegex;
        /// <summary>
        /// Null until a page has been parsed; Refresh replaces it as a whole instead of merging
        /// into it.
        /// </summary>
        private Dictionary<Track, Dictionary<String, double>> referenceLaptimes;
        /// <summary>
        /// Raw text of the latest successful download; a failed download later leaves it unchanged.
        /// </summary>
        private string refTimes;

        internal GtlReferenceLaptimes()
        {
            // Matches one row: a numeric cell, then cells for track, car class and a decimal lap
            // time such as 93.512.
            precompiledRegex = new Regex("<td[^>]*>\\d+</td>\\s*" +
                                         "<td[^>]*>(?<track>\\S+)</td>\\s*" +
                                         "<td[^>]*>(?<carClass>\\S+)</td>\\s*" +
                                         "<td[^>]*>(?<laptime>\\d+\\.\\d+)</td>",
                                         RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
            // Construction may block on a download and can show a message box when no cached page
            // exists and the download fails.
            Refresh(false);
        }

        internal double this[Track track, String carClass]
        {
            get
            {
                // 0 is the answer for a missing table, track or class.
                if (referenceLaptimes == null || !referenceLaptimes.ContainsKey(track))
                    return 0D;
                if (!referenceLaptimes[track].ContainsKey(carClass))
                    return 0D;
                return referenceLaptimes[track][carClass];
            }
        }

        private string DownloadReferenceTimes(bool showMessage)
        {
            String res = HTTP.DownloadHttpPage(DB.options.gtlReferenceTimesURL, 10000);
            // A failed download shows the message only when showMessage is set. It leaves refTimes
            // as it was, so the return is the previous download or null.
            if (res == null && showMessage)
                MessageBox.Show("Cannot download GTLRank reference laptimes.",
                                Settings.Default.FullName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            else if (res != null)
                refTimes = res;
            return refTimes;
        }

        private bool IsPageTooOld(String page)
        {
            // Uses the first yyyy-MM-dd hh:mm:ss stamp in the page; a page without one never
            // counts as old.
            Regex findDate = new Regex("(?<date>\\d\\d\\d\\d-\\d\\d-\\d\\d) \\d\\d:\\d\\d:\\d\\d");
            Match m = findDate.Match(page);
            if (!m.Success)
                return false;

            // If parsing fails the date stays today, giving 0 days, so the page counts as fresh.
            // Example: a stamp 31 days back gives 31 > 30 and is too old, while exactly 30 days is
            // not.
            DateTime date = DateTime.Today;
            try
            {
                date = DateTime.ParseExact(m.Result("${date}"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch { }
            int days = DateTime.Today.Subtract(date).Days;
            return days > 30;
        }

        internal void Refresh(bool forceDownload)
        {
            String page = null;
            // A forced download shows a message on failure and may still return an earlier
            // download held in refTimes.
            if (forceDownload)
                page = DownloadReferenceTimes(true);
            else
            {
                // try to load saved file
                try
                {
                    // Read errors are swallowed, leaving page null so that a download is tried
                    // below.
                    if (File.Exists(DB.rootDirectory + "\\refTimes.htm"))
                        page = File.ReadAllText(DB.rootDirectory + "\\refTimes.htm");
                }
                catch { }
                // if no file is available or the file is too old, try to download page online
                string downloadedPage = null;
                // With no cache it downloads and reports failure. With a stale cache it downloads
                // silently and keeps the stale page if that fails.
                if (page == null)
                    downloadedPage = DownloadReferenceTimes(true);
                else if (IsPageTooOld(page))
                    downloadedPage = DownloadReferenceTimes(false);
                if (downloadedPage != null)
                    page = downloadedPage;
            }
            // if there is no page or downloading failed (and we have no older version saved), silently exit
            if (page == null)
                return;
            // reset current reference laptimes
            referenceLaptimes = new Dictionary<Track, Dictionary<String, double>>();
            // find all data rows in the page and store track data
            String[] table = page.Split(new string[] { "</tr>" }, StringSplitOptions.None);
            // Splitting on </tr> gives one chunk per row, so the regex, which finds only the first
            // match in a string, runs once per row.
            foreach (String row in table)
            {
                // Pumps the UI message loop on each row to keep the window responsive, which can
                // re-enter event handlers during the parse.
                Application.DoEvents();
                Match m = precompiledRegex.Match(row);
                if (!m.Success)
                    continue;
                String trackName = m.Result("${track}");
                String carClass = m.Result("${carClass}");
                // double.TryParse uses the current culture, so the dot becomes that culture's
                // separator. Example: 93.512 becomes 93,512 under a comma culture.
                String laptime = m.Result("${laptime}").Replace(".",
                        CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                Track track;
                // Unknown short names are added to TrackRepository with -1 as the second argument.
                if (TrackRepository.Contains(trackName))
                    track = TrackRepository.GetTrackByShortName(trackName);
                else
                    track = TrackRepository.AddNewTrack(trackName, -1);
                // Stored under GTC/TC76, so the indexer must be asked with that name and not with
                // GTC76.
                if (carClass == "GTC76")
                    carClass = "GTC/TC76";
                double time;
                // A failed parse leaves time at 0, which is stored like a real value.
                double.TryParse(laptime, out time);
                if (!referenceLaptimes.ContainsKey(track))
                    referenceLaptimes.Add(track, new Dictionary<string, double>());
                // Only the first row for a track and class pair is kept.
                if (!referenceLaptimes[track].ContainsKey(carClass))
                    referenceLaptimes[track].Add(carClass, time);
            }
        }

        /// <summary>
        /// Runs whenever the garbage collector finalizes the object. Write errors are swallowed. A
        /// page that was only read from the cache is not rewritten, because refTimes is then null.
        /// </summary>
        ~GtlReferenceLaptimes()
        {
            if (refTimes != null)
            {
                try
                {
                    File.WriteAllText(DB.rootDirectory + "\\refTimes.htm", refTimes);
                }
                catch { }
            }
        }
    }
}
