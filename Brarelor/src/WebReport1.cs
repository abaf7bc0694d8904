/*
 * Writes an HTML race report for one grand prix into an output folder, driven by an
 * HTMLGeneratorContext that carries the report data, the folder, the chosen pages and the display
 * options. The constructor must run first, because it creates the folder and copies the supporting
 * files from the Templates directory. Generate then builds pages one by one. Each generator reads
 * its t_ template, splits it at HTML comment markers, replaces or expands those markers with
 * escaped text and table rows, and returns the page, which SaveFile writes. The graph pages also
 * render PNG images through the report object and link them by fixed file names.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;

namespace Brarelor
{
    internal class WebReport1
    {
        /// <summary>
        /// Shared by every generator. It is the only source of the folder, the page flags, the
        /// grand prix data and the layout options.
        /// </summary>
        private HTMLGeneratorContext context;

        internal WebReport1(HTMLGeneratorContext context)
        {
            this.context = context;
            if (!Directory.Exists(context.folder))
                Directory.CreateDirectory(context.folder);
            // The path is relative to the current working directory. Files whose names start with
            // t_ are page templates read later by the generators. Every other file is copied into
            // the output folder, overwriting any earlier copy.
            string[] templates = Directory.GetFiles("Templates");
            string ds;
            foreach (string i in templates)
                if (!Path.GetFileName(i).StartsWith("t_"))
                {
                    ds = context.folder + "\\" + Path.GetFileName(i);
                    File.Copy(i, ds, true);
                }
        }

        internal void Generate()
        {
            // The info page is always written. The other pages are written only when their bit is
            // set in the pages flag set.
            SaveFile(GenerateInfoPage(), "\\g_info.htm");

            if ((context.pages & ExportReportPage.QualificationLaptimesTable) != 0)
                SaveFile(GenerateQualificationPage(), "\\g_qualification.htm");

            if ((context.pages & ExportReportPage.RaceLaptimesTable) != 0)
                SaveFile(GenerateRacePage(), "\\g_race.htm");

            if ((context.pages & ExportReportPage.PositionsGraph) != 0)
                SaveFile(GeneratePositionsPage(), "\\g_positions.htm");

            if ((context.pages & ExportReportPage.GapsGraph) != 0)
                SaveFile(GenerateGapsPage(), "\\g_gapsgraph.htm");

            if ((context.pages & ExportReportPage.RaceLaptimesGraph) != 0)
                SaveFile(GenerateRaceGraphPage(), "\\g_racegraph.htm");

            if ((context.pages & ExportReportPage.GapsTable) != 0)
                SaveFile(GenerateGapsTablePage(), "\\g_gaps.htm");
        }

        /// <summary>
        /// The filename is appended directly to the folder, so callers pass it with a leading
        /// backslash. An existing file is deleted first because File.OpenWrite does not truncate,
        /// and a shorter page would otherwise keep trailing bytes from the old one.
        /// </summary>
        private void SaveFile(string content, string filename)
        {
            Directory.CreateDirectory(context.folder);
            if (File.Exists(context.folder + filename))
                File.Delete(context.folder + filename);
            FileStream fileStream = null;
            StreamWriter streamWriter = null;
            try
            {
                fileStream = File.OpenWrite(context.folder + filename);
                // Text is written in code page 1251. The writer is closed before the stream, in
                // the finally block, so both are released even if the write throws.
                streamWriter = new StreamWriter(fileStream, Encoding.GetEncoding(1251));
                streamWriter.Write(content);
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        private string GenerateInfoPage()
        {
            StreamReader reader = new StreamReader("Templates\\t_info.htm");
            string pattern = reader.ReadToEnd();
            reader.Close();

            // The template is cut into three parts: the header before the start marker, the row
            // pattern between the markers with the markers themselves excluded, and the footer
            // after the stop marker. Both markers must be present, with start before stop, or
            // Substring throws.
            int repeatStart = pattern.IndexOf("<!-- CompetitorRepeatStart -->");
            int contentStart = repeatStart + "<!-- CompetitorRepeatStart -->".Length;
            int repeatStop = pattern.IndexOf("<!-- CompetitorRepeatStop -->");
            int contentStop = repeatStop + "<!-- CompetitorRepeatStop -->".Length;
            string beforeDrivers = pattern.Substring(0, repeatStart);
            string driversPattern = pattern.Substring(contentStart, repeatStop - contentStart);
            string afterDrivers = pattern.Substring(contentStop, pattern.Length - contentStop);

            GrandPrix gp = context.report.grandPrix;
            // A missing pole position, winner or fastest lap gives fixed placeholder text instead
            // of dereferencing null.
            string polePositionString = gp.qualification.polePosition == null ? "<not avaliable>" : Html(gp.qualification.polePosition.driver.ToString());
            string poleTimeString = gp.qualification.polePosition == null ? "<not available>" : gp.qualification.polePosition.qualFastestLap.ToString();
            string winnerString = gp.race.winner == null ? "<not available>" : Html(gp.race.winner.driver.ToString());
            string fastestString = gp.race.fastestLap == null ? "<not available>" : Html(gp.race.fastestLap.competitor.driver.ToString());
            string fastestLapString = gp.race.fastestLap == null ? "<not available>" : gp.race.fastestLap.ToString();
            // Track length divided by the winner's average lap time, scaled by 3.6, gives km/h
            // when length is in metres and time in seconds. For example, 5000 / 90 = 55.56, and
            // 55.56 × 3.6 gives "200.0kph".
            string averageString = gp.race.winner == null ? "<not available>" : String.Format("{0:###.0}kph", (gp.track.length / gp.race.winner.averageLapTime) * 3.6f);

            // Header placeholders are replaced only in the part before the driver rows. An unset
            // qualification start (DateTime.MinValue) gives an empty string.
            string info = beforeDrivers.Replace("<!-- Simulator -->", gp.game + " " + gp.gameVersion)
                                       .Replace("<!-- PolePosition -->", polePositionString)
                                       .Replace("<!-- Track -->", Html(gp.track.ToString()))
                                       .Replace("<!-- PolePositionTime -->", poleTimeString)
                                       .Replace("<!-- RaceDateTime -->", gp.race.start.ToString())
                                       .Replace("<!-- Winner -->", winnerString)
                                       .Replace("<!-- QualificationDateTime -->", gp.qualification.start == DateTime.MinValue ? "" : gp.qualification.start.ToString())
                                       .Replace("<!-- AverageSpeed -->", averageString)
                                       .Replace("<!-- LapsCount -->", gp.race.lapsCount.ToString())
                                       .Replace("<!-- FastestLapOwner -->", fastestString)
                                       .Replace("<!-- DriversCount -->", gp.competitorsCount.ToString())
                                       .Replace("<!-- FastestLapTime -->", fastestLapString);

            // One row per competitor, in gp's indexer order. Start is the 1-based index in the
            // qualification order, and Finish the 1-based index in competitorItems. A competitor
            // missing from a list gets IndexOf's -1, so it shows 0.
            for (int i = 0; i < context.report.grandPrix.competitorsCount; i++)
            {
                string driverString = driversPattern.Replace("<!-- Start -->", (gp.qualification.positions.IndexOf(gp[i]) + 1).ToString())
                                                    .Replace("<!-- Driver -->", Html(gp[i].driver.name))
                                                    .Replace("<!-- Car -->", Html(gp[i].car.ToString() + (context.showCarNumbers ? " #" + gp[i].carNumber.ToString() : "")))
                                                    .Replace("<!-- CarClass -->", Html(gp[i].car.carClass))
                                                    .Replace("<!-- Laps -->", gp[i].raceLapItems.Count.ToString())
                                                    .Replace("<!-- Finish -->", (gp.competitorItems.IndexOf(gp[i]) + 1).ToString());

                // Non-finishers show their status; the winner shows the full race time; others on the
                // lead lap show the gap to the winner, the rest show laps down, e.g. 58 of 60 laps
                // gives "+2 laps".
                if (!gp[i].didFinish)
                    driverString = driverString.Replace("<!-- RaceTime -->", gp[i].FinishStatusString);
                else if (gp[i] == gp.race.winner)
                    driverString = driverString.Replace("<!-- RaceTime -->", Lap.TimeDoubleToString(gp[i].raceDuration));
                else
                    if (gp[i].raceLapItems.Count == gp.race.lapsCount && gp[i].didFinish)
                        driverString = driverString.Replace("<!-- RaceTime -->", "+" + Lap.TimeDoubleToString(gp[i].raceDuration - gp.race.winner.raceDuration));
                    else
                    {
                        // A single lap down uses the singular form, giving "+1 lap".
                        int lapDown = gp.race.lapsCount - gp[i].raceLapItems.Count;
                        driverString = driverString.Replace("<!-- RaceTime -->", "+" + lapDown.ToString() + (lapDown > 1 ? " laps" : " lap"));
                    }
                // Competitors with no recorded fastest race lap or qualifying lap show "n/a" in
                // that cell.
                if (gp[i].raceFastestLap != null)
                    driverString = driverString.Replace("<!-- FastestLap -->", gp[i].raceFastestLap.ToString());
                else
                    driverString = driverString.Replace("<!-- FastestLap -->", "n/a");
                if (gp[i].qualFastestLap != null)
                    driverString = driverString.Replace("<!-- QualTime -->", gp[i].qualFastestLap.ToString());
                else
                    driverString = driverString.Replace("<!-- QualTime -->", "n/a");

                // The row pattern holds only cells; the tr with its class is added here. The first
                // row (i = 0) gets class odd.
                info += (i % 2 == 0 ? "<tr class='odd'>" : "<tr class='even'>") + driverString + "</tr>";
            }
            // The footer receives the program's full name from the application settings.
            info += afterDrivers.Replace("<!-- Version -->", Brarelor.Properties.Settings.Default.FullName);
            return info;
        }

        /// <summary>
        /// The template must contain the TableContent marker. The generated table replaces it,
        /// between the text before and after it.
        /// </summary>
        private string GenerateQualificationPage()
        {
            StreamReader reader = new StreamReader("Templates\\t_qualification.htm");
            string pattern = reader.ReadToEnd();
            reader.Close();
            GrandPrix gp = context.report.grandPrix;

            int contentStart = pattern.IndexOf("<!-- TableContent -->");
            int contentStop = contentStart + "<!-- TableContent -->".Length;
            string beforeTable = pattern.Substring(0, contentStart);
            string afterTable = pattern.Substring(contentStop, pattern.Length - contentStop);

            string lapsString = beforeTable;

            lapsString += "<tr>";

            // Competitors are split into groups of columnsNumberQual columns, and each group gets
            // its own header row and lap rows stacked below the previous group. With 20
            // competitors and 8 columns the groups are 0–7, 8–15 and 16–19, the last one clamped
            // to the competitor count.
            int groupLength = context.columnsNumberQual;
            int groupStart = 0;
            int groupStop = groupLength - 1;
            if (groupStop >= gp.competitorsCount)
                groupStop = gp.competitorsCount - 1;

            List<Competitor> list;
            // The option string is matched by substring. "Qual" and "Race" use the existing order
            // lists directly. Otherwise a copy of competitorItems is sorted by last or full name,
            // so the shared list keeps its finishing order. If neither name option matches, the
            // copy stays in finishing order.
            if (this.context.sortDriversQual.Contains("Qual"))
                list = this.context.report.grandPrix.qualification.positions;
            else if (this.context.sortDriversQual.Contains("Race"))
                list = this.context.report.grandPrix.competitorItems;
            else
            {
                list = new List<Competitor>(gp.competitorsCount);
                foreach (Competitor competitor in gp.competitorItems)
                    list.Add(competitor);
                if (this.context.sortDriversQual.Contains("Last"))
                    list.Sort(new Competitor.CompetitorByLastNameComparer());
                else if (this.context.sortDriversQual.Contains("Full"))
                    list.Sort(new Competitor.CompetitorByFullNameComparer());
            }

            for (; ; )
            {
                lapsString += "<th width='4%' scope='col'>Lap</th>";
                for (int i = groupStart; i <= groupStop; i++)
                {
                    string s;
                    // The number shown in parentheses after the name is the 1-based qualifying or
                    // finishing position. Any other option shows the name alone.
                    if (this.context.driverNumberQual.Contains("Qual"))
                        s = (gp.qualification.positions.IndexOf(list[i]) + 1).ToString();
                    else if (this.context.driverNumberQual.Contains("Finish"))
                        s = (gp.competitorItems.IndexOf(list[i]) + 1).ToString();
                    else
                    {
                        lapsString += String.Format("<th>{0}</th>", Html(list[i].driver.name));
                        continue;
                    }
                    lapsString += String.Format("<th>{0}&nbsp;({1})</th>", Html(list[i].driver.name), s);
                }
                lapsString += "</tr>";

                // The row for lap 1 also finds lapsCount, the most qualifying laps of anyone in
                // the group. Rows for laps 2 to lapsCount follow, and shorter runs are padded with
                // n/a cells.
                int lapsCount = 0;
                lapsString += "</tr><tr class='odd'>";

                lapsString += "<td>1</td>";
                for (int i = groupStart; i <= groupStop; i++)
                {
                    if (list[i].qualLapItems.Count > 0)
                    {
                        if (list[i].qualLapItems.Count > lapsCount)
                            lapsCount = list[i].qualLapItems.Count;
                        string color = "";
                        // The else binds to the inner if, so personalFastest is applied only when
                        // highlightQualFastest is on. The pole sitter's fastest lap is marked
                        // fastest, and a competitor's own best is marked personalFastest.
                        if (context.highlightQualFastest)
                            if (list[i].qualLapItems[0] == (gp.qualification.polePosition).qualFastestLap)
                                color = " class='fastest'";
                            else if (list[i].qualLapItems[0] == (list[i]).qualFastestLap)
                                color = " class='personalFastest'";
                        lapsString += String.Format("<td{0}>{1}</td>", color, list[i].qualLapItems[0].ToString());
                    }
                    else
                        lapsString += String.Format("<td class='na'>n/a</td>");
                }
                lapsString += "</tr>";
                for (int l = 1; l < lapsCount; l++)
                {
                    // Lap l + 1 is the number shown, so laps 1, 3, 5… get class odd and
                    // even-numbered laps get class even.
                    lapsString += (l % 2 == 0 ? "<tr class='odd'>" : "<tr class='even'>");
                    lapsString += String.Format("<td>{0}</td>", (l + 1).ToString());
                    for (int i = groupStart; i <= groupStop; i++)
                    {
                        if (list[i].qualLapItems.Count > l)
                        {
                            string color = "";
                            if (context.highlightQualFastest)
                                if (list[i].qualLapItems[l] == (gp.qualification.polePosition).qualFastestLap)
                                    color = " class='fastest'";
                                else if ((list[i].qualLapItems[l]) == (list[i]).qualFastestLap)
                                    color = " class='personalFastest'";
                            lapsString += String.Format("<td{0}>{1}</td>", color, list[i].qualLapItems[l].ToString());
                        }
                        else
                            lapsString += String.Format("<td class='na'>n/a</td>");
                    }
                    lapsString += "</tr>";
                }
                // The window moves by a full group with no overlap. The loop ends once the clamped
                // stop falls below the new start: after 16–19 with 20 competitors, start 24
                // exceeds stop 19.
                groupStart += groupLength;
                groupStop += groupLength;
                if (groupStop >= gp.competitorsCount)
                    groupStop = gp.competitorsCount - 1;
                if (groupStart > groupStop)
                    break;
            }

            lapsString += afterTable;

            return lapsString;
        }

        private string GenerateRacePage()
        {
            StreamReader reader = new StreamReader("Templates\\t_race.htm");
            string pattern = reader.ReadToEnd();
            reader.Close();
            GrandPrix gp = context.report.grandPrix;

            int contentStart = pattern.IndexOf("<!-- TableContent -->");
            int contentStop = contentStart + "<!-- TableContent -->".Length;
            string beforeTable = pattern.Substring(0, contentStart);
            string afterTable = pattern.Substring(contentStop, pattern.Length - contentStop);

            string lapsString = beforeTable;

            lapsString += "<tr>";

            int groupLength = context.columnsNumberRace;
            int groupStart = 0;
            int groupStop = groupLength - 1;
            if (groupStop >= gp.competitorsCount)
                groupStop = gp.competitorsCount - 1;

            List<Competitor> list;
            // Drivers are ordered as on the qualification page, but using the race-specific
            // options.
            if (this.context.sortDriversRace.Contains("Qual"))
                list = this.context.report.grandPrix.qualification.positions;
            else if (this.context.sortDriversRace.Contains("Race"))
                list = this.context.report.grandPrix.competitorItems;
            else
            {
                list = new List<Competitor>(gp.competitorsCount);
                foreach (Competitor competitor in gp.competitorItems)
                    list.Add(competitor);
                if (this.context.sortDriversRace.Contains("Last"))
                    list.Sort(new Competitor.CompetitorByLastNameComparer());
                else if (this.context.sortDriversRace.Contains("Full"))
                    list.Sort(new Competitor.CompetitorByFullNameComparer());
            }

            // The layout matches the qualification table, except that lap data comes from
            // raceLapItems and columns come from columnsNumberRace.
            for (; ; )
            {
                lapsString += "<th width='4%' scope='col'>Lap</th>";
                for (int i = groupStart; i <= groupStop; i++)
                {
                    string s;
                    if (this.context.driverNumberRace.Contains("Qual"))
                        s = (gp.qualification.positions.IndexOf(list[i]) + 1).ToString();
                    else if (this.context.driverNumberRace.Contains("Finish"))
                        s = (gp.competitorItems.IndexOf(list[i]) + 1).ToString();
                    else
                    {
                        lapsString += String.Format("<th>{0}</th>", Html(list[i].driver.name));
                        continue;
                    }
                    lapsString += String.Format("<th>{0}&nbsp;({1})</th>", Html(list[i].driver.name), s);
                }

                // As before, lapsCount is the longest race-lap list within the current group,
                // found while the lap-1 row is written.
                int lapsCount = 0;
                lapsString += "</tr><tr class='odd'>";

                lapsString += "<td>1</td>";
                for (int i = groupStart; i <= groupStop; i++)
                {
                    if (list[i].raceLapItems.Count > 0)
                    {
                        if (list[i].raceLapItems.Count > lapsCount)
                            lapsCount = list[i].raceLapItems.Count;
                        string color = "";
                        // A lap not marked accurate gets its own class and is never highlighted as
                        // fastest. Otherwise the race-wide fastest lap and each competitor's own
                        // best are highlighted when highlightRaceFastest is set.
                        if (!(list[i].raceLapItems[0].accurate))
                            color = " class='inaccurate'";
                        else if (context.highlightRaceFastest)
                            if (list[i].raceLapItems[0] == (gp.race.fastestLap))
                                color = " class='fastest'";
                            else if (list[i].raceLapItems[0] == (list[i]).raceFastestLap)
                                color = " class='personalFastest'";
                        lapsString += String.Format("<td{0}>{1}</td>", color, list[i].raceLapItems[0].ToString());
                    }
                    else
                        lapsString += String.Format("<td class='na'>n/a</td>");
                }
                lapsString += "</tr>";
                // Rows for laps 2 and up follow the same odd/even class pattern and n/a padding as
                // the qualification table.
                for (int l = 1; l < lapsCount; l++)
                {
                    lapsString += (l % 2 == 0 ? "<tr class='odd'>" : "<tr class='even'>");
                    lapsString += String.Format("<td>{0}</td>", (l + 1).ToString());
                    for (int i = groupStart; i <= groupStop; i++)
                    {
                        if (list[i].raceLapItems.Count > l)
                        {
                            string color = "";
                            if (!list[i].raceLapItems[l].accurate)
                                color = " class='notAccurate'";
                            else if (context.highlightRaceFastest)
                                if (list[i].raceLapItems[l] == (gp.race.fastestLap))
                                    color = " class='fastest'";
                                else if (list[i].raceLapItems[l] == (list[i]).raceFastestLap)
                                    color = " class='personalFastest'";
                            lapsString += String.Format("<td{0}>{1}</td>", color, list[i].raceLapItems[l].ToString());
                        }
                        else
                            lapsString += String.Format("<td class='na'>n/a</td>");
                    }
                    lapsString += "</tr>";
                }
                // The groups step by a full columnsNumberRace, ending when the clamped stop falls
                // below the next start.
                groupStart += groupLength;
                groupStop += groupLength;
                if (groupStop >= gp.competitorsCount)
                    groupStop = gp.competitorsCount - 1;
                if (groupStart > groupStop)
                    break;
            }

            lapsString += afterTable;

            return lapsString;
        }

        private string GeneratePositionsPage()
        {
            StreamReader reader = new StreamReader("Templates\\t_positions.htm");
            string pattern = reader.ReadToEnd();
            reader.Close();
            // The template markers become image tags with fixed relative names, so the PNGs must
            // be saved beside the page under exactly these names.
            string info = pattern.Replace("<!-- PositionsPicture -->", "<img src='g_positions.png' />").Replace("<!-- LegendPicture -->", "<img src='g_legend.png' />");

            // The legend height is asked of the report for the configured width. The legend is
            // then drawn at that size on white and saved as g_legend.png.
            Size legendSize = new Size(context.legendWidth, context.report.GetLegendHeight(context.legendWidth));
            Bitmap legend = context.report.CreateLegendImage(legendSize, Color.White);
            legend.Save(context.folder + "\\g_legend.png", ImageFormat.Png);

            // The positions chart is drawn at the configured picture size on white and saved in
            // the output folder.
            Bitmap positions = context.report.CreatePositionsImage(context.positionsPictureSize, Color.White);
            positions.Save(context.folder + "\\g_positions.png", ImageFormat.Png);

            return info;
        }

        private string GenerateGapsPage()
        {
            StreamReader reader = new StreamReader("Templates\\t_gapsgraph.htm");
            string pattern = reader.ReadToEnd();
            reader.Close();
            // The page links g_legend.png, which is the image saved by GeneratePositionsPage.
            string info = pattern.Replace("<!-- GapsPicture -->", "<img src='g_gaps.png' />").Replace("<!-- LegendPicture -->", "<img src='g_legend.png' />");
            // The gaps chart is rendered at gapsPictureSize on white and saved under the name the
            // page links.
            Bitmap gaps = context.report.CreateGapsImage(context.gapsPictureSize, Color.White);
            gaps.Save(context.folder + "\\g_gaps.png", ImageFormat.Png);
            return info;
        }

        private string GenerateRaceGraphPage()
        {
            StreamReader reader = new StreamReader("Templates\\t_racegraph.htm");
            string pattern = reader.ReadToEnd();
            reader.Close();
            string info = pattern.Replace("<!-- RaceGraphPicture -->", "<img src='g_racegraph.png' />").Replace("<!-- LegendPicture -->", "<img src='g_legend.png' />");
            // The lap-time chart is drawn at raceLaptimesSize on white. Like the gaps page, it
            // links the shared legend image.
            Bitmap race = context.report.CreateRaceImage(context.raceLaptimesSize, Color.White);
            race.Save(context.folder + "\\g_racegraph.png", ImageFormat.Png);
            return info;
        }

        private string GenerateGapsTablePage()
        {
            StreamReader reader = new StreamReader("Templates\\t_gaps.htm");
            string pattern = reader.ReadToEnd();
            reader.Close();

            GrandPrix gp = context.report.grandPrix;

            int contentStart = pattern.IndexOf("<!-- TableContent -->");
            int contentStop = contentStart + "<!-- TableContent -->".Length;
            string beforeTable = pattern.Substring(0, contentStart);
            string afterTable = pattern.Substring(contentStop, pattern.Length - contentStop);

            string lapsString = beforeTable;

            // Columns here are race positions, not competitors. This static Driver flag is set
            // from the options while the table's names are built, and reset to false before
            // returning.
            Driver.showLastName = !DB.options.showFullNamesInTables;

            // grandPrix.positions is indexed [lap, position], and a null entry marks missing data.
            // Each group of columnsNumberGaps positions alternates name and gap columns.
            int groupLength = context.columnsNumberGaps;
            int groupStart = 0;
            int groupStop = groupLength - 1;
            if (groupStop >= gp.competitorsCount)
                groupStop = gp.competitorsCount - 1;

            // Groups overlap by one position, so the gap across a group boundary still appears.
            // With a group length of 5 and 12 competitors the groups are 0–4, 4–8 and 8–11.
            do
            {
                // A group covering a single position is skipped because it has no gap to show.
                // That position was already the last column of the previous group: with 9
                // competitors and length 5, the leftover group 8–8 stops here.
                if (groupStop - groupStart < 1)
                    break;
                // Output also stops once lap 0 has no entry at the group's second position.
                if (context.report.grandPrix.positions[0, groupStart + 1] == null)
                    break;
                lapsString += "<tr>";
                lapsString += "<th>Lap</th>";
                lapsString += "<th>#" + (groupStart + 1).ToString() + "</th>";
                // The header shows "#n" for each position, with a Gap column between neighbours.
                // It stops early when the next position is past the array's second dimension or
                // has no lap-0 entry.
                for (int i = groupStart; i < groupStop; i++)
                {
                    lapsString += "<th>Gap</th>";
                    lapsString += "<th>#" + (i + 2).ToString() + "</th>";
                    if (i + 2 > context.report.grandPrix.positions.GetUpperBound(1))
                        break;
                    if (context.report.grandPrix.positions[0, i + 2] == null)
                        break;
                }
                // One row is written per race lap, ending at the first lap with no entry at the
                // group's second position.
                for (int j = 0; j < gp.race.lapsCount; j++)
                {
                    if (context.report.grandPrix.positions[j, groupStart + 1] == null)
                        break;
                    lapsString += "</tr><tr class='" + (j % 2 == 0 ? "even" : "odd") + "'>";
                    lapsString += "<td class='gapLapNo'>" + (j + 1).ToString() + "</td>";
                    // Cells alternate driver name and gap to the next position. A row stops at a
                    // missing entry, and stops after the last position's name so that no gap
                    // points outside the group.
                    for (int i = groupStart; i <= groupStop; i++)
                    {
                        if (context.report.grandPrix.positions[j, i] == null)
                            break;
                        lapsString += "<td class='gapDriverName'>" + Html(context.report.grandPrix.positions[j, i].competitor.driver.ToString()) + "</td>";
                        if (i >= groupStop)
                            break;
                        if (context.report.grandPrix.positions[j, i + 1] == null)
                            break;
                        // The gap is the later position's time minus the earlier one on the same
                        // lap. For example, 95.250 − 93.125 = 2.125 is written as "+2.125".
                        double gap = context.report.grandPrix.positions[j, i + 1].time - context.report.grandPrix.positions[j, i].time;
                        lapsString += "<td class='gapTime'>" + gap.ToString("+0.000") + "</td>";
                    }
                }
                // The next group starts at the previous group's last position, which creates the
                // overlap of one.
                groupStart += groupLength - 1;
                groupStop += groupLength - 1;
                if (groupStop >= gp.competitorsCount)
                    groupStop = gp.competitorsCount - 1;
            } while (groupStart <= groupStop);

            // This closes the final data row, since each row is opened by the "</tr><tr" written
            // before it.
            lapsString += "</tr>";

            Driver.showLastName = false;

            lapsString += afterTable;

            return lapsString;
        }

        private static string Html(string text)
        {
            // Driver names, cars and track text pass through HTML encoding, so characters such as
            // < or & appear as text rather than breaking the markup.
            return WebUtility.HtmlEncode(text);
        }
    }
}
