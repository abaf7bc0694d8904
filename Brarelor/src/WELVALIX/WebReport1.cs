/*
 * Exports a grand prix to a folder of HTML pages. The constructor prepares the output folder and
 * copies support files from the Templates directory. Generate then writes an info page, plus one
 * table or chart page for each flag set in context.pages. Each page reads a t_*.htm template,
 * splits it at marker comments or replaces placeholder comments, and fills it from
 * context.report.grandPrix. Chart pages also save a PNG beside the page. The lap and gap tables
 * split drivers into blocks of a configured column count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

using DevAge.Drawing;

namespace Brarelor.WELVALIX
{
    /// <summary>
    /// Holds only the export context; every page method reads its options, data and output folder
    /// from it.
    /// </summary>
    class WebReport1
    {
        readonly HTMLGeneratorContext context;

        internal WebReport1(HTMLGeneratorContext context)
        {
            this.context = context;
            // Create destination directory if dont exists
            if (!Directory.Exists(context.folder))
            {
                Directory.CreateDirectory(context.folder);
            }
            // Copy style file
            string[] styleFilenames = Directory.GetFiles("Templates");
            foreach (string sourceFile in styleFilenames)
            {
                if (!Path.GetFileName(sourceFile).StartsWith("t_"))
                {
                    // The folder is joined with a backslash, the same separator every output path
                    // in this class uses.
                    string destinationFile = context.folder + "\\" + Path.GetFileName(sourceFile);
                    File.Copy(sourceFile, destinationFile, true);
                }
            }
        }

        internal void Generate()
        {
            // The info page is always written. Each other page depends on its own bit in
            // context.pages, so any combination can be exported.
            SaveFile(GenerateInfoPage(), "\\g_info.htm");

            if ((context.pages & ExportReportPage.QualificationLaptimesTable) != 0)
                SaveFile(GenerateQualificationPage(), "\\g_qualification.htm");

            if ((context.pages & ExportReportPage.RaceLaptimesTable) != 0)
                SaveFile(GenerateRacePage(), "\\g_race.htm");

            // The positions, gaps and race-graph pages all link to g_legend.png, so it is saved
            // once when any of them is written.
            if ((context.pages & (ExportReportPage.PositionsGraph | ExportReportPage.GapsGraph | ExportReportPage.RaceLaptimesGraph)) != 0)
                SaveLegend();

            if ((context.pages & ExportReportPage.PositionsGraph) != 0)
                SaveFile(GeneratePositionsPage(), "\\g_positions.htm");

            if ((context.pages & ExportReportPage.GapsGraph) != 0)
                SaveFile(GenerateGapsPage(), "\\g_gapsgraph.htm");

            if ((context.pages & ExportReportPage.RaceLaptimesGraph) != 0 )
                SaveFile(GenerateRaceGraphPage(), "\\g_racegraph.htm");

            if ((context.pages & ExportReportPage.GapsTable) != 0)
                SaveFile(GenerateGapsTablePage(), "\\g_gaps.htm");
        }

        /// <summary>
        /// Every filename passed in begins with a backslash and is appended directly to
        /// context.folder.
        /// </summary>
        private void SaveFile(string content, string filename)
        {
            Directory.CreateDirectory(context.folder);
            // File.OpenWrite does not truncate an existing file. Deleting it first keeps a shorter
            // page from ending with leftover bytes of an older, longer one.
            if (File.Exists(context.folder + filename))
            {
                File.Delete(context.folder + filename);
            }
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                fs = File.OpenWrite(context.folder + filename);
                // Pages are encoded in code page 1251, so template or driver text outside that
                // code page is not preserved in the output.
                sw = new StreamWriter(fs, Encoding.GetEncoding(1251));
                sw.Write(content);
            }
            finally
            {
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Splits t_info.htm into three parts: a header, a row fragment between
        /// CompetitorRepeatStart and CompetitorRepeatStop, and a footer. The header gets the
        /// session summary. The fragment is filled once per competitor and appended as a striped
        /// table row. The footer gets the program name.
        /// </summary>
        private string GenerateInfoPage()
        {
            StreamReader sr = new StreamReader("Templates\\t_info.htm");
            string content = sr.ReadToEnd();
            sr.Close();
            int repeatTagStartIndex = content.IndexOf("<!-- CompetitorRepeatStart -->");
            // The *Length values are the end offset of each marker, where the text after it
            // begins. Both markers must be present with the start marker first; otherwise IndexOf
            // returns -1 or a length goes negative, and Substring throws.
            int repeatTagStartLength = repeatTagStartIndex + "<!-- CompetitorRepeatStart -->".Length;
            int repeatTagStopIndex = content.IndexOf("<!-- CompetitorRepeatStop -->");
            int repeatTagStopLength = repeatTagStopIndex + "<!-- CompetitorRepeatStop -->".Length;
            string firstPart = content.Substring(0, repeatTagStartIndex);
            string secondPart = content.Substring(repeatTagStartLength, repeatTagStopIndex - repeatTagStartLength);
            string thirdPart = content.Substring(repeatTagStopLength, content.Length - repeatTagStopLength);

            //generate firstPart
            GrandPrix gp = context.report.grandPrix;
            // Each summary value falls back to a placeholder when its source object is null, so a
            // session without a pole position, winner or fastest lap still renders.
            string pp = gp.qualification.polePosition == null ? "<not avaliable>" : gp.qualification.polePosition.driver.ToString();
            string ppt = gp.qualification.polePosition == null ? "<not available>" : gp.qualification.polePosition.qualFastestLap.ToString();
            string winner = gp.race.winner == null ? "<not available>" : gp.race.winner.driver.ToString();
            string fastestlap = gp.race.fastestLap == null ? "<not available>" : gp.race.fastestLap.competitor.driver.ToString();
            string fastestlaptime = gp.race.fastestLap == null ? "<not available>" : gp.race.fastestLap.ToString();
            // Track length divided by the winner's average lap time is multiplied by 3.6, the
            // metres-per-second to km/h factor that matches the kph suffix. For example, 5000 and
            // 100 give 50 * 3.6 = "180.0kph".
            string averagespeed = gp.race.winner == null ? "<not available>" : String.Format("{0:###.0}kph", (((double)gp.track.length / gp.race.winner.averageLapTime) * 3.6f));
            firstPart = firstPart.Replace
                ("<!-- Simulator -->", gp.game + " " + gp.gameVersion)
                .Replace("<!-- PolePosition -->", pp)
                .Replace("<!-- Track -->", gp.track.ToString())
                .Replace("<!-- PolePositionTime -->", ppt)
                .Replace("<!-- RaceDateTime -->", gp.race.start.ToString())
                .Replace("<!-- Winner -->", winner)
                .Replace("<!-- QualificationDateTime -->", gp.qualification.start != DateTime.MinValue ? gp.qualification.start.ToString() : "")
                .Replace("<!-- AverageSpeed -->", averagespeed)
                .Replace("<!-- LapsCount -->", gp.race.lapsCount.ToString())
                .Replace("<!-- FastestLapOwner -->", fastestlap)
                .Replace("<!-- DriversCount -->", gp.competitorsCount.ToString())
                .Replace("<!-- FastestLapTime -->", fastestlaptime);
            // generate secondPart
            for (int i = 0; i < context.report.grandPrix.competitorsCount; i++)
            {
                // Start and Finish are 1-based indexes into the qualifying order and the
                // competitorItems order. A competitor missing from a list gets IndexOf -1 and so
                // shows 0.
                string tmp = secondPart
                    .Replace("<!-- Start -->", (gp.qualification.positions.IndexOf(gp[i]) + 1).ToString())
                    .Replace("<!-- Driver -->", gp[i].driver.name)
                    .Replace("<!-- Car -->", gp[i].car + (context.showCarNumbers ? " #" + gp[i].carNumber : ""))
                    .Replace("<!-- CarClass -->", gp[i].car.carClass)
                    .Replace("<!-- Laps -->", gp[i].raceLapItems.Count.ToString())
                    .Replace("<!-- Finish -->", (gp.competitorItems.IndexOf(gp[i]) + 1).ToString());
                // Non-finishers show their finish status text instead of a time.
                if (!gp[i].didFinish)
                {
                    tmp = tmp.Replace("<!-- RaceTime -->", gp.competitorItems[i].FinishStatusString);
                }
                else
                {
                    // The race winner shows the absolute race time. Every other finisher shows a
                    // "+" value relative to the winner.
                    if (gp[i] == gp.race.winner)
                    {
                        tmp = tmp.Replace("<!-- RaceTime -->", Lap.TimeDoubleToString(gp[i].raceDuration));
                    }
                    else
                    {
                        // A finisher who completed the full lap count shows the time behind the
                        // winner. For example, 3612.75 minus 3600.5 gives "+" followed by 12.25
                        // formatted by Lap.TimeDoubleToString.
                        if (gp[i].raceLapItems.Count == gp.race.lapsCount && gp[i].didFinish)
                        {
                            tmp = tmp.Replace("<!-- RaceTime -->", "+" + Lap.TimeDoubleToString(gp[i].raceDuration - gp.race.winner.raceDuration));
                        }
                        else
                        {
                            // A finisher with fewer laps than the race distance shows the lap
                            // deficit: 50 race laps and 48 completed give "+2 laps", and a one-lap
                            // deficit gives "+1 lap".
                            int lappedBy = gp.race.lapsCount - gp[i].raceLapItems.Count;
                            tmp = tmp.Replace("<!-- RaceTime -->", "+" + lappedBy + (lappedBy > 1 ? " laps" : " lap"));
                        }
                    }
                }
                if (gp[i].raceFastestLap != null)
                {
                    tmp = tmp.Replace("<!-- FastestLap -->", gp[i].raceFastestLap.ToString());
                }
                else
                {
                    tmp = tmp.Replace("<!-- FastestLap -->", "n/a");
                }
                if (gp[i].qualFastestLap != null)
                {
                    tmp = tmp.Replace("<!-- QualTime -->", gp[i].qualFastestLap.ToString());
                }
                else
                {
                    tmp = tmp.Replace("<!-- QualTime -->", "n/a");
                }
                // Rows are counted from one, so the first competitor (i = 0) gets the 'odd' class.
                firstPart += (i % 2 == 0 ? "<tr class='odd'>" : "<tr class='even'>") + tmp + "</tr>";
            }
            // add thirdPart
            firstPart += thirdPart.Replace("<!-- Version -->", Properties.Settings.Default.FullName);

            return firstPart;
        }

        /// <summary>
        /// Builds the qualifying lap-time table, with drivers as columns and laps as rows. When
        /// there are more drivers than context.columnsNumberQual, further blocks of that many
        /// columns are appended below.
        /// </summary>
        private string GenerateQualificationPage()
        {
            StreamReader sr = new StreamReader("Templates\\t_qualification.htm");
            string content = sr.ReadToEnd();
            sr.Close();
            var gp = context.report.grandPrix;

            int tagStartIndex = content.IndexOf("<!-- TableContent -->");
            int tagStartLength = tagStartIndex + "<!-- TableContent -->".Length;
            string firstPart = content.Substring(0, tagStartIndex);
            string secondPart = content.Substring(tagStartLength, content.Length - tagStartLength);

            // build page
            string body = firstPart;
            body += "<tr>";

            // build the table
            // we have the number of columns in the static member
            int columnsCount = context.columnsNumberQual;
            // Block bounds are inclusive indexes. For example, 5 columns and 12 competitors give
            // blocks 0–4, 5–9 and 10–11; then startIndex 15 exceeds stopIndex 11 and the loop
            // ends.
            int startIndex = 0, stopIndex = columnsCount - 1;
            if (stopIndex >= gp.competitorsCount)
                stopIndex = gp.competitorsCount - 1;

            // we sort the driver positions in order specified by the user
            List<Competitor> iterator;
            // The sort option is matched by substring. "Qual" and "Race" iterate the grand prix
            // lists directly. The name orders sort a copy, so competitorItems itself is never
            // reordered.
            if (context.sortDriversQual.Contains("Qual"))
            {
                iterator = context.report.grandPrix.qualification.positions;
            }
            else if (context.sortDriversQual.Contains("Race"))
            {
                iterator = context.report.grandPrix.competitorItems;
            }
            else
            {
                iterator = new List<Competitor>(gp.competitorsCount);
                foreach (Competitor c in gp.competitorItems)
                {
                    iterator.Add(c);
                }
                if (context.sortDriversQual.Contains("Last"))
                {
                    iterator.Sort(new Competitor.CompetitorByLastNameComparer());
                }
                else if (context.sortDriversQual.Contains("Full"))
                {
                    iterator.Sort(new Competitor.CompetitorByFullNameComparer());
                }
                else
                {
                    // we don't sort...
                    // it's enough to leave the iterator
                }
            }

            do
            {
                body += "<th width='4%' scope='col'>Lap</th>";
                for (int i = startIndex; i <= stopIndex; i++)
                {
                    string number;
                    // The number in brackets after each name is the driver's 1-based qualifying or
                    // finishing position. Any other setting shows the name alone.
                    if (context.driverNumberQual.Contains("Qual"))
                    {
                        number = (gp.qualification.positions.IndexOf(iterator[i]) + 1).ToString();
                    }
                    else if (context.driverNumberQual.Contains("Finish"))
                    {
                        number = (gp.competitorItems.IndexOf(iterator[i]) + 1).ToString();
                    }
                    else
                    {
                        body += "<th>" + iterator[i].driver.name + "</th>";
                        continue;
                    }
                    body += "<th>" + iterator[i].driver.name + "&nbsp;(" + number + ")" + "</th>";
                }
                body += "</tr>";

                // find driver with the biggest number of laps
                int tr = 0;
                body += "</tr><tr class='odd'>";
                body += "<td>1</td>";
                // While lap 1 is written, tr collects the largest lap count in the block, which
                // decides how many further rows follow. A block where nobody has a lap gets only a
                // lap 1 row of n/a cells.
                for (int i = startIndex; i <= stopIndex; i++)
                {
                    if (iterator[i].qualLapItems.Count > 0)
                    {
                        if (iterator[i].qualLapItems.Count > tr)
                            tr = iterator[i].qualLapItems.Count;
                        string coloring = "";
                        if (context.highlightQualFastest)
                        {
                            // The pole lap is checked before the driver's own best, so the pole
                            // sitter's best lap is marked 'fastest' rather than 'personalFastest'.
                            if (iterator[i].qualLapItems[0] == gp.qualification.polePosition.qualFastestLap)
                                coloring = " class='fastest'";
                            else if (iterator[i].qualLapItems[0] == iterator[i].qualFastestLap)
                                coloring = " class='personalFastest'";
                        }
                        body += "<td" + coloring + ">" + iterator[i].qualLapItems[0] + "</td>";
                    }
                    else
                    {
                        body += "<td class='na'>n/a</td>";
                    }
                }
                body += "</tr>";
                // Striping continues from the 'odd' lap 1 row: index 1 (lap 2) is 'even' and index
                // 2 is 'odd'. Drivers with fewer laps get n/a cells, so each row has one cell per
                // column.
                for (int lap = 1; lap < tr; lap++)
                {
                    body += (lap % 2 == 0 ? "<tr class='odd'>" : "<tr class='even'>");
                    body += "<td>" + (lap + 1) + "</td>";
                    for (int i = startIndex; i <= stopIndex; i++)
                    {
                        if (iterator[i].qualLapItems.Count > lap)
                        {
                            string coloring = "";
                            if (context.highlightQualFastest)
                            {
                                if (iterator[i].qualLapItems[lap] == gp.qualification.polePosition.qualFastestLap)
                                    coloring = " class='fastest'";
                                else if (iterator[i].qualLapItems[lap] == iterator[i].qualFastestLap)
                                    coloring = " class='personalFastest'";
                            }
                            body += "<td" + coloring + ">" + iterator[i].qualLapItems[lap] + "</td>";
                        }
                        else
                        {
                            body += "<td class='na'>n/a</td>";
                        }
                    }
                    body += "</tr>";
                }

                // Both bounds move one block to the right, and the end is clamped to the last
                // competitor.
                startIndex += columnsCount;	
		        stopIndex += columnsCount;
                if (stopIndex >= gp.competitorsCount)
                    stopIndex = gp.competitorsCount - 1;
            } while (startIndex <= stopIndex);
            
            body += secondPart;

            return body;
        }

        /// <summary>
        /// Uses the same block layout as the qualifying table, but over race laps with the race
        /// column count, sort and numbering options.
        /// </summary>
        private string GenerateRacePage()
        {
            StreamReader sr = new StreamReader("Templates\\t_race.htm");
            string content = sr.ReadToEnd();
            sr.Close();
            var gp = context.report.grandPrix;

            int tagStartIndex = content.IndexOf("<!-- TableContent -->");
            int tagStartLength = tagStartIndex + "<!-- TableContent -->".Length;
            string firstPart = content.Substring(0, tagStartIndex);
            string secondPart = content.Substring(tagStartLength, content.Length - tagStartLength);

            // build page
            string body = firstPart;
            body += "<tr>";

            // build the table
            // we have the number of columns in the static member
            int columnsCount = context.columnsNumberRace;
            int startIndex = 0, stopIndex = columnsCount - 1;
            if (stopIndex >= gp.competitorsCount)
                stopIndex = gp.competitorsCount - 1;

            // we sort the driver positions in order specified by the user
            List<Competitor> iterator;
            if (context.sortDriversRace.Contains("Qual"))
            {
                iterator = context.report.grandPrix.qualification.positions;
            }
            else if (context.sortDriversRace.Contains("Race"))
            {
                iterator = context.report.grandPrix.competitorItems;
            }
            else
            {
                iterator = new List<Competitor>(gp.competitorsCount);
                foreach (Competitor c in gp.competitorItems)
                {
                    iterator.Add(c);
                }
                if (context.sortDriversRace.Contains("Last"))
                {
                    iterator.Sort(new Competitor.CompetitorByLastNameComparer());
                }
                else if (context.sortDriversRace.Contains("Full"))
                {
                    iterator.Sort(new Competitor.CompetitorByFullNameComparer());
                }
                else
                {
                    // we don't sort...
                    // it's enough to leave the iterator
                }
            }

            do
            {
                body += "<th width='4%' scope='col'>Lap</th>";
                for (int i = startIndex; i <= stopIndex; i++)
                {
                    string number;
                    if (context.driverNumberRace.Contains("Qual"))
                    {
                        number = (gp.qualification.positions.IndexOf(iterator[i]) + 1).ToString();
                    }
                    else if (context.driverNumberRace.Contains("Finish"))
                    {
                        number = (gp.competitorItems.IndexOf(iterator[i]) + 1).ToString();
                    }
                    else
                    {
                        body += "<th>" + iterator[i].driver.name + "</th>";
                        continue;
                    }
                    body += "<th>" + iterator[i].driver.name + "&nbsp;(" + number + ")" + "</th>";
                }

                // find driver with the biggest number of laps
                int tr = 0;
                body += "</tr><tr class='odd'>";
                body += "<td>1</td>";
                for (int i = startIndex; i <= stopIndex; i++)
                {
                    if (iterator[i].raceLapItems.Count > 0)
                    {
                        if (iterator[i].raceLapItems.Count > tr)
                            tr = iterator[i].raceLapItems.Count;
                        string coloring = "";

                        // A lap flagged as not accurate gets its own class, which takes precedence
                        // over fastest-lap highlighting.
                        if (!iterator[i].raceLapItems[0].accurate)
                        {
                            coloring = " class='inaccurate'";
                        }
                        else if (context.highlightRaceFastest)
                        {
                            // gp.race.fastestLap is the overall race best and is checked before
                            // the driver's own best.
                            if (iterator[i].raceLapItems[0] == gp.race.fastestLap)
                                coloring = " class='fastest'";
                            else if (iterator[i].raceLapItems[0] == iterator[i].raceFastestLap)
                                coloring = " class='personalFastest'";
                        }
                        body += "<td" + coloring + ">" + iterator[i].raceLapItems[0] + "</td>";
                    }
                    else
                    {
                        body += "<td class='na'>n/a</td>";
                    }
                }
                body += "</tr>";
                for (int lap = 1; lap < tr; lap++)
                {
                    body += (lap % 2 == 0 ? "<tr class='odd'>" : "<tr class='even'>");
                    body += "<td>" + (lap + 1) + "</td>";
                    for (int i = startIndex; i <= stopIndex; i++)
                    {
                        if (iterator[i].raceLapItems.Count > lap)
                        {
                            string coloring = "";
                            if (!iterator[i].raceLapItems[lap].accurate)
                            {
                                coloring = " class='notAccurate'";
                            }
                            else if (context.highlightRaceFastest)
                            {
                                if (iterator[i].raceLapItems[lap] == gp.race.fastestLap)
                                    coloring = " class='fastest'";
                                else if (iterator[i].raceLapItems[lap] == iterator[i].raceFastestLap)
                                    coloring = " class='personalFastest'";
                            }
                                
                            body += "<td" + coloring + ">" + iterator[i].raceLapItems[lap] + "</td>";

                        }
                        else
                        {
                            body += "<td class='na'>n/a</td>";
                        }
                    }
                    body += "</tr>";
                }

                startIndex += columnsCount;	
		        stopIndex += columnsCount;
                if (stopIndex >= gp.competitorsCount)
                    stopIndex = gp.competitorsCount - 1;
            } while (startIndex <= stopIndex);

            body += secondPart;

            return body;
        }

        /// <summary>
        /// The legend is sized to the number of entries at context.legendWidth. It is written
        /// as g_legend.png, which every chart page links to.
        /// </summary>
        private void SaveLegend()
        {
            Size s = new Size(context.legendWidth, context.report.GetLegendHeight(context.legendWidth));
            // The legend is rendered on white, like the positions, gaps and race-graph images
            // created below.
            Bitmap b = context.report.CreateLegendImage(s, Color.White);
            // Through a stream: GDI+ opens a path itself, so MONO_IOMAP would not map the "\\".
            using (Stream png = File.Create(context.folder + "\\g_legend.png")) b.Save(png, ImageFormat.Png);
        }

        /// <summary>
        /// Replaces the picture placeholders with img tags, then renders the positions chart at
        /// context.positionsPictureSize and saves it as g_positions.png. The src names in the tags
        /// must match the saved file names, including g_legend.png from SaveLegend.
        /// </summary>
        private string GeneratePositionsPage()
        {
            StreamReader sr = new StreamReader("Templates\\t_positions.htm");
            string content = sr.ReadToEnd();
            sr.Close();
            // replace legend and positions graph tokens
            string body = content.Replace("<!-- PositionsPicture -->", "<img src='g_positions.png' />")
                .Replace("<!-- LegendPicture -->", "<img src='g_legend.png' />");

            Bitmap piture = context.report.CreatePositionsImage(context.positionsPictureSize, Color.White);
            using (Stream png = File.Create(context.folder + "\\g_positions.png")) piture.Save(png, ImageFormat.Png);
            return body;
        }

        private string GenerateGapsPage()
        {
            StreamReader sr = new StreamReader("Templates\\t_gapsgraph.htm");
            string content = sr.ReadToEnd();
            sr.Close();
            //replace legend and gaps graph tokens
            string body = content.Replace("<!-- GapsPicture -->", "<img src='g_gaps.png' />")
                .Replace("<!-- LegendPicture -->", "<img src='g_legend.png' />");
            // The gaps chart is saved as g_gaps.png, which is separate from g_gaps.htm, the gaps
            // table page.
            Bitmap gapsGraph = context.report.CreateGapsImage(context.gapsPictureSize,Color.White);
            using (Stream png = File.Create(context.folder + "\\g_gaps.png")) gapsGraph.Save(png, ImageFormat.Png);
            return body;
        }

        private string GenerateRaceGraphPage()
        {
            StreamReader sr = new StreamReader("Templates\\t_racegraph.htm");
            string content = sr.ReadToEnd();
            sr.Close();
            //replace legend and race graph tokens
            string body = content.Replace("<!-- RaceGraphPicture -->", "<img src='g_racegraph.png' />")
                .Replace("<!-- LegendPicture -->", "<img src='g_legend.png' />");
            // The chart is sized by context.raceLaptimesSize and saved in the page's folder, so
            // the relative src in the img tag resolves.
            Bitmap raceGraph = context.report.CreateRaceImage(context.raceLaptimesSize, Color.White);
            using (Stream png = File.Create(context.folder + "\\g_racegraph.png")) raceGraph.Save(png, ImageFormat.Png);
            return body;
        }

        /// <summary>
        /// Builds the gaps table in blocks of positions. For each lap, each position shows the
        /// driver holding it and the time gap to the next position.
        /// </summary>
        private string GenerateGapsTablePage()
        {
            StreamReader sr = new StreamReader("Templates\\t_gaps.htm");
            string content = sr.ReadToEnd();
            sr.Close();
            GrandPrix gp = context.report.grandPrix;

            int tagStartIndex = content.IndexOf("<!-- TableContent -->");
            int tagStartLength = tagStartIndex + "<!-- TableContent -->".Length;
            string firstPart = content.Substring(0, tagStartIndex);
            string secondPart = content.Substring(tagStartLength, content.Length - tagStartLength);

            string body = firstPart;

            // build the table
            Driver.showLastName = !DB.options.showFullNamesInTables;

            // we have the number of columns in the static member
            int columnsCount = context.columnsNumberGaps;
            // Blocks advance by columnsCount - 1, so the last position of one block is repeated as
            // the first of the next and its gap is kept. For example, 4 columns and 7 competitors
            // give positions 0–3, then 3–6, then 6–6, which stops at the first check because a
            // single driver has no gap.
            int startIndex = 0, stopIndex = columnsCount - 1;
            if (stopIndex >= gp.competitorsCount)
                stopIndex = gp.competitorsCount - 1;			

            do
            {
                // stop when fewer than two drivers are left for this table
                if (stopIndex - startIndex < 1)
                    break;

                // stop when there are no more drivers
                if (context.report.grandPrix.positions[0, startIndex + 1] == null)
                    break;
                
                // table header with position numbers
                body += "<tr>";
                body += "<th>Lap</th>";
                body += "<th>#" + (startIndex + 1)  + "</th>";

                // The header pairs each position with a Gap column, as in "#1 Gap #2 Gap #3",
                // numbered from 1.
                for (int i = startIndex; i < stopIndex; i++)
                {
                    body += "<th>Gap</th>";
                    body += "<th>#" + (i+2)  + "</th>";

                    // GetUpperBound(1) is the last position index in the array, so the header
                    // stops before reading past it.
                    if (i+2 > context.report.grandPrix.positions.GetUpperBound(1))
                        break;

                    if (context.report.grandPrix.positions[0, i + 2 ] == null)
                        break;
                }

                // gap table rows
                for (int lapNo = 0; lapNo < gp.race.lapsCount; lapNo++)
                {
                    // Lap rows end at the first lap with no driver in the block's second position,
                    // even if gp.race.lapsCount is larger.
                    if (context.report.grandPrix.positions[lapNo, startIndex + 1] == null)
                        break;

                    body += "</tr><tr class='" + (lapNo % 2 == 0 ? "even" : "odd") + "'>";
                    body += "<td class='gapLapNo'>" + (lapNo + 1) + "</td>";

                    for (int drivrNo = startIndex; drivrNo <= stopIndex; drivrNo++)
                    {
                        if (context.report.grandPrix.positions[lapNo, drivrNo] == null)
                            break;
                        
                        // The driver is written in string form, under the static
                        // Driver.showLastName setting applied above.
                        body += "<td class='gapDriverName'>" + context.report.grandPrix.positions[lapNo, drivrNo].competitor.driver + "</td>";

                        // The block's last position gets a name cell but no gap; its gap appears
                        // in the next block, where it is first.
                        if (drivrNo < stopIndex)
                        {
                            if (context.report.grandPrix.positions[lapNo, drivrNo + 1] == null)
                                break;

                            // The gap is the next position's time minus this position's time on
                            // the same lap. The custom format "+0.000" prints three decimals with
                            // a plus sign, so 1.25 becomes "+1.250".
                            double gap = context.report.grandPrix.positions[lapNo, drivrNo + 1].time -
                                         context.report.grandPrix.positions[lapNo, drivrNo].time;

                            string color = "+0.000";
                            body += "<td class='gapTime'>" + gap.ToString(color) + "</td>"; ;
                        }
                        else
                            break;
                    }
                }

                // Same clamping as the other tables, but with the overlapping step of columnsCount
                // - 1.
                startIndex += columnsCount-1;
		        stopIndex += columnsCount-1;
                if (stopIndex >= gp.competitorsCount)
                    stopIndex = gp.competitorsCount - 1;
            }
            while (startIndex <= stopIndex);

            body += "</tr>";
            // Driver.showLastName is static, so it is set back to false once the table is built
            // rather than left at the table's setting.
            Driver.showLastName = false;
            body += secondPart;
            // return content
            return body;
        }
    }
}
