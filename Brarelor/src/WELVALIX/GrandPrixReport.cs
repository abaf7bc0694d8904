/*
 * Builds every view of one race weekend's report: it fills the driver list, the lap-time grids,
 * the fastest-lap progression, the gaps list and two HTML pages on a form, and paints the
 * lap-time, positions, gaps, legend and histogram charts onto any Graphics. MakeReport is the
 * entry point. It assigns each competitor a colour index, fills all tables, then refreshes only
 * the current page through Update. Selection changes flow through selectedCompetitors and the
 * toUpdate list, which Update consumes and clears. The chart methods share the h, w, minY, maxY,
 * maxX, maxGap and maxPosition fields with the coordinate converters, so each draw sets them
 * first.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace Brarelor.WELVALIX
{
    /// <summary>
    /// The form field is assigned from outside. It must be set before MakeReport, Update,
    /// RefreshReport or any Fill method runs, because all of them read the form's controls
    /// directly.
    /// </summary>
    public class GrandPrixReport
    {
        /// <summary>
        /// Left margin of the legend layout. It is subtracted from the available width before the
        /// width is split into columns, and it is also the x offset of the middle point of each
        /// legend line sample.
        /// </summary>
        private const int legendMinMargin = 15;
        /// <summary>
        /// Gap in pixels between the end of a legend line sample and the driver name.
        /// ToPositionsGraphY also multiplies by this value, so changing it rescales the positions
        /// chart too.
        /// </summary>
        private const int legendSpace = 10;
        /// <summary>
        /// DrawLegend and GetLegendHeight both measure text with this size, which keeps the
        /// measured height equal to the drawn height.
        /// </summary>
        private const float legendFontSize = 9;
        /// <summary>
        /// Length of the line sample before each legend entry. The name starts legendLineLength +
        /// legendSpace pixels from the entry's left edge, so 40 pixels with the values here.
        /// </summary>
        private const int legendLineLength = 30;
        /// <summary>
        /// Page that MakeReport refreshes at once. It starts as the qualification page and switches
        /// to Race when MakeReport removes the qualification-laps tab.
        /// </summary>
        internal ReportPage currentReportPage = ReportPage.Qualification;
        internal delegate void RefreshReportDelegate();
        /// <summary>
        /// Owning form whose grids, list view, browsers and menu items are filled here. Nothing in
        /// this class assigns it.
        /// </summary>
        internal FormReport form;
        public GrandPrix grandPrix;
        private Race race;
        private Qualification qualification;
        /// <summary>
        /// Progression of fastest-lap records in running order, built by FindFastestLaps. The last
        /// entry is the quickest counted lap. GenerateLapByLap reports a fastest lap whenever a lap
        /// appears in this list, so every record is reported, not only the final one.
        /// </summary>
        internal List<Lap> fastestLaps;
        /// <summary>
        /// Competitors highlighted by the user. When empty, the charts draw every competitor as
        /// active and the gaps list shows every name in grey.
        /// </summary>
        internal List<Competitor> selectedCompetitors;
        /// <summary>
        /// Pages that the next Update call must redraw. Update clears this list after it runs.
        /// </summary>
        internal List<ReportPage> toUpdate;
        /// <summary>
        /// Pages not refreshed when MakeReport ran: every report page except the one that was
        /// current at that moment.
        /// </summary>
        internal List<ReportPage> pendingUpdate;

        /// <summary>
        /// False between BeginUpdate and EndUpdate. While it is false, Update returns at once and
        /// leaves toUpdate untouched, so the requests build up.
        /// </summary>
        private bool needToUpdate = true;

        /// <summary>
        /// Suppresses Update so several changes to the selection or to toUpdate can be batched. It
        /// is a single flag, not a counter, so the first EndUpdate re-enables updating even after
        /// nested BeginUpdate calls.
        /// </summary>
        internal void BeginUpdate()
        {
            needToUpdate = false;
        }

        /// <summary>
        /// Re-enables updating and runs Update once, which applies every page queued in toUpdate
        /// during the batch.
        /// </summary>
        internal void EndUpdate()
        {
            needToUpdate = true;
            Update();
        }

        /// <summary>
        /// Returns the FullName application setting.
        /// </summary>
        public string GetVersion()
        {
            return Properties.Settings.Default.FullName;
        }

        /// <summary>
        /// Takes the race from the GrandPrix and builds the fastest-lap progression at once through
        /// Initialize. The qualification field stays null until MakeReport reads it, and the caller
        /// must still assign form.
        /// </summary>
        internal GrandPrixReport(GrandPrix gp)
        {
            grandPrix = gp;
            race = gp.race;
            toUpdate = new List<ReportPage>();
            pendingUpdate = new List<ReportPage>();
            Initialize();
        }

        /// <summary>
        /// Clears the selection and rebuilds fastestLaps. The list is replaced before
        /// FindFastestLaps runs because that method only appends; reusing the old list would repeat
        /// every record.
        /// </summary>
        internal void Initialize()
        {
            selectedCompetitors = new List<Competitor>();
            fastestLaps = new List<Lap>();
            FindFastestLaps();
        }

        #region Update page
        /// <summary>
        /// Refreshes each page listed in toUpdate to match the current selection. The two lap grids
        /// keep a Competitor in the Tag of each row-0 header cell, set by FillQualTable and
        /// FillRaceTable, and the whole column under a header is recoloured. The gaps list
        /// recolours its driver sub-items. The chart pages and the lap-by-lap page are regenerated.
        /// </summary>
        internal void Update()
        {
            if (!needToUpdate)
            {
                return;
            }
            if (toUpdate.Contains(ReportPage.Qualification))
            {
                var grid = form.gridQualLaps;
                // Column 0 holds lap numbers and row 0 holds headers, so both loops start at 1. A
                // selected competitor's column turns blue. Every other column is reset to the
                // window text colour, which undoes any earlier selection.
                for (var j = 1; j < grid.ColumnsCount; ++j)
                {
                    if (selectedCompetitors.Contains(((SourceGrid.Cells.Cell)grid[0, j]).Tag as Competitor))
                    {
                        for (var i = 1; i < grid.RowsCount; i++)
                        {
                            // Cells below a competitor's last lap were never created. They are
                            // null and are skipped here.
                            if (grid[i, j] != null)
                                grid[i, j].View.ForeColor = Color.Blue;
                        }
                    }
                    else
                    {
                        for (var i = 1; i < grid.RowsCount; i++)
                        {
                            if (grid[i, j] != null)
                                grid[i, j].View.ForeColor = SystemColors.WindowText;
                        }
                    }
                }
                // Invalidate asks the grid to repaint so the new colours become visible.
                grid.Invalidate();
            }

            // Same column recolouring as the qualification grid, applied to the race-lap grid.
            if (toUpdate.Contains(ReportPage.Race))
            {
                var grid = form.gridRaceLaps;
                for (var j = 1; j < grid.ColumnsCount; ++j)
                {
                    if (selectedCompetitors.Contains(((SourceGrid.Cells.Cell)grid[0, j]).Tag as Competitor))
                    {
                        for (var i = 1; i < grid.RowsCount; i++)
                        {
                            if (grid[i, j] != null)
                                grid[i, j].View.ForeColor = Color.Blue;
                        }
                    }
                    else
                    {
                        for (var i = 1; i < grid.RowsCount; i++)
                        {
                            if (grid[i, j] != null)
                                grid[i, j].View.ForeColor = SystemColors.WindowText;
                        }
                    }
                }
                grid.Invalidate();
            }

            if (toUpdate.Contains(ReportPage.Gaps))
            {
                var lView = form.listViewGapsTable;
                lView.BeginUpdate();
                // Driver names sit at sub-items 1, 3, 5 and so on, with gap sub-items between
                // them. This is because FillGapsTable puts the lap number in the item text and
                // then alternates driver and gap sub-items.
                for (var i = 0; i < lView.Items.Count; ++i)
                {
                    for (var j = 1; j < lView.Columns.Count; j += 2)
                    {
                        // A row can have fewer sub-items than the list has columns when a lap has
                        // fewer classified positions, so the loop stops at the row's last
                        // sub-item.
                        if (!(j < lView.Items[i].SubItems.Count))
                            break;
                        var c = lView.Items[i].SubItems[j].Tag as Competitor;
                        if (c != null)
                        {
                            // With a selection, selected drivers take their legend colour and
                            // everyone else turns grey. With no selection, every name stays grey,
                            // as FillGapsTable left it.
                            if (selectedCompetitors.Count > 0 & selectedCompetitors.Contains(c))
                            {
                                lView.Items[i].SubItems[j].ForeColor =
                                    LegendColors.GetPrimaryColor(c.colorIndex);
                            }
                            else
                            {
                                lView.Items[i].SubItems[j].ForeColor = Color.Gray;
                            }
                        }
                    }
                }
                lView.EndUpdate();
            }

            // The graph pages are redrawn by the form's own update methods.
            if (toUpdate.Contains(ReportPage.GapsGraph))
            {
                form.UpdateGapsChart();
            }
            if (toUpdate.Contains(ReportPage.RaceGraph))
            {
                form.UpdateLaptimesGraph();
            }
            if (toUpdate.Contains(ReportPage.PositionsGraph))
            {
                form.UpdatePositionsGraph();
            }
            if (toUpdate.Contains(ReportPage.LapByLap))
            {
                FillLapByLap();
            }
            // Each request is served once. A page has to be added to toUpdate again before it is
            // refreshed by a later Update.
            toUpdate.Clear();
        }
        #endregion

        #region Report management
        /// <summary>
        /// Builds the complete report for grandPrix. The order matters: colour indexes must be
        /// assigned before FillDriversList and the tables read them, and the tables must exist
        /// before Update recolours their cells.
        /// </summary>
        internal void MakeReport()
        {
            // race is re-read from grandPrix here, and qualification is set for the first time.
            // The driver list and lap-by-lap text read it.
            race = grandPrix.race;
            qualification = grandPrix.qualification;

            // hide RR grids
            if (grandPrix.game == "RACE" & grandPrix.previousGrandPrix != null)
            {
                // The race table then is the first tab shown.
                if (form.tabControl2.TabPages.Contains(form.tabPageRRQualLaps))
                    currentReportPage = ReportPage.Race;
                form.tabControl2.TabPages.Remove(form.tabPageRRQualLaps);
            }

            // Count Color Index
            if (grandPrix.game != "RACE" | grandPrix.previousGrandPrix == null)
            {
                // A single race, or the first race of a pair, gets colours in list order:
                // competitor i gets colour index i.
                for (var i = 0; i < grandPrix.competitorsCount; i++)
                {
                    grandPrix.competitorItems[i].colorIndex = i;
                }
            }
            else
            {
                // For the second race of a pair, drivers keep the colour they had in the previous
                // race so the charts stay comparable. New drivers are marked -1 and then given
                // indexes counting up after maxColor.
                var maxColor = 0;
                for (var i = 0; i < grandPrix.competitorsCount; i++)
                {
                    Driver d = grandPrix[i].driver;
                    var found = false;
                    // The current driver is compared with == against each competitor of the
                    // previous race. The first match supplies the colour index.
                    foreach (Competitor c in grandPrix.previousGrandPrix.competitorItems)
                    {
                        if (d == c.driver)
                        {
                            grandPrix[i].colorIndex = c.colorIndex;
                            maxColor = Math.Max(maxColor, c.colorIndex);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        grandPrix[i].colorIndex = -1;
                    }
                }
                // Example: if the matched drivers reuse indexes 0, 2 and 5, maxColor is 5 and two
                // new drivers get 6 and 7. If nobody matches, maxColor stays 0 and new drivers
                // start at 1.
                foreach (Competitor c in grandPrix.competitorItems)
                {
                    if (c.colorIndex == -1)
                        c.colorIndex = ++maxColor;
                }
            }
            // The driver list, info page and all tables are filled in full. Only the page refresh
            // below is limited to the current page.
            FillDriversList();
            FillRaceInfo();
            FillBigTables();

            // The list holds the enum's default value and six named pages. The entry equal to
            // currentReportPage is then removed, so only the other pages stay in pendingUpdate.
            pendingUpdate = new List<ReportPage>
            {
                default(ReportPage),
                ReportPage.Race,
                ReportPage.RaceGraph,
                ReportPage.Gaps,
                ReportPage.GapsGraph,
                ReportPage.PositionsGraph,
                ReportPage.LapByLap
            };
            // Removes only the first equal entry. The remaining pages stay pending.
            pendingUpdate.Remove(currentReportPage);
            toUpdate = new List<ReportPage>
            {
                currentReportPage
            };
            // Redraws only the current page now.
            Update();

            // Finds the shortest car number among all competitors, starting from 100 so that any
            // real length is smaller. Example: numbers 7, 23 and 105 give 1, which disables all
            // three digit options. Numbers 12345 and 678 give 3, which enables the one- and
            // two-digit items but not the four-digit one. With no competitors the value stays 100
            // and all three items are enabled.
            var minDigits = 100;
            foreach (Competitor competitor in grandPrix.competitorItems)
            {
                if (competitor.carNumber.Length < minDigits)
                {
                    minDigits = competitor.carNumber.Length;
                }
            }
            form.digits1ToolStripMenuItem.Enabled = minDigits > 1;
            form.digits2ToolStripMenuItem.Enabled = minDigits > 2;
            form.digits4ToolStripMenuItem.Enabled = minDigits > 4;
        }

        /// <summary>
        /// Rebuilds the five large views. Each Fill method first resizes, clears or replaces its
        /// control's content, so repeated calls do not stack rows.
        /// </summary>
        internal void FillBigTables()
        {
            FillRaceTable();
            FillQualTable();
            FillGapsTable();
            FillFastestLaps();
            FillLapByLap();
        }

        /// <summary>
        /// Walks the laps in order and, within a lap, the positions in running order. It keeps a
        /// running best over laps that are accurate and not calculated, and appends each lap that
        /// beats the best so far. The list therefore records every new fastest lap as it happened.
        /// Example: counted laps of 95.1, 94.8, 95.0 and 94.2, in that order, add 95.1, 94.8 and
        /// 94.2.
        /// </summary>
        private void FindFastestLaps()
        {
            // Starting value larger than any lap time, so the first counted lap always becomes the
            // first record. Only its time is read.
            Lap best = new Lap(null) { time = 1000000 }; // just big number
            for (var i = 0; i < grandPrix.race.lapsCount; i++)
            {
                for (var j = 0; j < grandPrix.competitorsCount; j++)
                {
                    // A null slot ends that lap's positions, and no later slot in the row is
                    // checked.
                    if (grandPrix.positions[i, j] == null)
                        break;
                    Competitor competitor = grandPrix.positions[i, j].competitor;
                    if (grandPrix.race[competitor, i].calculated == false &&
                        grandPrix.race[competitor, i].accurate)
                    {
                        if (grandPrix.race[competitor, i].time < best.time)
                        {
                            best = grandPrix.race[competitor, i];
                            fastestLaps.Add(grandPrix.race[competitor, i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one row per record in fastestLaps under a header row, showing lap number, driver,
        /// time and car. Rows alternate the two background colours by row parity.
        /// </summary>
        private void FillFastestLaps()
        {
            var grid = form.gridFastestLaps;
            // Shrinking to zero first discards every cell from the previous fill before the grid
            // is sized to the new record count.
            grid.Redim(0, 0);
            grid.Redim(fastestLaps.Count + 1, 4);
            grid[0, 0] = new SourceGrid.Cells.ColumnHeader("Lap");
            grid[0, 1] = new SourceGrid.Cells.ColumnHeader("Driver");
            grid[0, 2] = new SourceGrid.Cells.ColumnHeader("Lap time");
            grid[0, 3] = new SourceGrid.Cells.ColumnHeader("Car");
            var row = 1;
            foreach (Lap fastestLap in fastestLaps)
            {
                // The lap number is the lap's index in its competitor's race lap list plus one, so
                // the first race lap shows as 1.
                var cell = new SourceGrid.Cells.Cell(fastestLap.competitor.raceLapItems.IndexOf(fastestLap) + 1)
                {
                    View = new SourceGrid.Cells.Views.Cell(),
                };
                cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                cell.View.BackColor = DB.alternateRowColors[row % 2];
                grid[row, 0] = cell;
                cell = new SourceGrid.Cells.Cell(
                    fastestLap.competitor.driver.ToString()
                    )
                {
                    View = new SourceGrid.Cells.Views.Cell()
                };
                cell.View.BackColor = DB.alternateRowColors[row % 2];
                grid[row, 1] = cell;
                cell = new SourceGrid.Cells.Cell(
                    fastestLap.ToString()
                    )
                {
                    View = new SourceGrid.Cells.Views.Cell()
                };
                cell.View.BackColor = DB.alternateRowColors[row % 2];
                grid[row, 2] = cell;
                cell = new SourceGrid.Cells.Cell(
                    fastestLap.competitor.car.name
                    )
                {
                    View = new SourceGrid.Cells.Views.Cell()
                };
                cell.View.BackColor = DB.alternateRowColors[row % 2];
                grid[row++, 3] = cell;
            }
            grid.AutoSizeCells();
        }

        /// <summary>
        /// Lays out qualification laps with one column per competitor and one row per lap number,
        /// sized by the longest run, maxLaps. Column 0 and row 0 are fixed. Each header cell
        /// carries its Competitor in Tag, which Update reads to recolour selected columns.
        /// </summary>
        private void FillQualTable()
        {
            var grid = form.gridQualLaps;
            grid.Redim(0, 0);
            grid.Redim(grandPrix.qualification.maxLaps + 1, grandPrix.competitorsCount + 1);
            grid.FixedColumns = 1;
            grid.FixedRows = 1;
            var headerCell = new SourceGrid.Cells.Header("Lap");
            headerCell.View = new SourceGrid.Cells.Views.ColumnHeader();
            headerCell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            grid[0, 0] = headerCell;
            // fill lap numbers column
            for (var lap = 1; lap <= grandPrix.qualification.maxLaps; lap++)
            {
                var cell = new SourceGrid.Cells.Cell(lap.ToString());
                // Row colours alternate on the zero-based lap index, so lap 1 uses colour 0 and
                // lap 2 uses colour 1.
                cell.View = new GridStuff.ColorCellView(DB.alternateRowColors[((lap - 1) % 2)]);
                cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                grid[lap, 0] = cell;
            }
            // fill laptimes propertly
            Driver.showLastName = !DB.options.showFullNamesInTables;
            for (var competitor = 0; competitor < grandPrix.competitorsCount; competitor++)
            {
                headerCell = new SourceGrid.Cells.Header(grandPrix[competitor].ToString());
                headerCell.View = new SourceGrid.Cells.Views.ColumnHeader();
                headerCell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                headerCell.Tag = grandPrix[competitor];
                grid[0, 1 + competitor] = headerCell;

                // A competitor with fewer laps than maxLaps leaves the cells below its last lap
                // null, and Update skips them.
                for (var i = 0; i < grandPrix[competitor].qualLapItems.Count; i++)
                {
                    var cell = new SourceGrid.Cells.Cell(grandPrix[competitor].qualLapItems[i].ToString());
                    cell.Tag = grandPrix[competitor].qualLapItems[i];
                    cell.View.Font = grid.Font;
                    // A highlight colour from GetQualLapCellBackgroundColor wins. Color.Empty
                    // means no highlight, and the cell then falls back to the alternate row colour
                    // for its lap.
                    cell.View = 
                        new GridStuff.ColorCellView(GetQualLapCellBackgroundColor(grandPrix[competitor].qualLapItems[i]));
                    if (cell.View.BackColor == Color.Empty)
                        cell.View = new GridStuff.ColorCellView(DB.alternateRowColors[((i) % 2)]);
                    grid[i + 1, 1 + competitor] = cell;
                }
            }
            // The static Driver.showLastName switch was set from the options while headers were
            // built. It is put back to false here, so later driver formatting elsewhere sees false
            // again.
            Driver.showLastName = false;
            // Autosizes every column over all rows, the header row included.
            for (var i = 0; i < grid.ColumnsCount; i++)
                grid.Columns.AutoSizeColumn(i, false, 0, grid.RowsCount - 1);
        }

        /// <summary>
        /// Same layout as FillQualTable, applied to race laps, with race.lapsCount rows.
        /// GetRaceLapCellBackgroundColor marks fastest laps and pit laps. Update relies on the
        /// Competitor stored in each header's Tag.
        /// </summary>
        internal void FillRaceTable()
        {
            var grid = form.gridRaceLaps;
            grid.Redim(0, 0);
            grid.Redim(grandPrix.race.lapsCount + 1, grandPrix.competitorsCount + 1);
            grid.FixedColumns = 1;
            grid.FixedRows = 1;
            var headerCell = new SourceGrid.Cells.Header("Lap");
            headerCell.View = new SourceGrid.Cells.Views.ColumnHeader();
            grid[0, 0] = headerCell;
            // fill lap numbers column
            for (var lap = 1; lap <= grandPrix.race.lapsCount; lap++)
            {
                var cell = new SourceGrid.Cells.Cell(lap.ToString());
                cell.View = new GridStuff.ColorCellView(DB.alternateRowColors[((lap - 1) % 2)]);
                cell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                grid[lap, 0] = cell;
            }
            // fill laptimes propertly
            Driver.showLastName = !DB.options.showFullNamesInTables;
            for (var competitor = 0; competitor < grandPrix.competitorsCount; competitor++)
            {
                headerCell = new SourceGrid.Cells.Header(grandPrix[competitor].ToString());
                headerCell.View = new SourceGrid.Cells.Views.ColumnHeader();
                headerCell.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                headerCell.Tag = grandPrix[competitor];
                grid[0, 1 + competitor] = headerCell;

                for (var i = 0; i < grandPrix[competitor].raceLapItems.Count; i++)
                {
                    var cell = new SourceGrid.Cells.Cell(grandPrix[competitor][i].ToString());
                    cell.Tag = grandPrix[competitor][i];
                    cell.View.Font = grid.Font;
                    cell.View = new GridStuff.ColorCellView(
                        GetRaceLapCellBackgroundColor(grandPrix[competitor].raceLapItems[i])
                        );
                    if (cell.View.BackColor == Color.Empty)
                        cell.View = new GridStuff.ColorCellView(DB.alternateRowColors[((i) % 2)]);
                    grid[i + 1, 1 + competitor] = cell;
                }
            }
            // Restores the static name switch after the headers are built, as FillQualTable does.
            Driver.showLastName = false;
            for (var i = 0; i < grid.ColumnsCount; i++)
                grid.Columns.AutoSizeColumn(i, false, 0, grid.RowsCount - 1);
        }

        /// <summary>
        /// Checks in priority order. The race's fastest lap gets pale green, the competitor's own
        /// fastest lap a lighter green, and a pit lap light violet. Anything else returns
        /// Color.Empty so the caller uses the row colour. A lap that is both a pit lap and a
        /// personal best therefore shows green.
        /// </summary>
        static Color GetRaceLapCellBackgroundColor(Lap lap) 
        {
            if (lap == lap.competitor.grandPrix.race.fastestLap)
            {   
                return Color.PaleGreen;
            }
            if (lap.competitor.raceFastestLap == lap)
            {
                return Color.FromArgb(0xe0, 0xff, 0xe0);
            }
            if (lap.pit)
            {
                return Color.FromArgb(0xf0, 0xe0, 0xff);
            }
            
            return Color.Empty;
        }

        /// <summary>
        /// Same priority as the race version without the pit case: the session's fastest lap first,
        /// then the competitor's own fastest lap, otherwise Color.Empty.
        /// </summary>
        static Color GetQualLapCellBackgroundColor(Lap lap)
        {
            if (lap == lap.competitor.grandPrix.qualification.fastestLap)
            {
                return Color.PaleGreen;
            }
            if (lap.competitor.qualFastestLap == lap)
            {
                return Color.FromArgb(0xe0, 0xff, 0xe0);
            }
            return Color.Empty;
        }

        #region Driver List
        /// <summary>
        /// Builds the results grid. Three fixed columns come first (selection checkbox, legend
        /// picture, driver name), followed by the optional columns switched on in DB.options, in a
        /// fixed order. The header loop and the row loop must test the same options in the same
        /// order, because both advance j by one per shown column. A column added to one loop but
        /// not the other shifts every later cell.
        /// </summary>
        public void FillDriversList()
        {
            // 21 is the three fixed columns plus the eighteen optional headers below. One more is
            // added when any competitor has a team name, and unused trailing columns are removed
            // once the headers are placed.
            var columnsCount = 21;
            var teamColumn = false;
            foreach (Competitor c in grandPrix.competitorItems)
            {
                // The team column needs at least one competitor with a non-empty team and the
                // option switched on. The first such competitor is enough, so the loop breaks.
                if (c.team != "")
                {
                    teamColumn = true;
                    columnsCount++;
                    break;
                }
            }
            var driversGrid = form.gridDrivers;
            driversGrid.Redim(grandPrix.competitorsCount + 1, columnsCount);
            driversGrid.FixedRows = 1;
            driversGrid.FixedColumns = 3;
            driversGrid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            driversGrid.Selection.FocusStyle = SourceGrid.FocusStyle.FocusRow;

            // Set Columns
            int j = 0;
            var colSelect = new SourceGrid.Cells.ColumnHeader("");
            colSelect.AutomaticSortEnabled = false;
            driversGrid[0, j++] = colSelect;
            var CellColor = new SourceGrid.Cells.ColumnHeader("Color");
            driversGrid[0, j++] = CellColor;
            CellColor.AutomaticSortEnabled = false;
            driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Driver");
            if (DB.options.showStartColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Start");
            }
            if (DB.options.showFinishColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Finish");
            }
            if (DB.options.showPositionsWonColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("+/-");
            }
            if (teamColumn && DB.options.showTeamColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Team");
            }
            if (DB.options.showCarColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Car");
            }
            if (DB.options.showCarClassColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Car class");
            }
            if (DB.options.showLapsColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Laps");
            }
            if (DB.options.showRaceTimeColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Race time");
            }
            if (DB.options.showGapColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Gap");
            }
            if (DB.options.showFastestLapColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Fastest lap");
            }
            if (DB.options.showQualLaptimeColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Qual. laptime");
            }
            if (DB.options.showQualDifference)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Qual. diff.");
            }
            if (DB.options.showOvertakesColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Overtakes");
            }
            if (DB.options.showAverageSpeedColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Avr speed");
            }
            if (DB.options.showLapsLedColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Laps led");
            }
            if (DB.options.showPitStopsColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Pit stops");
            }
            if (DB.options.showBallastColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Ballast");
            }
            if (DB.options.showPenaltyColumn)
            {
                driversGrid[0, j++] = new SourceGrid.Cells.ColumnHeader("Penalty");
            }

            // j now counts the columns that got a header. The rest are dropped so the grid ends at
            // the last shown column.
            if (j < driversGrid.ColumnsCount)
            {
                driversGrid.Columns.RemoveRange(j, driversGrid.ColumnsCount - j);
            }

            for (var i = 0; i < driversGrid.ColumnsCount; i++)
            {
                var c = driversGrid[0, i] as SourceGrid.Cells.ColumnHeader;
                if (c != null)
                    c.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            }
            // The grid takes its parent control's font.
            driversGrid.Font = driversGrid.Parent.Font;
            // fill all cells
            for (var i = 0; i < race.grandPrix.competitorsCount; i++)
            {
                // Rows follow competitor order, so row i + 1 shows competitor i.
                var iC = grandPrix[i];
                j = 0;
                // Checkbox
                var cellF = new SourceGrid.Cells.CheckBox(null, false);
                // The checkbox is drawn in the competitor's legend colour to match the charts.
                cellF.View.ForeColor = LegendColors.GetPrimaryColor(iC.colorIndex);
                cellF.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                // The stock checkbox controller is replaced by CheckBoxController, which is given
                // this report. The Tag below links the cell to its competitor.
                cellF.Controller.RemoveController(SourceGrid.Cells.Controllers.CheckBox.Default);
                cellF.Controller.AddController(new GridStuff.CheckBoxController(this));
                cellF.Tag = iC;
                driversGrid[i + 1, j++] = cellF;
                // Color
                var legendCell = new SourceGrid.Cells.Image(Drawer.GetLegendPicture(iC.colorIndex));
                legendCell.View = new GridStuff.DriverListCellView();
                driversGrid[i + 1, j++] = legendCell;
                // Driver Name
                var pValue = new SourceGrid.Cells.Cell(iC.driver.name);
                pValue.View = new GridStuff.DriverListCellView();
                driversGrid[i + 1, j++] = pValue;
                // Start
                if (DB.options.showStartColumn)
                {
                    // StartPosition is zero-based, so pole shows as 1.
                    int iValue = grandPrix[i].StartPosition + 1;
                    pValue = new SourceGrid.Cells.Cell(iValue);
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Finish
                if (DB.options.showFinishColumn)
                {
                    // The finishing position shown is the row index plus one, so the competitor
                    // list order is used as the finishing order.
                    pValue = new SourceGrid.Cells.Cell(i + 1);
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Gained
                if (DB.options.showPositionsWonColumn)
                {
                    // Positive changes get a leading plus, negative ones keep their minus sign,
                    // and zero shows a dash. Colours follow the sign: negative is green, positive
                    // is red, zero is grey.
                    if (iC.positionChange > 0)
                    {
                        pValue = new SourceGrid.Cells.Cell("+" + iC.positionChange);
                    }
                    else if (iC.positionChange < 0)
                    {
                        pValue = new SourceGrid.Cells.Cell(iC.positionChange.ToString());
                    }
                    else // zero
                    {
                        pValue = new SourceGrid.Cells.Cell("-");
                    }
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    if (iC.positionChange < 0)
                    {
                        pValue.View.ForeColor = Color.Green;
                    }
                    else if (iC.positionChange > 0)
                    {
                        pValue.View.ForeColor = Color.Red;
                    }
                    else
                    {
                        pValue.View.ForeColor = Color.Gray;
                    }
                    driversGrid[i + 1, j++] = pValue;
                }
                // Team name
                if (teamColumn && DB.options.showTeamColumn)
                {
                    pValue = new SourceGrid.Cells.Cell(iC.team);
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Car
                if (DB.options.showCarColumn)
                {
                    // The car number is appended after three spaces and a hash, so car X with
                    // number 7 shows "X   #7". An empty number shows only the car name.
                    pValue = new SourceGrid.Cells.Cell(iC.car.name + ((iC.carNumber == "") ? "" : "   #" + iC.carNumber));
                    pValue.View = new GridStuff.DriverListCellView();
                    driversGrid[i + 1, j++] = pValue;
                }
                // Car Class
                if (DB.options.showCarClassColumn)
                {
                    pValue = new SourceGrid.Cells.Cell(iC.car.carClass);
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Laps
                if (DB.options.showLapsColumn)
                {
                    pValue = new SourceGrid.Cells.Cell(iC.raceLapItems.Count);
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Race time
                if (DB.options.showRaceTimeColumn)
                {
                    // Finishers show their total race duration. Everyone else shows their finish
                    // status in dark red.
                    if (iC.didFinish)
                    {
                        pValue = new SourceGrid.Cells.Cell(Lap.TimeDoubleToString(iC.raceDuration));
                        pValue.View = new GridStuff.DriverListCellView();
                        driversGrid[i + 1, j++] = pValue;

                        // race.winner is chosen here as GrandPrix.GetWinner chooses it: the finisher
                        // with the most laps, then the shortest duration. It is set only when the
                        // race-time column is shown, and the gap column below reads it.
                        if (race.winner == null)
                        {
                            race.winner = iC;
                        }
                        else if (iC.raceRealLapsCount > race.winner.raceRealLapsCount ||
                            iC.raceRealLapsCount == race.winner.raceRealLapsCount && iC.raceDuration < race.winner.raceDuration)
                        {
                            race.winner = iC;
                        }
                    }
                    else
                    {
                        pValue = new SourceGrid.Cells.Cell(iC.FinishStatusString);
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.ForeColor = Color.DarkRed;
                        driversGrid[i + 1, j++] = pValue;
                    }
                }
                // Gap
                if (DB.options.showGapColumn)
                {
                    // The winner shows "/". A finisher who completed race.lapsCount laps shows the
                    // time behind the winner. Anyone else shows how many laps short they are.
                    if (grandPrix.race.winner == iC)
                    {
                        pValue = new SourceGrid.Cells.Cell("/");
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                        driversGrid[i + 1, j++] = pValue;
                    }
                    else if ((iC.raceLapItems.Count == race.lapsCount) & (iC.didFinish))
                    {
                        pValue = new SourceGrid.Cells.Cell("+" + Lap.TimeDoubleToString(iC.raceDuration - race.winner.raceDuration));
                        pValue.View = new GridStuff.DriverListCellView();
                        driversGrid[i + 1, j++] = pValue;
                    }
                    else
                    {
                        // Example: a 50-lap race with 48 laps completed gives "+2 laps", and 49
                        // laps completed gives "+1 lap".
                        var laps = race.lapsCount - iC.raceLapItems.Count;
                        pValue = new SourceGrid.Cells.Cell("+" + laps + (laps > 1 ? " laps" : " lap"));
                        pValue.View = new GridStuff.DriverListCellView();
                        driversGrid[i + 1, j++] = pValue;
                    }
                }
                // Fastest lap
                if (DB.options.showFastestLapColumn)
                {
                    // Competitors without a fastest race lap show a grey "n/a".
                    if (iC.raceFastestLap != null)
                    {
                        pValue = new SourceGrid.Cells.Cell(iC.raceFastestLap.ToString());
                        pValue.View = new GridStuff.DriverListCellView();
                        driversGrid[i + 1, j++] = pValue;
                    }
                    else
                    {
                        pValue = new SourceGrid.Cells.Cell("n/a");
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.ForeColor = Color.Gray;
                        driversGrid[i + 1, j++] = pValue;
                    }
                }
                // Qual laptime
                if (DB.options.showQualLaptimeColumn)
                {
                    if (iC.qualFastestLap != null)
                    {
                        pValue = new SourceGrid.Cells.Cell(iC.qualFastestLap.ToString());
                        pValue.View = new GridStuff.DriverListCellView();
                        driversGrid[i + 1, j++] = pValue;
                    }
                    else
                    {
                        pValue = new SourceGrid.Cells.Cell("n/a");
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.ForeColor = Color.Gray;
                        driversGrid[i + 1, j++] = pValue;
                    }
                }
                // Qual difference
                if (DB.options.showQualDifference)
                {
                    // The pole sitter shows "/". Others with a qualifying lap show their fastest
                    // qualifying lap minus the pole lap, with a leading plus. Those without one
                    // show a grey "n/a".
                    if (qualification.polePosition == iC)
                    {
                        pValue = new SourceGrid.Cells.Cell("/");
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                        driversGrid[i + 1, j++] = pValue;
                    }
                    else if (iC.qualFastestLap != null)
                    {
                        var lapsDiff = iC.qualFastestLap.time -
                                       qualification.polePosition.qualFastestLap.time;

                        pValue = new SourceGrid.Cells.Cell("+" + Lap.TimeDoubleToString(lapsDiff));
                        pValue.View = new GridStuff.DriverListCellView();
                        driversGrid[i + 1, j++] = pValue;
                    }
                    else
                    {
                        pValue = new SourceGrid.Cells.Cell("n/a");
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.ForeColor = Color.Gray;
                        driversGrid[i + 1, j++] = pValue;
                    }
                }
                // Overtakes
                if (DB.options.showOvertakesColumn)
                {
                    pValue = new SourceGrid.Cells.Cell(iC.overtakes.ToString());
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Avr speed
                if (DB.options.showAverageSpeedColumn)
                {
                    // Average speed needs at least one race lap. The format "#.00 kph" turns
                    // 183.456 into "183.46 kph".
                    if (iC.raceLapItems.Count > 0)
                    {
                        pValue = new SourceGrid.Cells.Cell(iC.averageSpeed.ToString("#.00 kph"));
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                        driversGrid[i + 1, j++] = pValue;
                    }
                    else
                    {
                        pValue = new SourceGrid.Cells.Cell("n/a");
                        pValue.View = new GridStuff.DriverListCellView();
                        pValue.View.ForeColor = Color.Gray;
                        pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                        driversGrid[i + 1, j++] = pValue;
                    }
                }
                // Laps led
                if (DB.options.showLapsLedColumn)
                {
                    string valueToShow;
                    // One lap reads "1 lap", more read "N laps", and zero shows a dash.
                    if (iC.lapsLed == 1)
                    {
                        valueToShow = iC.lapsLed + " lap";
                    }
                    else if (iC.lapsLed > 1)
                    {
                        valueToShow = iC.lapsLed + " laps";
                    }
                    else
                    {
                        valueToShow = "-";
                    }
                    pValue = new SourceGrid.Cells.Cell(valueToShow);
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Pitstops
                if (DB.options.showPitStopsColumn)
                {
                    pValue = new SourceGrid.Cells.Cell(iC.pitstops.ToString());
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Ballast
                if (DB.options.showBallastColumn)
                {
                    // Positive ballast is formatted with "# kg", so 25 becomes "25 kg".
                    if (iC.ballast > 0)
                    {
                        pValue = new SourceGrid.Cells.Cell(iC.ballast.ToString("# kg"));
                    }
                    else
                    {
                        pValue = new SourceGrid.Cells.Cell(iC.ballast.ToString("-"));
                    }
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
                // Penalty
                if (DB.options.showPenaltyColumn)
                {
                    // Positive penalties get a plus sign: 5 becomes "+5 sec", 0 gives "0 sec", and
                    // -3 gives "-3 sec".
                    var valueText = (iC.penalty > 0 ? "+" : "") +
                        iC.penalty + " sec";
                    pValue = new SourceGrid.Cells.Cell(valueText);
                    pValue.View = new GridStuff.DriverListCellView();
                    pValue.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                    driversGrid[i + 1, j++] = pValue;
                }
            }
            // Autosizes each column over all rows after the content is in place.
            for (var i = 0; i < driversGrid.ColumnsCount; i++)
                driversGrid.Columns.AutoSizeColumn(i, false, 0, driversGrid.RowsCount - 1);

        }
        #endregion

        /// <summary>
        /// Re-fills all content. Initialize clears the selection and rebuilds fastestLaps, then the
        /// driver list, info page and tables are rebuilt. Unlike MakeReport, it keeps the existing
        /// colour indexes and does not call Update, so grid colours from an earlier selection are
        /// not reapplied.
        /// </summary>
        internal void RefreshReport()
        {
            Initialize();
            FillDriversList();
            FillRaceInfo();
            FillBigTables();
        }
        #endregion

        #region Race info page
        /// <summary>
        /// Builds a small HTML page of session facts for webBrowserInfo. Names and strings from the
        /// data pass through HtmlEncode before they enter the markup. Dates and lap times are
        /// inserted in their default string form.
        /// </summary>
        private void FillRaceInfo()
        {
            var txt = "<html><head><title>info</title><meta http-equiv='Content-Type' content='text/html; charset=utf-8'>" +
                      "<style type='text/css'><!--" +
                      ".style1 {font-family: font-family: Arial, Helvetica, sans-serif;font-size: x-small;}" +
                      ".style2 {color: #0000FF}.style6 {font-weight: bold; margin: 0px;}--></style></head><body>" +
                      "<span class='style1'><strong>Simulator</strong>: " +
                      System.Net.WebUtility.HtmlEncode(grandPrix.game);
            if (grandPrix.gameVersion != "") txt = txt + " " + System.Net.WebUtility.HtmlEncode(grandPrix.gameVersion);
            // The track length uses the format " (#.0m)", so 5123.4 becomes " (5123.4m)".
            txt = txt + "</span><hr/>" +
                "<span class='style1'><strong>Track:</strong> " + System.Net.WebUtility.HtmlEncode(race.grandPrix.track.name) +
                race.grandPrix.track.length.ToString(" (#.0m)") + "<br>";

            if (race.grandPrix.track.countryName != "")
            {
                txt = txt + "<strong>Country:</strong> " + System.Net.WebUtility.HtmlEncode(race.grandPrix.track.countryName) + "<br>";
            }
            // With one qualification session, its start is printed only when it is later than
            // DateTime.MinValue. With two sessions, start2 is printed as session 1 and start as
            // session 2.
            if (!grandPrix.qualification.twoQualifications)
            {
                if (grandPrix.qualification.start > DateTime.MinValue)
                {
                    txt = txt + "<strong>Qualification:</strong> " + grandPrix.qualification.start + "<br>";
                }
            }
            else // if two qualification sessions
            {
                txt += String.Format("<strong>Qualification 1:</strong> {0}<br>" +
                    "<strong>Qualification 2:</strong> {1}<br>", grandPrix.qualification.start2, grandPrix.qualification.start);
            }
            // For the first race of a pair the next race's start is shown, and for the second race
            // the previous race's start. A single race prints its start only when it differs from
            // the qualification start, otherwise a dash.
            if (grandPrix.nextGrandPrix != null)
            {
                txt = txt + "<strong>Race 1 of 2:</strong> " + grandPrix.race.start + "<br>" +
                    "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;(next race: " +
                    grandPrix.nextGrandPrix.race.start + ")<br>";
            }
            else if (grandPrix.previousGrandPrix != null)
            {
                txt = txt + "<strong>Race 2 of 2:</strong> " + grandPrix.race.start + "<br>" +
                    "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;(previous race: " +
                    grandPrix.previousGrandPrix.race.start + ")<br>";
            }
            else if (grandPrix.race.start != grandPrix.qualification.start)
            {
                txt = txt + "<strong>Race:</strong> " + grandPrix.race.start + "<br>";
            }
            else
            {
                txt = txt + "<strong>Race:</strong> -<br>";
            }
            txt = txt + "<strong>Laps:</strong> " + grandPrix.race.lapsCount + "<br>" +
                "<strong>Drivers:</strong> " +
                race.grandPrix.competitorsCount +
                "</span><hr/><span class='style1'>";
            var w = grandPrix.race.winner;
            var pp = grandPrix.qualification.polePosition;
            var fl = grandPrix.race.fastestLap != null ? grandPrix.race.fastestLap.competitor : null;
            // When the winner, the pole sitter and the fastest-lap driver are the same non-null
            // competitor, the page says grand slam if that driver led every lap, otherwise
            // hat-trick. The & operators evaluate all three tests.
            if ((w == pp) & (pp == fl) & w != null)
            {
                if (w.lapsLed == grandPrix.race.lapsCount)
                {
                    txt += "<p class='style1 style6' style='text-align: center;'>GRAND SLAM</p>";
                }
                else
                {
                    txt += "<p class='style1 style6' style='text-align: center;'>HAT-TRICK</p>";
                }
            }

            if (pp != null)
            {
                txt = txt + "<strong>Pole position:</strong> <span class='style2'>" +
                    System.Net.WebUtility.HtmlEncode(grandPrix.qualification.polePosition.driver.name) +
                    "</span> - " + grandPrix.qualification.polePosition.qualFastestLap + " <br>";
            }
            if (w != null)
            {
                // Average speed is the track length divided by the winner's average lap time,
                // times 3.6. A length of 5000 and an average lap of 100 give "180.00kph".
                txt = txt + "<strong>Winner:</strong> <span class='style2'>" + System.Net.WebUtility.HtmlEncode(race.winner.driver.name) +
                    "</span> (" + System.Net.WebUtility.HtmlEncode(race.winner.car.name) + ")" + "<br>" +
                    "<strong>Average speed:</strong> " +
                    (race.grandPrix.track.length / race.winner.averageLapTime * 3.6f).ToString("###.00kph") + "<br>";
            }
            if (fl != null)
            {
                txt = txt + "<strong>Fastest lap:</strong> <span class='style2'>" + System.Net.WebUtility.HtmlEncode(race.fastestLap.competitor.driver.name) + "</span> - " +
                    race.fastestLap + " ";
            }
            txt = txt + "</span></body></html>";
            form.webBrowserInfo.DocumentText = txt;
        }
        #endregion

        #region Gaps
        /// <summary>
        /// Fills the gaps list with one row per lap: the lap number, then each position's driver
        /// followed by the time gap to the next position. Columns are Lap, #1, then a blank gap
        /// column and "#n" for each further position, so n competitors give 2n columns.
        /// </summary>
        internal void FillGapsTable()
        {
            var lView = form.listViewGapsTable;
            lView.Columns.Clear();
            lView.Items.Clear();
            lView.BeginUpdate();
            var cHeader = new ColumnHeader();
            cHeader.Text = "Lap";
            // A width of -2 sizes the column to fit its header text.
            cHeader.Width = -2;
            lView.Columns.Add(cHeader);
            cHeader = new ColumnHeader();
            cHeader.Text = "#1";
            cHeader.Width = 80;
            lView.Columns.Add(cHeader);
            for (var i = 0; i < race.grandPrix.competitorsCount - 1; i++)
            {
                cHeader = new ColumnHeader();
                cHeader.Text = "";
                cHeader.Width = -2;
                cHeader.TextAlign = HorizontalAlignment.Right;
                lView.Columns.Add(cHeader);
                cHeader = new ColumnHeader();
                cHeader.Text = "#" + (i + 2);
                cHeader.Width = -2;
                lView.Columns.Add(cHeader);
            }
            // Driver text in the list follows the full-name option only while this static switch
            // is set. It is reset to false after the rows are built.
            Driver.showLastName = !DB.options.showFullNamesInTables;
            for (var i = 0; i < race.lapsCount; i++)
            {
                var lViewIt = new ListViewItem();
                lViewIt.Text = (i + 1).ToString();
                lViewIt.BackColor = DB.alternateRowColors[(i % 2)];
                // Needed so each sub-item keeps its own fore and back colours instead of taking
                // the item's.
                lViewIt.UseItemStyleForSubItems = false;
                for (var j = 0; j < grandPrix.competitorsCount; j++)
                {
                    // Driver sub-items start grey and carry their Competitor in Tag, which Update
                    // uses to recolour them.
                    var s = grandPrix.positions[i, j].competitor.driver.ToString();
                    lViewIt.SubItems.Add(s).BackColor = DB.alternateRowColors[(i % 2)];
                    lViewIt.SubItems[lViewIt.SubItems.Count - 1].ForeColor = Color.Gray;
                    lViewIt.SubItems[lViewIt.SubItems.Count - 1].Tag = grandPrix.positions[i, j].competitor;
                    if (j < grandPrix.competitorsCount - 1) // add gap item
                    {
                        // A missing next position ends the row here, leaving it shorter than the
                        // column count.
                        if (grandPrix.positions[i, j + 1] == null)
                            break;
                        // The gap is the next position's time minus this one's, written with three
                        // decimals and a sign, so 1.2 becomes "+1.200".
                        var diff = grandPrix.positions[i, j + 1].time -
                                   grandPrix.positions[i, j].time;
                        var Gap = new ListViewItem.ListViewSubItem(lViewIt, diff.ToString("+0.000"));
                        Gap.BackColor = DB.alternateRowColors[(i % 2)];
                        if (DB.options.highlightGapsTable)
                        {
                            // With highlighting on, the gap is passed to InterpolateColors with
                            // red at 0 and black at 5 as the end points.
                            Gap.ForeColor = Drawer.InterpolateColors(0.0, Color.Red, 5.0, Color.Black, diff);
                        }
                        else
                        {
                            Gap.ForeColor = Color.Black;
                        }
                        lViewIt.SubItems.Add(Gap);
                    }
                    else
                    {
                        // After the last position, no gap sub-item follows.
                        break;
                    }
                }
                lView.Items.Add(lViewIt);
            }
            Driver.showLastName = false;
            lView.EndUpdate();
        }
        #endregion

        #region New graphs

        #region Laptimes
        /// <summary>
        /// Plots each drawn competitor's lap times against lap number. It sets minY, maxY, maxX, h
        /// and w for ToGraphX and ToLapsGraphY, draws the axes and a one-second grid, then clips to
        /// the plot and draws one polyline per competitor. Without a winner it stops after painting
        /// the background.
        /// </summary>
        internal void DrawLaptimes(Size gSize, Graphics g, Color background)
        {
            SetRenderingQuality(g);
            g.Clear(background);
            ClearBackground(g);
            if (race.winner == null)
                return;
            // The y range runs from the fastest lap, floored to a whole second, to the slowest
            // lap, capped at 30 seconds above that. Example: laps between 92.4 and 140.0 give minY
            // 92 and maxY 122, so slower laps map above the top grid line.
            minY = 1000000; // just big number
            maxY = 0;
            foreach (Competitor c in grandPrix.competitorItems)
            {
                foreach (Lap l in c.raceLapItems)
                {
                    if (l.time < minY)
                    {
                        minY = (float)l.time;
                    }
                    if (l.time > maxY)
                    {
                        maxY = (float)l.time;
                    }
                }
            }
            minY = (float) Math.Floor(minY);
            if (maxY > minY + 30)
            {
                maxY = minY + 30;
            }
            h = gSize.Height * 1f;
            maxX = race.lapsCount;
            w = gSize.Width * 1f;
            var p = new Pen(Color.Black);
            // axis
            g.DrawLine(p, 30f, this.h - 25F, this.w - 25F, this.h - 25f);
            // arrows for axis
            p.Brush = new SolidBrush(Color.Black);
            // Filled triangle forming the arrowhead at the top of the y axis.
            var points = new PointF[]
            {
                new PointF(30f, 22f),
                new PointF(27f, 35f),
                new PointF(33f, 35f),
            };
            g.FillPolygon(p.Brush, points);
            g.DrawLine(p, ToGraphX(0f), h - 25f, ToGraphX(0f), 25f);
            // Arrowhead at the right end of the x axis.
            points = new PointF[]
            {
                new PointF(this.w - 22f, this.h - 25f),
                new PointF(this.w - 35f, this.h - 22f),
                new PointF(this.w - 35f, this.h - 28f),
            };
            g.FillPolygon(p.Brush, points);
            var s = 2F;
            // Small square marking the origin.
            g.FillRectangle(p.Brush, 30f - s, h - 25f - s, 2 * s, 2 * s);
            // grid
            p.Color = Color.LightGray;
            var f = new Font("Tahoma", 9f);
            var b = new SolidBrush(Color.Black);
            // One vertical grid line and label per lap. From lap 100 on, the labels use a smaller
            // font, which then stays for the remaining laps.
            for (int i = 1; i <= race.lapsCount; i++)
            {
                if (i == 100)
                {
                    f = new Font("Tahoma", 7.5f);
                }
                g.DrawLine(p, ToGraphX(i), h - 25f, ToGraphX(i), 25f);
                g.DrawString(i.ToString(), f, b, ToGraphX(i) - 5, h - 20);
            }
            f = new Font("Tahoma", 7f);
            // One horizontal line per whole second from minY to maxY. Labels drop a ".000" suffix
            // from the formatted time.
            for (float i = minY; i <= maxY; i++)
            {
                g.DrawLine(p, 31f, ToLapsGraphY(i), this.w - 25F, ToLapsGraphY(i));
                var str = Lap.TimeDoubleToString(i).Replace(".000", "");
                var mSize = g.MeasureString(str, f);
                g.DrawString(str, f, b, 2, ToLapsGraphY(i) - mSize.Height + 2);
            }
            f = new Font("Tahoma", 12f);
            g.DrawString("Laps", f, b, (float)gSize.Width - 60f, this.h - 46F);
            g.DrawString("Time", f, b, 5f, 5f);
            // Clipping keeps the competitor lines inside the plot area and off the axis labels.
            var r = new RectangleF(30F, 25f, w - 25f, h - 25f);
            g.SetClip(r);
            p = new Pen(Color.Red);
            p.Width = 2F;
            for (var j = 0; j < race.grandPrix.competitorsCount; j++)
            {
                if (!grandPrix[j].drawGraphs) continue;
                // Point i is lap i + 1 at that lap's time.
                points = new PointF[grandPrix[j].raceLapItems.Count];
                for (var i = 0; i < grandPrix[j].raceLapItems.Count; i++)
                {
                    points[i].X = ToGraphX(i + 1);
                    points[i].Y = ToLapsGraphY((float)grandPrix[j][i].time);
                }
                // With no selection, every competitor is drawn active. Otherwise only selected
                // competitors are active and the rest use the inactive style.
                if (selectedCompetitors.Count == 0 | selectedCompetitors.Contains(grandPrix[j]))
                {
                    Drawer.Draw(g, points, grandPrix[j].colorIndex, LineDrawerStyle.LaptimesActive);
                }
                else
                {
                    Drawer.Draw(g, points, grandPrix[j].colorIndex, LineDrawerStyle.LaptimesInactive);
                }
                
            }
        }

        #endregion

        #region Legend
        /// <summary>
        /// Lays out one entry per competitor, a line sample in its colour followed by its name, in
        /// a grid filled column by column. The column width is the widest name plus 55 pixels. The
        /// number of columns is how many such widths fit after legendMinMargin, and the leftover
        /// width is split evenly into the gaps around the columns.
        /// </summary>
        internal void DrawLegend(Size gSize, Graphics g, Color background)
        {
            var brush = Brushes.Black;
            var fontSmall = new Font("Tahoma", legendFontSize);
            // Row height is the measured text height plus 10%.
            var stringHeight = (int)(g.MeasureString("TEST", fontSmall).Height * 1.1f);  
            // Clear & draw background
            SetRenderingQuality(g);
            g.Clear(background);
            // stuff
            var width = 0;
            for (var i = 0; i < grandPrix.competitorsCount; i++)
            {
                var collWidth = 55 + (int)g.MeasureString(grandPrix[i].driver.ToString(), fontSmall).Width; 
                if (collWidth > width)
                    width = collWidth;
            }
            // Example: a width of 800 and a widest name of 90 px give width 145, countPerLine
            // (800-15)/145 = 5, free space (800-725)/6 = 12 and, for 20 competitors, 4 rows per
            // column. If not even one column fits, countPerLine is forced to 1.
            var countPerLine = (gSize.Width - legendMinMargin)/width;
            if (countPerLine == 0)
            {
                countPerLine = 1;
            }
            var legendFreeSpace = (gSize.Width - width * countPerLine) / (countPerLine + 1);
            // Rows per column is the competitor count divided by the column count, rounded up, so
            // 21 over 5 gives 5.
            int heightForEachColumn = grandPrix.competitorsCount / countPerLine + (grandPrix.competitorsCount % countPerLine > 0 ? 1 : 0);
            var count = 0;
            for (var col = 0; col < countPerLine && count < grandPrix.competitorsCount; col++)
            {
                for (var row = 0; row < heightForEachColumn && count < grandPrix.competitorsCount; row++)
                {
                    // draw line
                    var LBX = col * width + legendMinMargin + legendFreeSpace * (col + 1);
                    var LBY = row * stringHeight;
                    var LLY = LBY + stringHeight / 2;
                    var points = new PointF[3];
                    // Three points on the text's vertical middle: the start, legendMinMargin
                    // along, and legendLineLength along.
                    points[0] = new PointF(LBX, LLY);
                    points[1] = new PointF(LBX + legendMinMargin, LLY);
                    points[2] = new PointF(LBX + legendLineLength, LLY);
                    Drawer.Draw(g, points, grandPrix[count].colorIndex, LineDrawerStyle.Legend);
                    g.DrawString(grandPrix[count].driver.ToString(), fontSmall, brush, LBX + legendLineLength + legendSpace, LBY);
                    count++;
                }
            }
        }


        #endregion

        #region Helpers
        /// <summary>
        /// Computes the height DrawLegend will need for a given width without drawing, using a
        /// scratch 8x8 bitmap only to measure text. Its width, column and row arithmetic copies
        /// DrawLegend's. A change to one must go to the other, or the legend image will be cut or
        /// padded. Example: 4 rows of 16-pixel text return 64.
        /// </summary>
        public int GetLegendHeight(int legendWidth)
        {
            var g = Graphics.FromImage(new Bitmap(8, 8));
            Font font = new Font("Tahoma", legendFontSize);
            int stringHeight = (int)(g.MeasureString("TEST", font).Height * 1.1f);
            var width = 0;
            for (var i = 0; i < grandPrix.competitorsCount; i++)
            {
                var collWidth = 55 + (int)g.MeasureString(grandPrix[i].driver.ToString(), font).Width;
                if (collWidth > width)
                    width = collWidth;
            }
            var countPerLine = (legendWidth - legendMinMargin) / width;
            if (countPerLine == 0)
            {
                countPerLine = 1;
            }
            var heightForEachColumn = grandPrix.competitorsCount / countPerLine + (grandPrix.competitorsCount % countPerLine > 0 ? 1 : 0);
            return stringHeight * heightForEachColumn;
        }
        #endregion

        #region Positions
        /// <summary>
        /// Plots each drawn competitor's running position per lap, from its grid slot at lap 0 to
        /// its last completed lap. Nothing but the background is drawn when there is no winner or
        /// fewer than two competitors. The second test also keeps ToPositionsGraphY from dividing
        /// by maxPosition - 1 = 0.
        /// </summary>
        internal void DrawPositions(Size gSize, Graphics g, Color background)
        {
            SetRenderingQuality(g);
            g.Clear(background);
            if (race.winner == null | this.grandPrix.competitorsCount < 2)
            {
                return;
            }
            h = gSize.Height;
            w = gSize.Width * 1F;
            maxX = race.lapsCount;
            maxPosition = race.grandPrix.competitorsCount;
            // draw axles
            var p = new Pen(Color.Black) { Brush = new SolidBrush(Color.Black), Width = .1f };
            p.StartCap = p.EndCap = LineCap.RoundAnchor;
            g.DrawLine(p, ToGraphX(0), 25, ToGraphX(0), h - 25);
            p.StartCap = p.EndCap = LineCap.NoAnchor;
            g.DrawLine(p, ToGraphX(0), h - 25, w - 30, h - 25);
            // draw axles heads
            var points = new PointF[]
            {
                new PointF(w - 22, h - 25),
                new PointF(w - 35, h - 22),
                new PointF(w - 35, h - 28),
            };
            g.FillPolygon(p.Brush, points);

            // draw time grid labels and lines
            p.Color = Color.LightGray;
            var f = new Font("Tahoma", 10f);
            var b = new SolidBrush(Color.Black);
            for (int i = 1; i <= race.lapsCount; ++i)
            {
                if (i == 100)
                {
                    f = new Font("Tahoma", 8f);
                }
                // Lap lines reach from the x axis up to one third of the way from position 1
                // toward where position 0 would map.
                g.DrawLine(p, ToGraphX(i), h - 25, ToGraphX(i), (ToPositionsGraphY(0)-ToPositionsGraphY(1))/3 + ToPositionsGraphY(1));
                var text = i.ToString();
                var mSize = g.MeasureString(text, f);
                // Lap numbers are centred at lap i - 0.5, between lines i - 1 and i.
                g.DrawString(text, f, b, ToGraphX(i - 0.5F) - mSize.Width / 2F, h - 20);
            }
            f = new Font("Tahoma", 7f);
            // Each position gets a grid line, with its number on both the left and right edges.
            for (var position = 1; position <= maxPosition; position++)
            {
                g.DrawLine(p, 31f, ToPositionsGraphY(position), this.w - 30, ToPositionsGraphY(position));
                var text = position.ToString();
                var mSize = g.MeasureString(text, f);
                g.DrawString(text, f, b, 10, ToPositionsGraphY(position) - mSize.Height / 2);
                g.DrawString(text, f, b, gSize.Width - 25, ToPositionsGraphY(position) - mSize.Height / 2);
            }
            f = new Font("Tahoma", 12f);
            g.DrawString("Laps", f, b, (float)gSize.Width - 60, this.h - 46);
            g.DrawString("Position", f, b, 1, 5f);
            var r = new RectangleF(25, 25, w - 25f, h - 25f);
            g.SetClip(r);
            p = new Pen(Color.Red) { Width = 3 };
            var p0 = new Pen(p.Color) { Width = 2 };
            for (int number = 0; number < grandPrix.competitorsCount; number++)
            {
                if (!grandPrix[number].drawGraphs) continue;
                // A competitor is active when there is no selection or when it is selected.
                var activeGraph = selectedCompetitors.Count == 0 | selectedCompetitors.Contains(grandPrix[number]);
                var color = LegendColors.GetPrimaryColor(grandPrix[number].colorIndex);
                if (activeGraph)
                {
                    p.Color = Color.FromArgb(255, color);
                    p0.Color = p.Color;
                }
                else
                {
                    p.Color = Color.FromArgb(128, color);
                }
                // One extra point is added for the start: lap 0 at StartPosition + 1, since
                // StartPosition is zero-based.
                points = new PointF[grandPrix[number].raceLapItems.Count + 1];
                points[0].X = ToGraphX(0);
                points[0].Y = ToPositionsGraphY(grandPrix[number].StartPosition + 1);
                for (var i = 0; i < grandPrix[number].raceLapItems.Count; i++)
                {
                    // Searches that lap's running order linearly for this competitor. position + 1
                    // gives the one-based place.
                    var position = 0;
                    while (grandPrix.positions[i,position].competitor != grandPrix[number])
                    {
                        position++;
                    }
                    points[i + 1].X = ToGraphX(i + 1);
                    points[i + 1].Y = ToPositionsGraphY(position + 1);
                }
                if (activeGraph)
                {
                    Drawer.Draw(g, points, grandPrix[number].colorIndex, LineDrawerStyle.PositionsActive);
                }
                else
                {
                    Drawer.Draw(g, points, grandPrix[number].colorIndex, LineDrawerStyle.PositionsInactive);   
                }
                
            }
        }
        /// <summary>
        /// Chart state shared by the draw methods and the To... converters: pixel height and width,
        /// the lap chart's y range, the x range, the largest gap shown and the number of positions.
        /// Each draw method sets what it uses before converting, and the converters read whatever
        /// the last draw left.
        /// </summary>
        private float h, w, minY, maxY, maxX, maxGap;
        private int maxPosition;
        #endregion

        /// <summary>
        /// Top and bottom margins in pixels, used by ToLapsGraphY and ToGapsChartY.
        /// </summary>
        private float top = 60, buttom = 40;

        #region ToXXXGraph
        /// <summary>
        /// Maps a lap time to a pixel row, inverted so that minY lands at h - buttom and maxY at
        /// top. Example: with h 500, minY 92 and maxY 122, a time of 92 gives 460, 107 gives 260,
        /// and 122 gives 60.
        /// </summary>
        private float ToLapsGraphY(float y)
        {
            return (float)Math.Round(this.h - this.buttom - (this.h - this.top - this.buttom) * (y - this.minY) / (this.maxY - this.minY));
        }
        /// <summary>
        /// Maps x in 0..maxX to 30..w - 30, rounded to whole pixels. Example: with w 660 and maxX
        /// 50, x 25 gives 25 * 600 / 50 + 30 = 330.
        /// </summary>
        private float ToGraphX(float x)
        {
            return (float)Math.Round(x * (this.w - 60F) / this.maxX + 30F);
        }

        /// <summary>
        /// Maps positions 1..maxPosition linearly onto rows from h/10 to 9h/10. Example: with h 500
        /// and maxPosition 20, position 1 gives 500*19/190 = 50 and position 20 gives 500*171/190 =
        /// 450. The 10 in the denominator comes from legendSpace.
        /// </summary>
        private float ToPositionsGraphY(float y)
        {
            return (float)Math.Round((this.h * (8 * y + maxPosition - 9)) / (legendSpace * (this.maxPosition - 1)));
        }

        /// <summary>
        /// Maps a gap in seconds to a row that grows downward from top: 0 sits at top and maxGap at
        /// h - buttom. Example: with h 500 and maxGap 60, a 30-second gap gives 60 + 400 * 0.5 =
        /// 260.
        /// </summary>
        private float ToGapsChartY(float y)
        {
            return top + (this.h - top - buttom) * (y / this.maxGap);
        }
        #endregion

        /// <summary>
        /// Applies high-quality smoothing and ClearType grid-fitted text. Every chart sets this
        /// before drawing.
        /// </summary>
        internal static void SetRenderingQuality(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        }

        #region Draw graphs
        #region Gaps
        /// <summary>
        /// Gaps chart with no cap on the visible gap.
        /// </summary>
        internal void DrawGaps(Size gSize, Graphics g, Color background)
        {
            DrawGaps(gSize, g, background, 0);
        }

        /// <summary>
        /// Returns the race time of lap boundary lap: 0 for lap 0, the winner's race duration for
        /// the last lap, and otherwise the time stored for the leader in row lap - 1 of positions.
        /// Example: lap 3 reads positions[2, 0].time. Debug.Assert checks the range only in debug
        /// builds.
        /// </summary>
        private float GetLeaderLapStartTime(int lap)
        {
            Debug.Assert(lap >= 0 && lap <= grandPrix.race.lapsCount);
            if (lap == grandPrix.race.lapsCount)
            {
                return (float)grandPrix.race.winner.raceDuration;
            }
            if (lap == 0)
            {
                return 0;
            }
            return (float) grandPrix.positions[lap - 1, 0].time;
        }

        /// <summary>
        /// Plots each competitor's gap behind the leader against elapsed race time. The x range is
        /// the longest race duration. The y range is the largest gap to the leader on any lap,
        /// optionally capped by maxVisibleGap. Dashed lap lines run through every car's point at
        /// that lap, competitor lines follow in two passes, and the axes go on top and left after
        /// clipping is removed.
        /// </summary>
        internal void DrawGaps(Size gSize, Graphics g, Color background, int maxVisibleGap)
        {
            SetRenderingQuality(g);
            g.Clear(background);
            if (race.winner == null | this.grandPrix.competitorsCount < 2)
            {
                return;
            }
            // maxTime is the longest race duration of any competitor and becomes the x range.
            double maxTime = 0;
            foreach (Competitor c in grandPrix.competitorItems)
            {
                if (c.raceDuration > maxTime)
                {
                    maxTime = c.raceDuration;
                }
            }
            h = gSize.Height;
            w = gSize.Width * 1f;
            maxX = (float)maxTime;
            maxPosition = race.grandPrix.competitorsCount;
            // find maximum gaps throught race
            var realMaxGap = 0F;
            var maxGaps = new float[race.lapsCount];
            
            // realMaxGap is the largest gap to the lap leader over all laps and positions. Each
            // lap stops at its first empty slot.
            for (var i = 0; i < race.lapsCount; i++)
            {
                var maxGap = 0F;
                for (var j = 0; j < race.grandPrix.competitorsCount; j++)
                {
                    if (grandPrix.positions[i, j] == null)
                        break;
                    var gap = (float)(grandPrix.positions[i, j].time - grandPrix.positions[i, 0].time);
                    if (gap > maxGap)
                        maxGap = gap;
                    if (gap > realMaxGap)
                        realMaxGap = gap;
                }
                if (i > 0 && maxGaps[i - 1] > maxGap)
                {
                    maxGaps[i] = maxGaps[i - 1];
                }
                else
                {
                    maxGaps[i] = maxGap;
                }
            }
            // A positive maxVisibleGap caps the scale: a realMaxGap of 95 with cap 60 gives 60,
            // and with cap 120 gives 95. Zero means no cap.
            if (maxVisibleGap > 0)
            {
                maxGap = realMaxGap < maxVisibleGap ? realMaxGap : maxVisibleGap;
            }
            else
            {
                maxGap = realMaxGap;
            }
            var p = new Pen(Color.Black);
            var b = new SolidBrush(Color.Black);
            // draw time grid labels and lines
            var f = new Font("Tahoma", 9f);
            p.Color = Color.LightGray;
            for (var i = 1; i <= race.lapsCount; ++i)
            {
                if (i == 100)
                {
                    f = new Font("Tahoma", 7.5f);
                }
                // Lap lines sit at the leader's lap times. Each label is centred half a lap before
                // its line, between it and the previous line, along the top edge.
                var x = GetLeaderLapStartTime(i);
                g.DrawLine(p, ToGraphX(x), h - 25, ToGraphX(x), 25);
                var text = i.ToString();
                var mSize = g.MeasureString(text, f);
                var textX = (GetLeaderLapStartTime(i) - GetLeaderLapStartTime(i - 1)) / 2F;
                g.DrawString(text, f, b, ToGraphX(x - textX) - mSize.Width / 2F, 10);
            }
            f = new Font("Tahoma", 7f);
            // Horizontal lines are drawn every half minute up to realMaxGap. Whole minutes are
            // darker and labelled "+N'". Example: a realMaxGap of 150 s gives lines at 0, 0.5, up
            // to 2.5 minutes, and labels +0', +1' and +2'.
            for (var gap = 0f; gap <= realMaxGap/60F; gap += 0.5F)
            {
                if (gap - (int)gap > 0.1)
                {
                    p.Color = Color.LightGray;
                }
                else
                {   
                    p.Color = Color.Gray;
                    var text = string.Format("+{0}'", gap);
                    var mSize = g.MeasureString(text, f);
                    g.DrawString(text, f, b, ToGraphX(GetLeaderLapStartTime(0)) / 2F - mSize.Width / 2, ToGapsChartY(gap * 60) - mSize.Height / 2);
                }
                g.DrawLine(p, ToGraphX(GetLeaderLapStartTime(0)), (int)ToGapsChartY(gap * 60), ToGraphX((float)maxTime), (int)ToGapsChartY(gap * 60));
            }
            var r = new RectangleF(30, 25F, w - 25F, h - 25F);
            // draw lap grid
            g.SetClip(r);
            // Each lap gets a dashed line from the top edge at the leader's time, down through
            // every present car's time and gap at that lap, in the leader's colour faded toward
            // white.
            for (var lap = 1; lap <= grandPrix.race.lapsCount; lap++)
            {
                var points = new List<PointF>();
                points.Add(new PointF(ToGraphX(GetLeaderLapStartTime(lap)), 25));
                for (var i = 0; i < grandPrix.competitorsCount; i++)
                {
                    if (grandPrix.positions[lap - 1, i] != null)
                    {
                        float time = (float)(grandPrix.positions[lap - 1, i].time -
                                       grandPrix.positions[lap - 1, 0].time);
                        points.Add(new PointF(ToGraphX((float)grandPrix.positions[lap - 1, i].time), ToGapsChartY(time)));
                    }
                }
                // InterpolateColors receives the leader's colour at 0 and white at 1, evaluated at
                // 0.7.
                var color = Drawer.InterpolateColors(0, LegendColors.GetPrimaryColor(grandPrix.positions[lap - 1, 0].competitor.colorIndex), 1, Color.White, 0.7);
                var pen = new Pen(color, 1.5f);
                pen.DashStyle = DashStyle.Dash;
                g.DrawLines(pen, points.ToArray());
            }
            // 1nd run : not-focused cars only 2nd run : selected car(s) only
            for (var step = 0; step < 2; step++)
            {
                // In pass 0, the laps of selected competitors are skipped. In pass 1, the laps of
                // unselected ones are skipped. Competitors with drawGraphs off or with no
                // completed lap are skipped in both passes.
                for (var j = 0; j < grandPrix.competitorsCount; j++)
                {
                    var id = grandPrix[j];
                    if (!id.drawGraphs) continue;
                    if (id.raceRealLapsCount < 1)
                        continue;
                    var points = new PointF[id.raceLapItems.Count + 1];
                    points[0].X = ToGraphX(0);
                    // For a rolling start, the start point's gap is the first lap's startTime.
                    // Otherwise it is half a second per grid slot, so slot 6 starts 3 seconds
                    // back.
                    if (grandPrix.race.startType == StartType.Rolling)
                    {
                        points[0].Y = ToGapsChartY((float) id[0].startTime);
                    }
                    else
                    {
                        points[0].Y = ToGapsChartY(id.StartPosition/2F);
                    }
                    for (var i = 1; i <= id.raceRealLapsCount; i++)
                    {
                        float time;
                        if (step == 0 & selectedCompetitors.Contains(id))
                        {
                            continue;
                        }
                        if (!(step == 0) & !selectedCompetitors.Contains(id))
                        {
                            continue;
                        }
                        // Inner points sit at the start of lap i, measured against the leader's
                        // time in row i - 1. The last point sits at the end of the final completed
                        // lap.
                        if (i == id.raceRealLapsCount)
                        {
                            time = (float) (id[i - 1].startTime + id[i - 1].time - grandPrix.positions[i - 1, 0].time);
                            points[i].X = ToGraphX((float) (id[i - 1].startTime + id[i - 1].time));
                            points[i].Y = ToGapsChartY(time);
                        }
                        else
                        {
                            time = (float) (id[i].startTime - grandPrix.positions[i - 1, 0].time);
                            points[i].X = ToGraphX((float) (id[i].startTime));
                            points[i].Y = ToGapsChartY(time);
                        }
                    }
                    if (selectedCompetitors.Count == 0)
                    {
                        Drawer.Draw(g, points, j, LineDrawerStyle.GapsActive);   
                    }
                    else
                    {
                        if (selectedCompetitors.Contains(id))
                        {
                            Drawer.Draw(g, points, id.colorIndex, LineDrawerStyle.GapsActive);    
                        }
                        else
                        {
                            Drawer.Draw(g, points, id.colorIndex, LineDrawerStyle.GapsInactive);    
                        }
                    }
                    
                }
            }
            // Clipping is widened back to the whole image so the axes drawn next are not cut by
            // the plot rectangle.
            g.SetClip(new RectangleF(0, 0, w - 1, h - 1));
            p.Brush = new SolidBrush(Color.Black);
            p.Width = .1f;
            p.StartCap = p.EndCap = LineCap.NoAnchor;
            // The y axis runs down the left with its arrow at the bottom. The x axis runs along
            // the top with its arrow at the right, matching gaps that grow downward.
            g.DrawLine(p, 30, h - 25, 30, 25);
            var y = h - 35;
            var points1 = new PointF[]
            {
                new PointF(30, y + 13),
                new PointF(33, y),
                new PointF(27, y),
            };
            g.FillPolygon(p.Brush, points1);
            var lineY = 25F;
            g.DrawLine(p, 30, lineY, w - 25, lineY);
            points1 = new PointF[]
            {
                new PointF(w - 22, lineY),
                new PointF(w - 35, lineY - 3F),
                new PointF(w - 35, lineY + 3F),
            };
            g.FillPolygon(p.Brush, points1);            

            f = new Font("Tahoma", 12f);
            g.DrawString("Time", f, b, (float)gSize.Width - 60, 25);
            g.DrawString("Gap", f, b, 8, h - 25);

        }
        #endregion

        /// <summary>
        /// Paints a white-to-WhiteSmoke gradient ellipse over the current clip bounds. DrawLaptimes
        /// and DrawHistograms call it right after Clear.
        /// </summary>
        internal static void ClearBackground(Graphics g)
        {
            var centerPoint = new PointF[2] { new PointF(0, 0), new PointF(100, 100) };
            var brush = new PathGradientBrush(centerPoint)
            {
                CenterColor = Color.White,
                SurroundColors = new Color[1] { Color.WhiteSmoke }
            };
            g.FillEllipse(brush, g.ClipBounds);
        }
        #endregion

        #region Creating images

        /// <summary>
        /// Renders the positions chart into a new bitmap of the given size and returns it to the
        /// caller.
        /// </summary>
        public Bitmap CreatePositionsImage(Size size, Color background)
        {
            var image = new Bitmap(size.Width, size.Height);
            var g = Graphics.FromImage(image);
            DrawPositions(size, g, background);
            return image;
        }

        /// <summary>
        /// Renders the legend into a new bitmap. Pair it with GetLegendHeight to choose a height
        /// that fits every entry.
        /// </summary>
        public Bitmap CreateLegendImage(Size size, Color background)
        {
            var image = new Bitmap(size.Width, size.Height);
            var g = Graphics.FromImage(image);
            DrawLegend(size, g, background);
            return image;
        }

        /// <summary>
        /// Renders the lap-time chart into a new bitmap of the given size.
        /// </summary>
        public Bitmap CreateRaceImage(Size size, Color background)
        {
            var image = new Bitmap(size.Width, size.Height);
            var g = Graphics.FromImage(image);
            DrawLaptimes(size, g, background);
            return image;
        }

        /// <summary>
        /// Gaps image with no cap on the visible gap.
        /// </summary>
        public Bitmap CreateGapsImage(Size size, Color background)
        {
            return CreateGapsImage(size, background, 0);
        }

        /// <summary>
        /// Renders the gaps chart into a new bitmap, passing maxVisibleGap through to DrawGaps.
        /// </summary>
        public Bitmap CreateGapsImage(Size size, Color background, int maxVisibleGap)
        {
            var image = new Bitmap(size.Width, size.Height);
            var g = Graphics.FromImage(image);
            DrawGaps(size, g, background, maxVisibleGap);
            return image;
        }
        
        #endregion

        #region Histograms
        /// <summary>
        /// Draws a histogram of all race lap times in one-second buckets, with each lap adding a
        /// 5-pixel band to its bucket's bar. It reads race.winner and race.fastestLap before any
        /// check, so both must be set.
        /// </summary>
        internal void DrawHistograms(Size gSize, Graphics g, Color background)
        {
            SetRenderingQuality(g);
            g.Clear(background);
            ClearBackground(g);
            var avrTime = race.winner.averageLapTime + 3.0;
            maxY = (float)Math.Round(avrTime * 1.15f);
            minY = (float)Math.Round(race.fastestLap.time - 1);
            h = gSize.Height;
            maxX = race.lapsCount;
            w = gSize.Width * 1F;
            var p = new Pen(Color.Black);
            // draw axles
            g.DrawLine(p, 25F, this.h - 25F, this.w - 25F, this.h - 25F);
            var points = new PointF[]
            {
                new PointF(25F, 22f),
                new PointF(22F, 35f),
                new PointF(28F, 35f),
            };
            p.Brush = new SolidBrush(Color.Black);
            g.FillPolygon(p.Brush, points);
            g.DrawLine(p, ToGraphX(0F), h - 25F, ToGraphX(0F), 25F);
            points = new PointF[]
            {
                new PointF(this.w - 22f, this.h - 25f),
                new PointF(this.w - 35f, this.h - 22f),
                new PointF(this.w - 35f, this.h - 28f)
            };
            g.FillPolygon(p.Brush, points);
            var s = 2F;
            g.FillRectangle(p.Brush, 25F - s, h - 25F - s, 2 * s, 2 * s);
            // draw time grid labels and lines
            p.Color = Color.LightGray;
            var brush = new SolidBrush(Color.Black);
            var f12 = new Font("Tahoma", 12f);
            g.DrawString("Time", f12, brush, gSize.Width - 60, h - 46);
            g.DrawString("Laps", f12, brush, 5, 5);
            // draw lines
            var r = new RectangleF(25, 25F, this.w - 25F, this.h - 25F);
            g.SetClip(r);
            var pen = new Pen(Color.Red) {Width = 0.1f};
            // min starts above any lap time and max starts at zero. Competitors with no laps are
            // skipped.
            double min = 3600;
            var max = 0.0;
            double avrLapTime = 0;
            var count = 0;
            foreach (Competitor competitor in grandPrix.competitorItems)
            {
                if (competitor.raceLapItems.Count < 1)
                    continue;
                foreach (Lap lap in competitor.raceLapItems)
                {
                    if (lap.time < min)
                    {
                        min = lap.time;    
                    }
                    if (lap.time > max)
                    {
                        max = lap.time;
                    }
                    avrLapTime += lap.time;
                    count++;
                }
            }
            // The lower bound goes two average-to-fastest spans below the fastest lap and is then
            // floored to a whole second. The upper bound rounds the slowest lap up. Example:
            // fastest 90.2, mean 95.2 and slowest 130.4 give min 80 and max 131, which is 51
            // buckets.
            avrLapTime /= count;
            min -= (avrLapTime - min) * 2;
            min = Math.Floor(min);
            max = Math.Ceiling(max);
            var startY = 25F;
            // There is one bucket per whole second from min up to max. If max equals min, this
            // gives no buckets and a zero divisor.
            var maxValueRange = (int) (max - min);
            // Bucket width spreads the buckets across the image width minus 50 pixels.
            var rangeDelta = (gSize.Width - 50)/(float) maxValueRange;
            var fillColor = Color.FromArgb(80, Color.Red);
            var borderColor = (Pen) (Pens.Red.Clone());
            borderColor.Width = 1;
            brush = new SolidBrush(fillColor);
            for (var i = 0; i < maxValueRange; i++)
            {
                // Bars start at x = startY + 1 = 26 and step by one bucket width.
                var x = startY + rangeDelta * i + 1;
                var count5 = 0;
                foreach (Competitor competitor in this.grandPrix.competitorItems)
                {
                    foreach (Lap lap in competitor.raceLapItems)
                    {
                        // A lap counts in bucket i when min + i <= time < min + i + 1.
                        if (lap.time >= min + i & lap.time < (min + i + 1))
                            count5++;
                    }
                }
                // Bar height is five pixels per lap, drawn up from a baseline 25 pixels above the
                // bottom. The lines below split the bar into one band per lap.
                g.FillRectangle(brush, x, gSize.Height - 25 - count5*5.0F, rangeDelta, count5*5.0F - 1);
                g.DrawRectangle(borderColor, x, gSize.Height - 25 - count5 * 5.0F, rangeDelta, count5 * 5.0F - 1);
                for (var j = 1; j < count5; j++)
                {
                    g.DrawLine(borderColor, x, gSize.Height - 25 - 5.0F * j, x + rangeDelta, gSize.Height - 25 - 5.0F * j);
                }
            }
        }
        #endregion
        #endregion

        #region Lap by Lap
        /// <summary>
        /// Generates the lap-by-lap text, wraps it in a styled page, and shows it in
        /// webBrowserLapByLap.
        /// </summary>
        internal void FillLapByLap()
        {
            var html = MakeLapByLapHTMLPage(GenerateLapByLap());
            form.webBrowserLapByLap.DocumentText = html;
        }

        /// <summary>
        /// Finds both competitors by linear scan and exchanges their slots. GenerateLapByLap uses
        /// it to move a competitor forward one place at a time.
        /// </summary>
        private static void SwapPositions(List<Competitor> positions, Competitor c1, Competitor c2)
        {
            var index1 = 0;
            var index2 = 0;
            for (var i = 0; i < positions.Count; i++)
            {
                if (positions[i] == c1)
                {
                    index1 = i;
                }
                else if (positions[i] == c2)
                {
                    index2 = i;
                }
            }
            positions[index1] = c2;
            positions[index2] = c1;
        }

        /// <summary>
        /// Builds one CSS class per competitor (comp0, comp1 and so on, by list index), each in
        /// that competitor's legend colour. GenerateLapByLap names its spans with the same index,
        /// so both must walk the competitors in the same order.
        /// </summary>
        public string GenerateLapByLapStylesForCompetitors()
        {
            var result = "";
            for (var i = 0; i < grandPrix.competitorsCount; i++)
            {
                var c = grandPrix[i];
                var classDef = ".comp" + i + " {color: " +
                               System.Drawing.ColorTranslator.ToHtml(LegendColors.GetPrimaryColor(c.colorIndex)) + ";}";
                result = result + classDef + "\r\n";
            }
            return result;
        }

        /// <summary>
        /// Wraps the HTML-encoded driver text in braces as a placeholder. GenerateLapByLap later
        /// replaces every placeholder with a coloured span.
        /// </summary>
        private static string GetCompetitorName(Competitor competitor)
        {
            return "{" + System.Net.WebUtility.HtmlEncode(competitor.driver.ToString()) + "}";
        }
        
        /// <summary>
        /// Narrates the race as HTML: a starting grid table, then for each lap the retirements, pit
        /// stops, overtakes and fastest-lap records, then the result. qualPos holds the running
        /// order reported so far. It starts as the qualifying order and is updated by swaps as
        /// overtakes are found. Names are written as placeholders and coloured only at the end.
        /// </summary>
        public string GenerateLapByLap()
        {
            var qualPos = new List<Competitor>(grandPrix.competitorsCount);
            for (var i = 0; i < grandPrix.competitorsCount; i++)
            {
                qualPos.Add(qualification.positions[i]);
            }
            // Table with starting grid
            var result = "<table align='center'>\r\n";
            // Grid slots alternate sides. Odd places go in the left cell and even places in the
            // right, each labelled like "[01] ".
            for (var i = 0; i < grandPrix.competitorsCount; i++)
            {   
                result = result + "<tr>";
                if (i % 2 == 0)
                {
                    result = result + "<td>" + (i + 1).ToString("[00] ") +
                        GetCompetitorName(grandPrix.qualification.positions[i]) +"</td>";
                    result = result + "<td/>";
                }
                else
                {
                    result = result + "<td/>";
                    result = result + "<td>" + (i + 1).ToString("[00] ") +
                        GetCompetitorName(grandPrix.qualification.positions[i]) +"</td>";
                }
                result = result + "</tr>\r\n";
            }
            result = result + "</table>\r\n";
            // Every lap
            for (var i = 1; i <= grandPrix.race.lapsCount; i++)
            {
                // Make header
                result = result + "\r\n" + "<hr width='100%' size='1'/><p class='lapByLapHeader'>Lap " +
                         i + ":</p>\r\n";

                // Fill instant positions
                var instPos = new List<Competitor>(grandPrix.competitorsCount);
                // instPos is the running order at the end of this lap, up to the first empty slot.
                for (var j = 0; j < grandPrix.competitorsCount; j++)
                {
                    if (grandPrix.positions[i - 1, j] != null)
                    {
                        instPos.Add(grandPrix.positions[i - 1, j].competitor);
                    }
                    else
                    {
                        break;
                    }
                }
                // Who made Out
                foreach (Competitor c in grandPrix.competitorItems)
                {
                    // A competitor whose last completed lap was i - 1 and who did not finish is
                    // reported as out at this lap and removed from qualPos.
                    if (c.raceRealLapsCount == i - 1)
                    {
                        if (!c.didFinish)
                        {
                            qualPos.Remove(c);
                            string time;
                            if (c.raceRealLapsCount == 0)
                            {
                                // Timestamps add firstLapOffset to the end of the last completed
                                // lap and print one decimal. Replacing the comma keeps a dot where
                                // the culture writes a comma, so "12,3" becomes "12.3".
                                time = "[" + (grandPrix.firstLapOffset).ToString("0.0").Replace(",", ".") + " sec] ";
                            }
                            else
                            {
                                time = "[" + (grandPrix.firstLapOffset + c.raceLapItems[i - 2].startTime + c.raceLapItems[i - 2].time).ToString("0.0").Replace(",", ".") + " sec] ";
                            }
                            result = result + "<p>" + time + "<span class='dnf'>" + GetCompetitorName(c) + " is out of race. Reason - " + System.Net.WebUtility.HtmlEncode(c.FinishStatusString) + 
                                ".</span></p>\r\n";
                        }
                    }
                }
                // Pitstop
                foreach (Competitor c in grandPrix.competitorItems)
                {
                    // Picks competitors who completed lap i and whose lap i (index i - 1) is a pit
                    // lap. The timestamp is that lap's start time.
                    if (c.raceRealLapsCount > i - 1)
                    {
                        if (c.raceLapItems[i - 1].pit)
                        {
                            string time;
                            if (c.raceRealLapsCount == 0)
                            {
                                time = "[" + (grandPrix.firstLapOffset).ToString("0.0").Replace(",", ".") + " sec] ";
                            }
                            else
                            {
                                time = "[" + (grandPrix.firstLapOffset + c.raceLapItems[i - 1].startTime).ToString("0.0").Replace(",", ".") + " sec] ";
                            }
                            result = result + "<p>" + time + "<span class='pitstop'>" + GetCompetitorName(c) + " makes a pit-stop.</span></p>\r\n";
                        }
                    }
                }
                // Walks this lap's running order from the front.
                for (var j = 0; j < grandPrix.competitorsCount; j++)
                {
                    var position = grandPrix.positions[i - 1, j];
                    if (position == null)
                    {
                        continue;
                    }
                    var c = position.competitor;
                    // Skips competitors who did not complete this lap.
                    if (c.raceRealLapsCount < i)
                    {
                        continue;
                    }
                    var overtakes = new List<Competitor>();
                    // When the competitor stands ahead of its place in qualPos, it moves up one
                    // slot at a time and records each competitor it passes. Example: with qualPos
                    // A, B, C, D and C first in instPos, k = 1 swaps C with B and k = 0 swaps C
                    // with A, giving C, A, B, D and overtakes B, A.
                    if ((c.positionChanges[i] != 0) | (instPos.IndexOf(c) < qualPos.IndexOf(c)))
                    {
                        for (var k = qualPos.IndexOf(c) - 1; k >= instPos.IndexOf(c); k--)
                        {
                            var cC = qualPos[k];
                            SwapPositions(qualPos, c, cC);
                            overtakes.Add(cC);
                        }
                    }
                    // True when this lap is one of the fastest-lap records from FindFastestLaps,
                    // not only the final fastest lap.
                    var fastestLap = this.fastestLaps.Contains(c.raceLapItems[i - 1]);
                    var overtakesSelected = false;
                    foreach (Competitor competitor in overtakes)
                    {
                        foreach (Competitor d in selectedCompetitors)
                        {
                            if (d == competitor)
                            {
                                overtakesSelected = true;
                                break;
                            }
                        }
                        if (overtakesSelected)
                            break;
                    }
                    // With a selection, only lines about a selected competitor, or about
                    // overtaking a selected one, are written.
                    if (!(this.selectedCompetitors.Contains(c) | this.selectedCompetitors.Count == 0 | overtakesSelected))
                    {
                        continue;
                    }
                    // A line is written only for overtakes, a negative position change, or a
                    // fastest-lap record.
                    if (!((overtakes.Count > 0 | c.positionChanges[i] < 0) | fastestLap))
                    {
                        continue;
                    }
                    var str2 = "[" + (grandPrix.firstLapOffset + c.raceLapItems[i - 1].startTime).ToString("0.0").Replace(",", ".") +
                               " sec] ";
                    result = result + "<p>" + str2 + GetCompetitorName(c);
                    // The sentence shapes are "X overtakes A, B and ends the lap in position 3."
                    // and, when the lap is a record, "X overtakes A, ends the lap in position 3
                    // and sets the fastest lap - time".
                    if (overtakes.Count > 0)
                    {
                        result = result + " overtakes ";
                        for (var m = 0; m < overtakes.Count; m++)
                        {
                            result = result + GetCompetitorName(overtakes[m]);
                            if (m < overtakes.Count - 1)
                            {
                                result = result + ", ";
                            }
                        }
                        if (fastestLap)
                        {
                            result = result + ", ";
                        }
                        else
                        {
                            result = result + " and";
                        }
                    }
                    // positions[i] is zero-based, hence the + 1.
                    result = result + " ends the lap in position " + (c.positions[i] + 1);
                    if (fastestLap)
                    {   // made fastest lap
                        result = result + " and sets the fastest lap - <span class='fastestlap'>" + c.raceLapItems[i - 1] + "</span></p>\r\n";
                    }
                    else
                    {   // just driving
                        result = result + ".</p>\r\n";
                    }
                }
            }
            result = result + "<hr width='100%' size='1'/><p class='lapByLapHeader'>End of the race:</p>";
            // Find who finished first
            if (grandPrix.competitorsCount > 1)
            {
                // The first three competitors in list order are treated as winner, second and
                // third. Equal lap counts show a time gap, and otherwise the lap difference is
                // shown.
                var lapsDiffs = grandPrix[0].raceRealLapsCount - grandPrix[1].raceRealLapsCount;
                string differenceString;
                if (lapsDiffs == 0)
                {
                    // The time string has ":0" shortened to ":". A leading "0:" is then dropped;
                    // otherwise ":" becomes " min ".
                    differenceString = Lap.TimeDoubleToString(grandPrix[1].raceDuration - grandPrix[0].raceDuration).Replace(":0", ":") + " sec";
                    if (differenceString.StartsWith("0:"))
                    {
                        differenceString = differenceString.Replace("0:", "");
                    }
                    else
                    {
                        differenceString = differenceString.Replace(":", " min ");
                    }
                }
                else if (lapsDiffs == 1)
                {
                    differenceString = lapsDiffs + " lap";
                }
                else
                {
                    differenceString = lapsDiffs + " laps";
                }
                result = result + "<p>" + GetCompetitorName(grandPrix[0]) + " wins the race " + differenceString + " ahead of " + GetCompetitorName(grandPrix[1]) + "</p>\r\n";
            }
            else
            {
                result = result + "<p>" + GetCompetitorName(grandPrix[0]) + " wins the race</p>\r\n";
            }
            if (grandPrix.competitorsCount > 2)
            {
                // Same wording rules, comparing third place against the winner.
                var lapsDiffs = grandPrix[0].raceRealLapsCount - grandPrix[2].raceRealLapsCount;
                string differenceString;
                if (lapsDiffs == 0)
                {
                    differenceString = Lap.TimeDoubleToString(grandPrix[2].raceDuration - grandPrix[0].raceDuration).Replace(":0", ":") + " sec";
                    if (differenceString.StartsWith("0:"))
                    {
                        differenceString = differenceString.Replace("0:", "");
                    }
                    else
                    {
                        differenceString = differenceString.Replace(":", " min ");
                    }
                }
                else if (lapsDiffs == 1)
                {
                    differenceString = lapsDiffs + " lap";
                }
                else
                {
                    differenceString = lapsDiffs + " laps";
                }
                result = result + "<p>Last of the podium finishers is " + GetCompetitorName(grandPrix[2]) + ", finishing " + differenceString + " behind the winner.</p>\r\n"; 
            }

            // colorize competitors names
            for (var i = grandPrix.competitorsCount - 1; i >= 0; i--)
            {
                // Each placeholder becomes a span of class "comp" plus the index, matching
                // GenerateLapByLapStylesForCompetitors.
                var c = grandPrix[i];
                result = result.Replace(GetCompetitorName(c),
                                        "<span class='comp" + i + "'>" + System.Net.WebUtility.HtmlEncode(c.driver.ToString()) + "</span>");
            }

            return result;
        }

        /// <summary>
        /// Puts an XHTML head before the lap text and a closing tag after it. The style sheet is
        /// built afterwards and swapped in for the "&lt;!-- StylesHere --&gt;" marker, so the
        /// marker text must stay identical in both places.
        /// </summary>
        internal string MakeLapByLapHTMLPage(string lapByLap)
        {
            var result = lapByLap;
            result = result.Insert(0, "<!DOCTYPE html PUBLIC '-//W3C//DTD XHTML 1.0 Strict//EN' 'http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd'>\r\n"
                + "<html xmlns='http://www.w3.org/1999/xhtml'>\r\n<head>\r\n"
                + "<meta http-equiv='Content-Type' content='text/html; charset=utf-8' />\r\n"
                + "<title>Lap by Lap</title>\r\n"
                + "<style type='text/css'>\r\n<!-- StylesHere -->"
                + "</style>\r\n</head>\r\n<body>\r\n");
            var styles = "";
            // The competitor colour classes come first, followed by the rules for body,
            // paragraphs, lap headers, retirements, pit stops and fastest laps.
            styles = styles + GenerateLapByLapStylesForCompetitors();
            styles = styles + "body {font-size: medium;" +
                              " font-family: Arial, Helvetica, sans-serif;}" + "\r\n";
            // The negative indent with a matching left margin makes the first line of each
            // paragraph start 1 cm left of its wrapped lines.
            styles = styles + "p {text-align: justify; text-indent: -1cm; margin-left: 1cm; margin-top: 0px; margin-bottom: 0px;}" + "\r\n";
            styles = styles + ".lapByLapHeader {font-size: larger; margin-top: 5px; margin-bottom: 5px;}" + "\r\n";
            styles = styles + ".dnf {font-weight: bold; font-style: oblique; color: " +
                              System.Drawing.ColorTranslator.ToHtml(Color.DarkRed) + ";}" + "\r\n";
            styles = styles + ".pitstop {font-weight: bold; font-style: oblique; color: " +
                              System.Drawing.ColorTranslator.ToHtml(Color.DarkBlue) + ";}" + "\r\n";
            styles = styles + ".fastestlap {font-weight: bold;}" + "\r\n";

            result = result.Replace("<!-- StylesHere -->", styles);
            result = result + "</body></html>";
            return result;
        }
        #endregion
    }
}
