/*
 * Builds a multi-file HTML race report in context.folder from the templates under
 * DB.rootDirectory\Templates2. Generate copies the static template files, reads index.html and
 * passes it to ExportHTML. ExportHTML cuts that template into sections between HTML comment
 * markers, fills the sections with generated rows, saves index.html and then writes gaps.html.
 * ExportLogsLink writes a zip of the session logs while index.html is being assembled, and
 * ExportImages then saves four PNG charts drawn by GrandPrixReport. All methods read the GrandPrix
 * and GrandPrixReport taken from the context in the constructor, and the three column flags are
 * set and read inside ExportSummaryHeader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace Brarelor.WELVALIX
{
    /// <summary>
    /// Logic to generate multi-file report
    /// </summary>
    class WebReport2
    {
        /// <summary>
        /// These are shared by every export method. gp and report both come from context.report, so
        /// gp is the same object that report.grandPrix refers to elsewhere in this class.
        /// </summary>
        private HTMLGeneratorContext context;
        private GrandPrix gp;
        private GrandPrixReport report;

        /// <summary>
        /// Column switches for the summary table, set from DB.options by ExportSummaryHeader. In
        /// Auto mode a flag is only ever set to true, so on a new instance, where bool fields start
        /// false, the column stays hidden unless some competitor has a value for it.
        /// </summary>
        bool showBallastColumn;
        bool showPenaltyColumn;
        bool showTeamColumn;

        public WebReport2(HTMLGeneratorContext context)
        {
            // Only references are kept. context.report must be non-null, because its grandPrix is
            // read on the next line.
            this.context = context;
            this.gp = context.report.grandPrix;
            this.report = context.report;
        }

        /// <summary>
        /// Extracts a section between begin and end string markers.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="beginMarker"></param>
        /// <param name="endMarker"></param>
        /// <returns></returns>
        private string GetSection(string text, string beginMarker, string endMarker)
        {
            // The slice starts just after the first occurrence of beginMarker and stops before the
            // first occurrence of endMarker, so neither marker appears in the result. For example,
            // "a<!--X-->body<!--Y-->" with markers "<!--X-->" and "<!--Y-->" yields "body". Both
            // markers must be present, with the end after the begin. Each call searches the whole
            // text from its start, so one marker can end one slice and begin the next.
            int beginIndex = text.IndexOf(beginMarker) + beginMarker.Length;
            int endIndex = text.IndexOf(endMarker);
            return text.Substring(beginIndex, endIndex - beginIndex);
        }

        /// <summary>
        /// Executes the generation
        /// </summary>
        public void Generate()
        {
            // The output folder is created on demand. Every later write builds its path as
            // context.folder + "\\" + name.
            if (!Directory.Exists(context.folder))
            {
                Directory.CreateDirectory(context.folder);
            }

            // Only the top level of Templates2 is listed. Everything except the .html templates
            // and .inc fragments is copied as-is into the report folder, overwriting files with
            // the same name.
            string[] files = Directory.GetFiles(DB.rootDirectory + "\\Templates2");
            
            foreach (string file in files)
            {
                // The extension test is case-sensitive, so only lowercase .html and .inc files are
                // held back.
                if (Path.GetExtension(file) != ".html" && Path.GetExtension(file) != ".inc")
                {
                    string TargetFileName = context.folder + "\\" + Path.GetFileName(file);
                    // A file that cannot be copied is skipped without notice, and generation
                    // continues without it.
                    try
                    {
                        File.Copy(file, TargetFileName, true);
                    }
                    catch 
                    {
                    }
                }
            }

            StreamReader sr = null;
            // index.html must exist in Templates2. Unlike the optional .inc fragments, a missing
            // index template throws here, before anything except the copied files has been
            // written.
            sr = new StreamReader(DB.rootDirectory + "\\Templates2\\index.html");
            string template = sr.ReadToEnd();
            sr.Close();

            // The HTML pages and the logs zip are written first, then the PNG files. ExportHTML
            // does not catch its own exceptions, so a failure there stops the run before any image
            // is saved.
            ExportHTML(template);
            ExportImages();
        }

        /// <summary>
        /// Saves HTML content
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="content"></param>
        void SaveHTML(string filename, string content)
        {
            // The file is created or overwritten using StreamWriter's default UTF-8 encoding. Any
            // I/O error is swallowed, so the caller is not told about a failed save; SavePNG, by
            // contrast, lets exceptions through.
            try
            {
                StreamWriter sw = new StreamWriter(context.folder + "\\" + filename);
                sw.Write(content);
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Saves png file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="image"></param>
        private void SavePNG(string filename, Image image)
        {
            // Through a stream: GDI+ opens a path itself, so MONO_IOMAP would not map the "\\".
            using (Stream png = File.Create(context.folder + "\\" + filename)) image.Save(png, ImageFormat.Png);
        }

        /// <summary>
        /// Exports the supplied data as a set of .png files, to the supplied directory.
        /// </summary>
        private void ExportImages()
        {
            // Each chart is drawn by GrandPrixReport and saved under a fixed name in the report
            // folder. SavePNG does not catch errors, so a failure in one chart skips the charts
            // after it.
            ExportLegendImage();
            ExportRaceImage();
            ExportGapsImage();
            ExportPositionsImage();
        }

        /// <summary>
        /// Exports the supplied data as a HTML files, to the supplied directory.
        /// Template is an index file to be generated.
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        private void ExportHTML(string template)
        {
            // index.html is assembled in template order. Each fixed slice between markers is
            // copied verbatim, and generated rows go where the template has a DataHere marker;
            // that marker is dropped, while the text on both sides of it is kept.
            string res = "";
            res += ExportHeader(GetSection(template, "<!-- HeaderBegin -->", "<!-- HeaderEnd -->"));
            res += ExportBriefInfo(GetSection(template, "<!-- BriefInfoBegin -->", "<!-- BriefInfoEnd -->"));
            // The whole summary section comes from ExportSummaryHeader, which also decides which
            // optional columns appear.
            res += ExportSummaryHeader(template);

            res += GetSection(template, "<!-- QualificationBegin -->", "<!-- QualificationDataHere -->");
            res += ExportQualification();
            res += GetSection(template, "<!-- QualificationDataHere -->", "<!-- QualificationEnd -->");

            res += GetSection(template, "<!-- RaceBegin -->", "<!-- FastestLapsDataHere -->");
            res += ExportFastestLaps();
            res += GetSection(template, "<!-- FastestLapsDataHere -->", "<!-- RaceDataHere -->");
            res += ExportRace();
            res += GetSection(template, "<!-- RaceDataHere -->", "<!-- RaceEnd -->");

            // The graphs section has no generated content and is copied unchanged.
            res += GetSection(template, "<!-- GraphsBegin -->", "<!-- GraphsEnd -->");
            res += GetSection(template, "<!-- LapByLapBegin -->", "<!-- LapByLapDataHere -->");
            res += ExportLapByLap();
            res += GetSection(template, "<!-- LapByLapDataHere -->", "<!-- LapByLapEnd -->");

            // ExportLogsLink creates the zip file as a side effect while returning the link
            // markup.
            res += GetSection(template, "<!-- FooterBegin -->", "<!-- Logs link -->");
            res += ExportLogsLink();
            res += GetSection(template, "<!-- Logs link -->", "<!-- Replay link -->");
            res += ExportReplay();
            res += GetSection(template, "<!-- Replay link -->", "<!-- FooterEnd -->");
            // Placeholders are replaced after assembly, so they may sit in any section of the
            // template. Each Replace affects every occurrence.
            res = res.Replace("<!-- GeneratedWith -->", report.GetVersion());

            string custom;
            // The custom header and footer fragments are optional. When a file is absent, its
            // marker comment stays in the page, where a browser ignores it as an HTML comment.
            if (File.Exists(DB.rootDirectory + "\\Templates2\\header.inc"))
            {
                custom = File.ReadAllText(DB.rootDirectory + "\\Templates2\\header.inc");
                res = res.Replace("<!-- CustomHeaderHere -->", custom);
            }
            if (File.Exists(DB.rootDirectory + "\\Templates2\\footer.inc"))
            {
                custom = File.ReadAllText(DB.rootDirectory + "\\Templates2\\footer.inc");
                res = res.Replace("<!-- CustomFooterHere -->", custom);
            }
            // Height of the frame that shows gaps.html: one 22-pixel row per lap plus the header
            // row written by ExportGaps. For example, 50 laps give (50 + 1) × 22 = 1122.
            string height = ((gp.race.lapsCount + 1) * 22).ToString();

            res = res.Replace("<!-- GapsFrameHeightHere -->", "height='" + height + "'");
            this.SaveHTML("index.html", res);
            // gaps.html is a separate page built from its own template, written after index.html
            // has been saved.
            ExportGaps();
        }
        /// <summary>
        /// Compresses logs together
        /// </summary>
        /// <returns></returns>
        private string ExportLogsLink()
        {
            // The archive name joins game, track and race start, and the race start is turned into
            // text with the current culture. Every non-word character (anything except letters,
            // digits and underscore) then becomes '_', so "a b:c" becomes "a_b_c.zip".
            string zipFileName = gp.game + "_" + gp.track + "_" + gp.race.start;
            zipFileName = System.Text.RegularExpressions.Regex.Replace(zipFileName, "\\W", "_", System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                + ".zip";
            // The link is relative, so it resolves only while the zip stays next to index.html.
            string res = "<a href='" + zipFileName + "' class='aa_link'>Logs</a>";

            List<string> filesToCompress = new List<string>();
            // The race log and the first qualification log are always listed. The second
            // qualification log is added only when twoQualifications is set.
            filesToCompress.Add(gp.race.logFile);
            filesToCompress.Add(gp.qualification.logFile);
            if (gp.qualification.twoQualifications)
            {
                filesToCompress.Add(gp.qualification.logFile2);
            }

            //compress
            using (ZipOutputStream zos = new ZipOutputStream(File.Create(context.folder + "\\" + zipFileName)))
            {
                // Level 9 is SharpZipLib's highest compression level.
                zos.SetLevel(9);

                byte[] buffer = new byte[4096];

                foreach (string fileToCompress in filesToCompress)
                {
                    // An empty path means there is no log for that session, and it is skipped. Any
                    // other path must exist: File.OpenRead throws otherwise, and the exception
                    // leaves the method.
                    if (fileToCompress == "")
                    {
                        continue;
                    }
                    // Only the file name is stored, so entries sit at the archive root without
                    // their folders.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(fileToCompress));

                    // The entry time is the time of the export, not the log file's own
                    // modification time.
                    entry.DateTime = DateTime.Now;

                    zos.PutNextEntry(entry);

                    using (FileStream fs = File.OpenRead(fileToCompress))
                    {
                        int sourceBytes;
                        // Copies in 4096-byte chunks. The final Read returns 0, and the matching
                        // zero-length Write adds nothing before the loop ends.
                        do
                        {
                            sourceBytes = fs.Read(buffer, 0, buffer.Length);
                            zos.Write(buffer, 0, sourceBytes);
                        }
                        while (sourceBytes > 0);
                    }
                }
                // Finish writes the zip's central directory, and Close then closes the underlying
                // file stream.
                zos.Finish();
                zos.Close();
            }

            return res;
        }
        /// <summary>
        /// Generates replay link
        /// </summary>
        /// <returns></returns>
        private string ExportReplay()
        {
            // The link appears only when enabled in the options. Its URL is inserted as
            // configured, without HTML encoding.
            if (DB.options.exportAddReplayLink)
            {
                return "<a href='" + DB.options.exportReplayLink + "' class='aa_link'>Replay</a>";
            }
            return "";
        }

        private string ExportHeader(string template)
        {
            string res = template;

            string countryName = context.countryName;
            // The "F" pattern with the invariant culture gives the full long-date and long-time
            // text regardless of the machine's locale.
            string startStr = gp.race.start.ToString("F", CultureInfo.InvariantCulture.DateTimeFormat);
            // The country is appended after a comma only when it is non-empty, and the combined
            // text is HTML-encoded once.
            string trackStr = WebUtility.HtmlEncode(context.trackName + (countryName == "" ? "" : ", " + countryName));

            // MoreStylesHere receives the per-competitor CSS that the report generates for the
            // lap-by-lap table. It is inserted unencoded because it is markup.
            res = res
                .Replace("<!-- SimNameHere -->", WebUtility.HtmlEncode(gp.game))
                .Replace("<!-- TrackNameHere -->", trackStr)
                .Replace("<!-- MoreStylesHere -->", this.ExportCompetitorsStyles());

            // The page title uses the race start's default string in the current culture, while
            // the event date uses the invariant "F" text computed above.
            res = res
                .Replace("<!-- TitleHere -->", WebUtility.HtmlEncode(gp.game + ": " + gp.track + ", " + gp.race.start))
                .Replace("<!-- EventDateTimeHere -->", startStr);

            return res;
        }

        private string ExportCompetitorsStyles()
        {
            return report.GenerateLapByLapStylesForCompetitors();
        }

        private string ExportLapByLap()
        {
            // The lap-by-lap rows come ready-made from GrandPrixReport and are placed between the
            // LapByLap markers.
            return report.GenerateLapByLap();
        }

        private void ExportGaps()
        {
            // Builds a table with one row per lap. Each row lists the drivers in running order,
            // with the time gap between each neighbouring pair, and the whole table is then
            // wrapped in Templates2\gaps.html.
            string res = "";
            res += "<tr class='gaps_header'>\r\n";
            res += "<td>&nbsp;Lap&nbsp;</td>\r\n";
            res += "<td>#1</td>\r\n";
            // The header has "#1" and then, for each further position n, a gap column "-" followed
            // by "#n". For example, 3 competitors give #1, -, #2, -, #3: 2 × 3 − 1 cells after the
            // Lap cell.
            for (int i = 0; i < gp.competitorsCount - 1; i++)
            {
                res += "<td>-</td>\r\n";
                res += "<td>#" + (i + 2) + "</td>\r\n";
            }
            res += "</tr>\r\n";
            for (int i = 0; i < gp.race.lapsCount; i++)
            {
                res += "<tr>\r\n";
                res += "<td class='lap_number'>" + (i + 1) + "</td>\r\n";
                for (int j = 0; j < gp.competitorsCount; j++)
                {
                    // positions is indexed [lap, position]. The cell shows the driver's ToString
                    // text, and after encoding its spaces become &nbsp; so the label never wraps.
                    string abbr = WebUtility.HtmlEncode(report.grandPrix.positions[i, j].competitor.driver.ToString());
                    res += "<td>&nbsp;" + abbr.Replace(" ", "&nbsp;") + "&nbsp;</td>\r\n";
                    if (j < gp.competitorsCount - 1)
                    {
                        // A null slot means no car held this position on that lap. The row then
                        // ends early and has fewer cells than the header.
                        if (report.grandPrix.positions[i, j + 1] == null)
                        {
                            break;
                        }
                        // The gap is the difference between the time values of the next and
                        // current positions. For example, 125.4 − 123.9 = 1.5 is printed as
                        // "+1.500".
                        double gap = report.grandPrix.positions[i, j + 1].time - report.grandPrix.positions[i, j].time;
                        res += "<td><span class='gaps_time'>&nbsp;" + gap.ToString("+0.000") + "&nbsp;</span></td>\r\n";
                    }
                    else
                    {
                        // The last position has no car behind it, so no gap cell follows it.
                        break;
                    }
                }
                res += "</tr>\r\n";
            }

            //save to file
            StreamReader sr = null;
            // gaps.html must exist in Templates2; otherwise the reader throws and the page is not
            // written.
            sr = new StreamReader(DB.rootDirectory + "\\Templates2\\gaps.html");
            string template = sr.ReadToEnd();
            sr.Close();

            // Everything in the template around GapsDataHere is kept, and that marker is replaced
            // by the rows.
            res = template.Replace("<!-- GapsDataHere -->", res);

            this.SaveHTML("gaps.html", res);
        }

        private string ExportFastestLaps()
        {
            string res = "";
            // One row is written per lap in report.fastestLaps, in that list's order.
            foreach (Lap fastestLap in report.fastestLaps)
            {
                // The lap number is the lap's 1-based position in its competitor's race lap list.
                // A lap not found there gives IndexOf −1, which prints 0.
                int lapNum = fastestLap.competitor.raceLapItems.IndexOf(fastestLap) + 1;
                string driverName = WebUtility.HtmlEncode(fastestLap.competitor.driver.name);
                string time = fastestLap.ToString();
                // Driver and car names are HTML-encoded, and the lap time is inserted as
                // Lap.ToString returns it.
                res += "<tr><td>" + lapNum + "</td><td style='text-align: left;'>&nbsp;&nbsp;" + driverName + "&nbsp;&nbsp;</td><td>&nbsp;" + time + "&nbsp;</td><td>&nbsp;&nbsp;" + WebUtility.HtmlEncode(fastestLap.competitor.car.name) + "&nbsp;&nbsp;</td></tr>\n";
            }
            return res;
        }

        private string ExportQualification()
        {
            string res = "";
            // Competitors are laid out in blocks of up to ten columns. Each block has its own
            // header row of names followed by one row per lap; for example, 23 drivers give blocks
            // of 10, 10 and 3, with the last block padded by 7 empty cells.
            for (int i = 0; i < this.CalculateRowsCount(); i++)
            {
                // The header id carries the block number, such as q_skip_striping0 and
                // q_skip_striping1, so each block header can be told apart.
                res += "<tr class='qual_header' id='q_skip_striping" + i + "'>\r\n<td>Lap</td>\r\n";
                // Starting at 1 gives every block at least one lap row, even when nobody in it set
                // a qualifying lap.
                int longestQualTime = 1;
                for (int j = 0; j < this.CalculateDriversPerRowCount(); j++)
                {
                    // Column j of block i maps to qualification position j + i × the per-row
                    // count. For example, block 2, column 3 with 10 per row is index 23.
                    int index = j + i * this.CalculateDriversPerRowCount();
                    string name;
                    // Slots past the last competitor stay empty, so every row keeps the same
                    // width.
                    if (index < gp.competitorsCount)
                    {
                        Competitor drv = gp.qualification.positions[index];
                        name = WebUtility.HtmlEncode(drv.driver.ToString()).Replace(" ", "&nbsp;");
                        if (drv.qualLapItems.Count > longestQualTime)
                        {
                            longestQualTime = drv.qualLapItems.Count;
                        }
                    }
                    else
                    {
                        name = "";
                    }
                    res += "<td>" + name + "</td>\r\n";
                }
                res += "</tr>";
                // Rows run to the longest lap list in this block, and drivers with shorter lists
                // show "-" for their missing laps.
                for (int lap = 0; lap < longestQualTime; lap++)
                {
                    res += "<tr>\r\n<td class='lap_number'>" + (lap + 1) + "</td>\r\n";
                    for (int j = 0; j < this.CalculateDriversPerRowCount(); j++)
                    {
                        int index = j + i * this.CalculateDriversPerRowCount();
                        string qLap = "";
                        if (index < gp.competitorsCount)
                        {
                            Competitor drv = gp.qualification.positions[index];
                            if (lap < drv.qualLapItems.Count)
                            {
                                qLap = drv.qualLapItems[lap].ToString();
                                // The session's fastest lap takes precedence over the driver's own
                                // best, so a lap that is both gets only qual_best.
                                if (drv.qualLapItems[lap] == gp.qualification.fastestLap)
                                {
                                    qLap = "<span class='qual_best'>" + qLap + "</span>";
                                }
                                else if (drv.qualLapItems[lap] == drv.qualFastestLap)
                                {
                                    qLap = "<span class='qual_best_personal'>" + qLap + "</span>";
                                }
                            }
                            else
                            {
                                qLap = "-";
                            }
                        }
                        else
                        {
                            qLap = "";
                        }
                        res += "<td>" + qLap + "</td>\r\n";
                    }
                    res += "</tr>";
                }
            }
            return res;
        }

        private string ExportRace()
        {
            string res = "";
            // Uses the same block layout as ExportQualification. Here the columns follow the
            // GrandPrix indexer order gp[index], and rows run to the longest race lap list in the
            // block.
            for (int i = 0; i < this.CalculateRowsCount(); i++)
            {
                res += "<tr class='race_header' id='r_skip_striping" + i + "'>\r\n<td>Lap</td>\r\n";
                int longestTime = 1;
                for (int j = 0; j < this.CalculateDriversPerRowCount(); j++)
                {
                    int index = j + i * this.CalculateDriversPerRowCount();
                    string name;
                    if (index < gp.competitorsCount)
                    {
                        name = WebUtility.HtmlEncode(gp[index].driver.ToString()).Replace(" ", "&nbsp;");
                        if (gp[index].raceLapItems.Count > longestTime)
                        {
                            longestTime = gp[index].raceLapItems.Count;
                        }
                    }
                    else
                    {
                        name = "";
                    }
                    res += "<td>" + name + "</td>\r\n";
                }
                res += "</tr>";
                for (int lap = 0; lap < longestTime; lap++)
                {
                    res += "<tr>\r\n<td class='lap_number'>" + (lap + 1) + "</td>\r\n";
                    for (int j = 0; j < this.CalculateDriversPerRowCount(); j++)
                    {
                        int index = j + i * this.CalculateDriversPerRowCount();
                        string time = "";
                        string marker = "";
                        if (index < gp.competitorsCount)
                        {
                            if (lap < gp[index].raceLapItems.Count)
                            {
                                // The displayed time is read from gp.race[index, lap], while the
                                // highlighting and marks test the lap object in raceLapItems.
                                time = Lap.TimeDoubleToString(gp.race[index, lap].time);
                                // As in qualification, the overall race fastest lap takes
                                // precedence over the driver's personal best.
                                if (gp[index].raceLapItems[lap] == gp.race.fastestLap)
                                {
                                    time = "<span class='race_best'>" + time + "</span>";
                                }
                                else if (gp[index].raceLapItems[lap] == gp[index].raceFastestLap)
                                {
                                    time = "<span class='race_personalbest'>" + time + "</span>";
                                }
                                // The mark goes into the cell's class attribute. A pit lap is
                                // marked pit_mark even if it is also a cut lap.
                                if (gp[index].raceLapItems[lap].pit)
                                {
                                    marker = " class='pit_mark'";
                                }
                                else if (gp[index].raceLapItems[lap].cut)
                                {
                                    marker = " class='cut_mark'";
                                }
                            }
                            else
                            {
                                time = "-";
                            }
                        }
                        // For empty slots both the time and the marker stay empty, giving a plain
                        // empty cell.
                        res += "<td" + marker + ">" + time + "</td>\r\n";
                    }
                    res += "</tr>";
                }
            }
            return res;
        }

        private void ExportLegendImage()
        {
            // The report derives the legend height from the configured width, so the image is as
            // tall as its content needs.
            Size legendSize = new Size(context.legendWidth, report.GetLegendHeight(context.legendWidth));
            this.SavePNG("legend.png", report.CreateLegendImage(legendSize, Color.White));
        }
        private void ExportGapsImage()
        {
            // The gaps chart is limited to a gap scaled from the winner's average lap time by the
            // maxVisibleGap option plus 10%, then truncated to int. For example, 90.0 × 2 × 1.1 =
            // 198.
            int maxVisibleGap = (int)(report.grandPrix.race.winner.averageLapTime * DB.options.maxVisibleGap * 1.1);
            Size imgSize = new Size(context.gapsPictureSize.Width, context.gapsPictureSize.Height);
            this.SavePNG("gaps.png", report.CreateGapsImage(imgSize, Color.White, maxVisibleGap));
        }
        private void ExportRaceImage()
        {
            Size imgSize = new Size(context.raceLaptimesSize .Width, context.raceLaptimesSize .Height);
            // Drawn on a white background at the size configured in the context.
            this.SavePNG("race.png", report.CreateRaceImage(imgSize, Color.White));
        }
        private void ExportPositionsImage()
        {
            Size imgSize = new Size(context.positionsPictureSize.Width, context.positionsPictureSize.Height);
            this.SavePNG("positions.png", report.CreatePositionsImage(imgSize, Color.White));
        }

        private string ExportSummaryHeader(string template)
        {
            // Each optional column follows its option. Show and Hide set the flag directly, while
            // Auto turns it on when at least one competitor has a value for that column.
            switch (DB.options.exportShowBallast)
            {
                case ShowColumn.Show:
                    showBallastColumn = true;
                    break;
                case ShowColumn.Hide:
                    showBallastColumn = false;
                    break;
                case ShowColumn.Auto:
                    // In Auto mode the ballast column shows if any competitor has ballast above
                    // zero.
                    foreach (Competitor drv in gp.competitorItems)
                    {
                        if (drv.ballast > 0)
                        {
                            showBallastColumn = true;
                            break;
                        }
                    }
                    break;
            }

            switch (DB.options.exportShowPenalty)
            {
                case ShowColumn.Show:
                    showPenaltyColumn = true;
                    break;
                case ShowColumn.Hide:
                    showPenaltyColumn = false;
                    break;
                case ShowColumn.Auto:
                    // Any non-zero penalty, positive or negative, shows the penalty column in Auto
                    // mode.
                    foreach (Competitor drv in gp.competitorItems)
                    {
                        if (drv.penalty != 0)
                        {
                            showPenaltyColumn = true;
                            break;
                        }
                    }
                    break;
            }
            switch (DB.options.exportShowTeam)
            {
                case ShowColumn.Show:
                    showTeamColumn = true;
                    break;
                case ShowColumn.Hide:
                    showTeamColumn = false;
                    break;
                case ShowColumn.Auto:
                    // The team column shows if any competitor's team is not the empty string.
                    foreach (Competitor drv in gp.competitorItems)
                    {
                        if (drv.team != "")
                        {
                            showTeamColumn = true;
                            break;
                        }
                    }
                    break;
            }

            //summary result table header calculating depending on competitor's fields
            string templateHeader = "";
            // The header is the template from SummaryBegin up to the first optional column. After
            // that, each optional header slice is added only when its column is on, joined by the
            // fixed slices between them.
            templateHeader += this.GetSection(template, "<!-- SummaryBegin -->", "<!-- TeamHeaderBegin -->");
            if (this.showTeamColumn)
            {
                templateHeader += this.GetSection(template, "<!-- TeamHeaderBegin -->", "<!-- TeamHeaderEnd -->");
            }
            templateHeader += this.GetSection(template, "<!-- TeamHeaderEnd -->", "<!-- CarClassHeaderBegin -->");
            // Car class, race difference and qualification difference follow their options
            // directly, with no Auto check.
            if (DB.options.exportShowCarClass)
            {
                templateHeader += this.GetSection(template, "<!-- CarClassHeaderBegin -->", "<!-- CarClassHeaderEnd -->");
            }
            templateHeader += this.GetSection(template, "<!-- CarClassHeaderEnd -->", "<!-- RaceDiffHeaderBegin -->");
            if (DB.options.exportShowRaceDiff)
            {
                templateHeader += this.GetSection(template, "<!-- RaceDiffHeaderBegin -->", "<!-- RaceDiffHeaderEnd -->");
            }
            templateHeader += this.GetSection(template, "<!-- RaceDiffHeaderEnd -->", "<!-- QualDiffHeaderBegin -->");
            if (DB.options.exportShowQualDiff)
            {
                templateHeader += this.GetSection(template, "<!-- QualDiffHeaderBegin -->", "<!-- QualDiffHeaderEnd -->");
            }
            templateHeader += this.GetSection(template, "<!-- QualDiffHeaderEnd -->", "<!-- BallastHeaderBegin -->");
            if (this.showBallastColumn)
            {
                templateHeader += this.GetSection(template, "<!-- BallastHeaderBegin -->", "<!-- BallastHeaderEnd -->");
            }
            // The penalty header is the slice between its own Begin and End markers, added right
            // after the ballast part.
            if (this.showPenaltyColumn)
            {
                templateHeader += this.GetSection(template, "<!-- PenaltyHeaderBegin -->", "<!-- PenaltyHeaderEnd -->");
            }

            //summary table structure calculating depending on competitor's fields
            string templateData = "";
            // The per-driver row template is cut the same way, so its cells match the header.
            // ExportSummary repeats it once per competitor.
            templateData += this.GetSection(template, "<!-- DriverSectionBegin -->", "<!-- TeamBegin -->");
            if (this.showTeamColumn)
            {
                templateData += this.GetSection(template, "<!-- TeamBegin -->", "<!-- TeamEnd -->");
            }
            templateData += this.GetSection(template, "<!-- TeamEnd -->", "<!-- CarClassBegin -->");
            if (DB.options.exportShowCarClass)
            {
                templateData += this.GetSection(template, "<!-- CarClassBegin -->", "<!-- CarClassEnd -->");
            }
            templateData += this.GetSection(template, "<!-- CarClassEnd -->", "<!-- RaceDiffBegin -->");
            if (DB.options.exportShowRaceDiff)
            {
                templateData += this.GetSection(template, "<!-- RaceDiffBegin -->", "<!-- RaceDiffEnd -->");
            }
            templateData += this.GetSection(template, "<!-- RaceDiffEnd -->", "<!-- QualDiffBegin -->");
            if (DB.options.exportShowQualDiff)
            {
                templateData += this.GetSection(template, "<!-- QualDiffBegin -->", "<!-- QualDiffEnd -->");
            }
            templateData += this.GetSection(template, "<!-- QualDiffEnd -->", "<!-- BallastBegin -->");
            if (this.showBallastColumn)
            {
                templateData += this.GetSection(template, "<!-- BallastBegin -->", "<!-- BallastEnd -->");
            }
            if (this.showPenaltyColumn)
            {
                templateData += this.GetSection(template, "<!-- PenaltyBegin -->", "<!-- PenaltyEnd -->");
            }
            templateData += this.GetSection(template, "<!-- PenaltyEnd -->", "<!-- DriverSectionEnd -->");

            //compile
            string res = "";
            // The result is the header, then one filled row per competitor, then the rest of the
            // summary from DriverSectionEnd up to SummaryEnd.
            res += templateHeader;
            res += this.ExportSummary(templateData);
            res += this.GetSection(template, "<!-- DriverSectionEnd -->", "<!-- SummaryEnd -->");
            return res;
        }

        private string ExportBriefInfo(string template)
        {
            // Fills the brief info block. Numbers use custom formats with literal units: an
            // averageSpeed of 187.46 with "#.#kph" gives "187.5kph", and a track length of 4321.06
            // with "#.#m" gives "4321.1m".
            string qual1date;
            // A session start equal to DateTime.MinValue counts as not set and shows "-".
            if (gp.qualification.start > DateTime.MinValue)
            {
                // Uses the invariant "F" text, with spaces turned into &nbsp; so the date stays on
                // one line in the table.
                qual1date = gp.qualification.start.ToString("F", CultureInfo.InvariantCulture.DateTimeFormat).Replace(" ", "&nbsp;");
            }
            else
            {
                qual1date = "-";
            }
            string qual2date;
            if (gp.qualification.start2 > DateTime.MinValue)
            {
                qual2date = gp.qualification.start2.ToString("F", CultureInfo.InvariantCulture.DateTimeFormat).Replace(" ", "&nbsp;");
            }
            else
            {
                qual2date = "-";
            }

            string polePos;
            // Without a pole position or a qualifying fastest lap, the cell shows "-".
            if (gp.qualification.polePosition != null)
            {
                polePos = WebUtility.HtmlEncode(gp.qualification.polePosition.driver.name).Replace(" ", "&nbsp;");
            }
            else
            {
                polePos = "-";
            }
            string fastestQual;
            if (gp.qualification.fastestLap != null)
            {
                fastestQual = gp.qualification.fastestLap.ToString();
            }
            else
            {
                fastestQual = "-";
            }
            // Spaces become &nbsp; after HTML encoding, so names do not wrap inside table cells.
            string res = template
                .Replace("<!-- BriefInfoWinner -->", WebUtility.HtmlEncode(gp.race.winner.driver.name).Replace(" ", "&nbsp;"))
                .Replace("<!-- BriefInfoWinnerAverageSpeed -->", gp.race.winner.averageSpeed.ToString("#.#kph"))
                .Replace("<!-- BriefInfoPole -->", polePos)
                .Replace("<!-- BriefInfoPoleTime -->", fastestQual)
                .Replace("<!-- BriefInfoSimulator -->", WebUtility.HtmlEncode(gp.game + " " + gp.gameVersion))
                .Replace("<!-- BriefInfoTrack -->", WebUtility.HtmlEncode(context.trackName).Replace(" ", "&nbsp;"))
                .Replace("<!-- BriefInfoTrackLength -->", gp.track.length.ToString("#.#m"))
                .Replace("<!-- BriefInfoQual1Date -->", qual1date)
                .Replace("<!-- BriefInfoLaps -->", gp.race.lapsCount.ToString())
                .Replace("<!-- BriefInfoDrivers -->", gp.competitorsCount.ToString())
                .Replace("<!-- BriefInfoRaceDate -->", gp.race.start.ToString("F", CultureInfo.InvariantCulture.DateTimeFormat).Replace(" ", "&nbsp;"))
                .Replace("<!-- BriefInfoQual2Date -->", qual2date)
                .Replace("<!-- BriefInfoFastestLapOwner -->", WebUtility.HtmlEncode(gp.race.fastestLap.competitor.driver.name))
                .Replace("<!-- BriefInfoFastestLapTime -->", gp.race.fastestLap.ToString()); ;
            return res;

        }

        /// <summary>
        /// Generates the whole Summary table using supplied template and data from report.
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        private string ExportSummary(string template)
        {
            string res = "";

            // The maxima for overtakes and laps led are found first, so every row that holds a
            // maximum can be highlighted. When a maximum is 0, every row shows a highlighted "-"
            // for that column.
            int maxOvertakes = 0;
            int maxLapsLed = 0;
            string qualFastestLapBest = "";
            try
            {
                // The best qualifying lap text comes from the first entry in qualification order.
                // If the list is empty or that lap is missing, the exception is caught and the
                // text stays empty, so no qualifying time is highlighted.
                qualFastestLapBest = gp.qualification.positions[0].qualFastestLap.ToString();
            }
            catch { }
            // Best laps are found by comparing formatted text, so any lap whose text equals the
            // fastest lap's text is highlighted as well.
            string raceFastestLapBest = gp.race.fastestLap != null ? gp.race.fastestLap.ToString() : "";

            foreach (Competitor drv in gp.competitorItems)
            {
                if (drv.overtakes > maxOvertakes)
                {
                    maxOvertakes = drv.overtakes;
                }
                if (drv.lapsLed > maxLapsLed)
                {
                    maxLapsLed = drv.lapsLed;
                }
            }

            // Rows follow the GrandPrix indexer order, and each row fills the placeholders of the
            // row template. The placeholders of columns cut out by ExportSummaryHeader are absent,
            // so their Replace calls change nothing.
            for (int i = 0; i < gp.competitorsCount; i++)
            {
                // The qualifying position is the 1-based index in qualification order. A
                // competitor missing from that list gets IndexOf −1 and shows 0.
                string qualPos = (gp.qualification.positions.IndexOf(gp[i]) + 1).ToString();
                if (gp.qualification.positions.IndexOf(gp[i]) + 1 == 1)
                {
                    qualPos = "<span class='summary_pos_best'>" + qualPos + "</span>";
                }
                string driverName = WebUtility.HtmlEncode(gp[i].driver.name).Replace(" ", "&nbsp;");
                string team = WebUtility.HtmlEncode(gp[i].team);
                // When showCarNumbers is set, " #" and the car number are appended before
                // encoding.
                string carName = WebUtility.HtmlEncode(gp[i].car + (context.showCarNumbers ? " #" + gp[i].carNumber : "")).Replace(" ", "&nbsp;");
                string carClass = WebUtility.HtmlEncode(gp[i].car.carClass).Replace(" ", "&nbsp;");
                string lapCount = gp[i].raceLapItems.Count.ToString();
                // The row index is treated as the finishing order: row 0 is styled as the first
                // finisher, while the race winner's time is styled as the best.
                string finishPos = (gp.competitorItems.IndexOf(gp[i]) + 1).ToString();
                if (i == 0)
                {
                    finishPos = "<span class='summary_finish_best'>" + finishPos + "</span>";
                }

                string raceTime;
                // With the race difference column on, this cell shows each finisher's own race
                // duration and the difference goes into raceDiff. With it off, this cell itself
                // shows the difference to the winner.
                if (DB.options.exportShowRaceDiff)
                {
                    // Non-finishers show their finish status text, with spaces turned into &nbsp;.
                    if (!gp[i].didFinish)
                    {
                        raceTime = gp.competitorItems[i].FinishStatusString.Replace(" ", "&nbsp;");
                    }
                    else
                    {
                        if (gp[i] == gp.race.winner)
                        {
                            raceTime = "<span class='summary_racetime_best'>" + Lap.TimeDoubleToString(gp[i].raceDuration) + "</span>";
                        }
                        else
                        {
                            raceTime = Lap.TimeDoubleToString(gp[i].raceDuration);
                        }
                    }
                }
                else
                {
                    if (!gp[i].didFinish)
                    {
                        raceTime = gp.competitorItems[i].FinishStatusString.Replace(" ", "&nbsp;");
                    }
                    else if (gp[i] == gp.race.winner)
                    {
                        raceTime = "<span class='summary_racetime_best'>" + Lap.TimeDoubleToString(gp[i].raceDuration) + "</span>";
                    }
                    else if (gp[i].raceLapItems.Count == gp.race.lapsCount && gp[i].didFinish)
                    {
                        raceTime = "+" + Lap.TimeDoubleToString(gp[i].raceDuration - gp.race.winner.raceDuration);
                    }
                    else
                    {
                        int lapDiff = gp.race.lapsCount - gp[i].raceLapItems.Count;
                        raceTime = "+" + lapDiff + (lapDiff > 1 ? " laps" : " lap");
                    }
                }
                // raceDiff stays "-" when the column is off. "/" marks the winner, and
                // non-finishers also get "-".
                string raceDiff = "-";
                if (DB.options.exportShowRaceDiff)
                {
                    if (gp[i] == gp.race.winner)
                    {
                        raceDiff = "/";
                    }
                    else if (gp[i].didFinish)
                    {
                        if (gp[i].raceLapItems.Count == gp.race.lapsCount && gp[i].didFinish)
                        {
                            raceDiff = "+" + Lap.TimeDoubleToString(gp[i].raceDuration - gp.race.winner.raceDuration);
                        }
                        else
                        {
                            int lapDiff = gp.race.lapsCount - gp[i].raceLapItems.Count;
                            raceDiff = "+" + lapDiff + (lapDiff > 1 ? " laps" : " lap");
                        }
                    }
                    else
                    {
                        raceDiff = "-";
                    }
                }
                string fastestLap;
                if (gp[i].raceFastestLap != null)
                {
                    fastestLap = gp[i].raceFastestLap.ToString();
                }
                else
                {
                    fastestLap = "-";
                }
                // The highlight applies when the formatted lap equals the text of the race's
                // fastest lap.
                if (fastestLap == raceFastestLapBest)
                {
                    fastestLap = "<span class='summary_fastestlap_best'>" + fastestLap + "</span>";
                }
                string qualDiff;
                // The pole sitter shows "/". Others show the gap from their best qualifying lap to
                // the pole sitter's, for example 81.250 − 80.900 = 0.350, formatted by
                // Lap.TimeDoubleToString with a leading "+".
                if (gp[i].grandPrix.qualification.polePosition == gp[i])
                {
                    qualDiff = "/";
                }
                else if (gp[i].qualFastestLap != null)
                {
                    qualDiff = "+" + Lap.TimeDoubleToString(gp[i].qualFastestLap.time - gp[i].grandPrix.qualification.polePosition.qualFastestLap.time);
                }
                else
                {
                    qualDiff = "-";
                }
                string qualLaptime;
                if (gp[i].qualFastestLap != null)
                {
                    qualLaptime = gp[i].qualFastestLap.ToString();
                }
                else
                {
                    qualLaptime = "-";
                }
                if (qualLaptime == qualFastestLapBest)
                {
                    qualLaptime = "<span class='summary_quallaptime_best'>" + qualLaptime + "</span>";
                }
                string overtakes;
                // A zero count prints "-". Laps led, ballast and penalty follow the same rule,
                // printing only values above zero.
                if (gp[i].overtakes > 0)
                {
                    overtakes = gp[i].overtakes.ToString();
                }
                else
                {
                    overtakes = "-";
                }
                if (gp[i].overtakes == maxOvertakes)
                {
                    overtakes = "<span class='summary_overtakes_best'>" + overtakes + "</span>";
                }
                string lapsLed;
                if (gp[i].lapsLed > 0)
                {
                    lapsLed = gp[i].lapsLed.ToString();
                }
                else
                {
                    lapsLed = "-";
                }
                if (gp[i].lapsLed == maxLapsLed)
                {
                    lapsLed = "<span class='summary_lapsled_best'>" + lapsLed + "</span>";
                }
                string ballast;
                if (gp[i].ballast > 0)
                {
                    ballast = gp[i].ballast.ToString();
                }
                else
                {
                    ballast = "-";;
                }
                string penalty;
                if (gp[i].penalty > 0)
                {
                    penalty = gp[i].penalty.ToString();
                }
                else
                {
                    penalty = "-"; ;
                }
                // Every competitor's row is the same template filled with that competitor's
                // values, appended in row order.
                res += template
                    .Replace("<!-- QualPosition -->", qualPos)
                    .Replace("<!-- DriverName -->", driverName)
                    .Replace("<!-- Team -->", team)
                    .Replace("<!-- CarName -->", carName)
                    .Replace("<!-- CarClass -->", carClass)
                    .Replace("<!-- LapsCount -->", lapCount)
                    .Replace("<!-- FinishPosition -->", finishPos)
                    .Replace("<!-- RaceTime -->", raceTime)
                    .Replace("<!-- RaceDiff -->", raceDiff)
                    .Replace("<!-- FastestLap -->", fastestLap)
                    .Replace("<!-- Overtakes -->", overtakes)
                    .Replace("<!-- LapsLed -->", lapsLed)
                    .Replace("<!-- Ballast -->", ballast)
                    .Replace("<!-- Penalty -->", penalty)
                    .Replace("<!-- QualLaptime -->", qualLaptime)
                    .Replace("<!-- QualDiff -->", qualDiff);
            }
            return res;
        }

        /// <summary>
        ///	Calculates how many rows will be created.
        /// </summary>
        /// <returns></returns>
        private int CalculateRowsCount()
        {
            // Gives the number of ten-driver blocks, rounded up by integer division: 23
            // competitors give (23 − 1) / 10 + 1 = 3, 20 give 2, and 1 gives 1. With 0
            // competitors, C# truncation gives 0 + 1 = 1.
            int q = (gp.competitorsCount - 1) / 10 + 1;
            return q;
        }

        /// <summary>
        ///  Calculates how many competitors one row will have.
        ///  Currently this value is defined as competitorsCount &lt; 10 ? competitorsCount : 10
        /// </summary>
        /// <returns></returns>
        private int CalculateDriversPerRowCount()
        {
            // Limits a block to ten columns. With fewer competitors the block is exactly that
            // wide; for example, 7 competitors give one block of 7.
            return gp.competitorsCount < 10 ? gp.competitorsCount : 10;
        }
    }
}
