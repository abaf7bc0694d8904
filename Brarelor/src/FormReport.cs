/*
 * Shows the full report for one race weekend in a window: a drivers summary grid with an optional
 * info panel above, and tabs below for lap tables, graphs and lap-by-lap text. The constructor
 * adds a toolbar item for each exporter plugin and sets the Columns menu checks from the stored
 * options, but handlers that use gReport expect GReport to be set first. The graph bitmaps are
 * built on demand: zoom buttons change a scale field and invalidate a picture box, and its Paint
 * handler redraws only when the scale differs from the scale last drawn. Editing commands change
 * grandPrix directly and then ask the report to refill or rebuild itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Globalization;
using SourceGrid.Cells;
using Brarelor.SourceGridCells;

namespace Brarelor
{
    internal partial class FormReport : Form
    {
        /// <summary>
        /// Source of all data and drawing routines behind every tab; assigned through the GReport
        /// property.
        /// </summary>
        GrandPrixReport gReport;
        /// <summary>
        /// Competitors whose grid rows were selected when the driver context menu opened; filled in
        /// contextMenuStripDriver_Opening and read later by the delete command.
        /// </summary>
        List<Competitor> selectedCompetitors;

        /// <summary>
        /// Vertical zoom factors for the two scrollable graphs; 1 makes the bitmap as tall as its
        /// panel, 2 makes it twice as tall.
        /// </summary>
        double gapsGraphScale = 1;
        double laptimesGraphScale = 1;
        
        /// <summary>
        /// Scale the laptimes bitmap was last drawn at; it starts at 0, so the first Paint at scale
        /// 1 sees a difference and draws the graph.
        /// </summary>
        double lastLaptimesGraphScale;
        Bitmap laptimesGraphBitmap;

        /// <summary>
        /// Same role as lastLaptimesGraphScale, for the gaps chart.
        /// </summary>
        double lastGapsGraphScale;
        Bitmap gapsGraphBitmap;

        /// <summary>
        /// Picture box size the positions bitmap was drawn for; a mismatch on Paint means the
        /// control was resized and the bitmap is redrawn.
        /// </summary>
        Size positionsGraphSize;
        Bitmap positionsGraphBitmap;

        // переменные для перемещения мышью
        bool dragging;
        /// <summary>
        /// Screen point where a drag began and the panel scroll offsets at that moment; both charts
        /// share these and the dragging flag, since only one drag runs at a time.
        /// </summary>
        Point mousePosition = new Point();
        Point scrollPos = new Point();

        internal FormReport()
        {
            // Designer controls must exist before anything below touches the grids, menus or
            // toolbar.
            InitializeComponent();

            // Single selection only, because the lap cell menu acts on the first selected cell.
            gridQualLaps.Selection.EnableMultiSelection = false;
            gridRaceLaps.Selection.EnableMultiSelection = false;

            selectedCompetitors = new List<Competitor> ();
            // The pit item is created here rather than in the designer so its caption comes from
            // the label string used for pit laps.
            menuItemPit = new ToolStripMenuItem (DB.STRING_LapLabelPit, null, toolStripMenuItemPit_Click);
            contextMenuLapCell.Items.Add(menuItemPit);
            
            // Each plugin item is inserted at Count - 2, just before the trailing separator and
            // Close button, so plugins keep their list order and Close stays last.
            foreach (ReportPlugin rp in Plugins.exporters)
            {
                ReportPluginCapabilities rpc = rp.GetCapatibilities();

                // Multi-action plugins get a drop-down with one menu item per action, each Tag
                // holding its action; single-action plugins get a plain button whose Tag wraps the
                // plugin's Export method, so one click handler serves both.
                if (rpc.supportMultipleActions)
                {
                    ToolStripDropDownButton button = new ToolStripDropDownButton(rp.GetButtonCaption(), rp.GetButtonImage());
                    button.Tag = rp;
                    toolStripReport.Items.Insert(toolStripReport.Items.Count - 2, button);
                    foreach (ReportPluginActionInfo pai in rpc.actions)
                    {
                        ToolStripMenuItem menuItem = new ToolStripMenuItem(pai.name, null, toolStripPluginAction_Click);
                        menuItem.Tag = pai.action;
                        button.DropDownItems.Add(menuItem);
                    }
                }
                else
                {
                    ToolStripButton button = new ToolStripButton(rp.GetButtonCaption(), rp.GetButtonImage(), toolStripPluginAction_Click);
                    ReportPluginAction action = new ReportPluginAction(rp.Export);
                    button.Tag = action;
                    toolStripReport.Items.Insert(toolStripReport.Items.Count - 2, button);
                }
            }

            // Once at least one plugin is added, a separator goes in just before the Close button.
            if (Plugins.exporters.Count > 0)
                toolStripReport.Items.Insert(toolStripReport.Items.Count - 1, new ToolStripSeparator());
                
            SetColumnsCheckboxes();
        }

        /// <summary>
        /// Copies the stored column flags into the Columns menu checks and applies the info panel
        /// flag to both the split container and its toolbar button.
        /// </summary>
        void SetColumnsCheckboxes()
        {
            startPositionToolStripMenuItem.Checked = DB.options.showStartColumn;
            finishPositionToolStripMenuItem.Checked = DB.options.showFinishColumn;
            teamToolStripMenuItem.Checked = DB.options.showTeamColumn;
            carToolStripMenuItem.Checked = DB.options.showCarColumn;
            carClassToolStripMenuItem.Checked = DB.options.showCarClassColumn;
            lapsToolStripMenuItem.Checked = DB.options.showLapsColumn;
            raceTimeToolStripMenuItem.Checked = DB.options.showRaceTimeColumn;
            gapToolStripMenuItem.Checked = DB.options.showGapColumn;
            fastestLapToolStripMenuItem.Checked = DB.options.showFastestLapColumn;
            qualificationLaptimeToolStripMenuItem.Checked = DB.options.showQualLaptimeColumn;
            qualDiffToolStripMenuItem.Checked = DB.options.showQualDifference;
            positionsWonToolStripMenuItem.Checked = DB.options.showPositionsWonColumn;
            averageSpeedToolStripMenuItem.Checked = DB.options.showAverageSpeedColumn;
            lapsLedToolStripMenuItem.Checked = DB.options.showLapsLedColumn;
            pitStopsToolStripMenuItem.Checked = DB.options.showPitStopsColumn;
            penaltyToolStripMenuItem.Checked = DB.options.showPenaltyColumn;
            ballastToolStripMenuItem.Checked = DB.options.showBallastColumn;
            overtakesToolStripMenuItem.Checked = DB.options.showOvertakesColumn;

            splitContainer2.Panel2Collapsed = !DB.options.showInfoPanel;
            grandPrixInfoToolStripMenuItem.Checked = DB.options.showInfoPanel;
        }

        /// <summary>
        /// Reverse of SetColumnsCheckboxes for the column flags only; the info panel flag is saved
        /// by its own handler.
        /// </summary>
        void GetColumnsCheckboxes()
        {
            DB.options.showStartColumn = startPositionToolStripMenuItem.Checked;
            DB.options.showFinishColumn = finishPositionToolStripMenuItem.Checked;
            DB.options.showTeamColumn = teamToolStripMenuItem.Checked;
            DB.options.showCarColumn = carToolStripMenuItem.Checked;
            DB.options.showCarClassColumn = carClassToolStripMenuItem.Checked;
            DB.options.showLapsColumn = lapsToolStripMenuItem.Checked;
            DB.options.showRaceTimeColumn = raceTimeToolStripMenuItem.Checked;
            DB.options.showGapColumn = gapToolStripMenuItem.Checked;
            DB.options.showFastestLapColumn = fastestLapToolStripMenuItem.Checked;
            DB.options.showQualLaptimeColumn = qualificationLaptimeToolStripMenuItem.Checked;
            DB.options.showQualDifference = qualDiffToolStripMenuItem.Checked;
            DB.options.showPositionsWonColumn = positionsWonToolStripMenuItem.Checked;
            DB.options.showAverageSpeedColumn = averageSpeedToolStripMenuItem.Checked;
            DB.options.showLapsLedColumn = lapsLedToolStripMenuItem.Checked;
            DB.options.showPitStopsColumn = pitStopsToolStripMenuItem.Checked;
            DB.options.showPenaltyColumn = penaltyToolStripMenuItem.Checked;
            DB.options.showBallastColumn = ballastToolStripMenuItem.Checked;
            DB.options.showOvertakesColumn = overtakesToolStripMenuItem.Checked;
        }

        /// <summary>
        /// The setter dereferences value, so null must not be assigned. Both web report buttons are
        /// enabled only when the race has a winner.
        /// </summary>
        internal GrandPrixReport GReport
        {
            get { return gReport; }
            set
            {
                gReport = value;
                toolStripButtonExport.Enabled = (value.grandPrix.race.winner != null);
                toolStripButtonExport2.Enabled = (value.grandPrix.race.winner != null);
            }
        }

        /// <summary>
        /// Width gives each lap at least 20 pixels: with a 948 px panel and 40 laps, 948 / 40 = 23
        /// in integer division, so the panel width is kept; with 60 laps, 948 / 60 = 15, so the
        /// width becomes 60 * 20 = 1200 and the panel scrolls sideways. Zero laps skips the
        /// division.
        /// </summary>
        internal void UpdateLaptimesGraph()
        {
            int width;
            if (GReport.grandPrix.race.lapsCount == 0)
                width = panel2.Size.Width; // prevent exception
            else if ((panel2.Size.Width / GReport.grandPrix.race.lapsCount) > 20)
                width = panel2.Size.Width;
            else
                width = GReport.grandPrix.race.lapsCount * 20;

            // Height is the panel height times the zoom, truncated; 306 px at 1.5 gives 459.
            laptimesGraphBitmap = new Bitmap(width, (int)(panel2.Size.Height * laptimesGraphScale));

            if (gReport != null)
                gReport.DrawLaptimes(laptimesGraphBitmap.Size, Graphics.FromImage(laptimesGraphBitmap), Color.White);

            // Sizing the picture box to the bitmap lets panel2's AutoScroll show scrollbars when
            // the graph outgrows it.
            pictureBoxLaptimesGraph.Size = laptimesGraphBitmap.Size;
            pictureBoxLaptimesGraph.BackgroundImage = laptimesGraphBitmap;
        }

        /// <summary>
        /// Draws nothing itself; the bitmap is shown as the background image. This only rebuilds it
        /// when the scale changed since the last drawing, so ordinary repaints stay cheap.
        /// </summary>
        void pictureBoxLaptimesGraph_Paint(object sender, PaintEventArgs e)
        {
            if (lastLaptimesGraphScale != laptimesGraphScale)
            {
                lastLaptimesGraphScale = laptimesGraphScale;
                UpdateLaptimesGraph();
            }
        }

        /// <summary>
        /// Same width and height rules as UpdateLaptimesGraph, using panel3 and gapsGraphScale.
        /// </summary>
        internal void UpdateGapsChart()
        {
            int width;
            if (GReport.grandPrix.race.lapsCount == 0)
                width = panel3.Size.Width; // prevent exception
            else if ((panel3.Size.Width / GReport.grandPrix.race.lapsCount) > 20)
                width = panel3.Size.Width;
            else
                width = GReport.grandPrix.race.lapsCount * 20;

            gapsGraphBitmap = new Bitmap(width, (int)(panel3.Size.Height * gapsGraphScale));

            if (gReport != null)
                gReport.DrawGaps(gapsGraphBitmap.Size, Graphics.FromImage(gapsGraphBitmap), Color.White);

            pictureBoxGapsChart.Size = gapsGraphBitmap.Size;
            pictureBoxGapsChart.BackgroundImage = gapsGraphBitmap;
        }

        /// <summary>
        /// Same lazy rebuild as the laptimes Paint handler, keyed on gapsGraphScale.
        /// </summary>
        void pictureBoxGapsChart_Paint(object sender, PaintEventArgs e)
        {
            if (lastGapsGraphScale != gapsGraphScale)
            {
                lastGapsGraphScale = gapsGraphScale;
                UpdateGapsChart();
            }
        }

       /// <summary>
       /// No zoom here: the bitmap is always exactly the docked picture box's size.
       /// </summary>
       internal void UpdatePositionsGraph()
        {
            positionsGraphSize = pictureBoxPositions.Size;

            positionsGraphBitmap = new Bitmap(positionsGraphSize.Width, positionsGraphSize.Height);
            gReport.DrawPositions(positionsGraphSize, Graphics.FromImage(positionsGraphBitmap), Color.White);
            pictureBoxPositions.BackgroundImage = positionsGraphBitmap;
        }

        private void pictureBoxPositions_Paint(object sender, PaintEventArgs e)
        {
            // Skips work while a bitmap exists and still matches the control size; a resize falls
            // through and redraws.
            if ((positionsGraphBitmap != null) &
                (positionsGraphSize.Width == pictureBoxPositions.Size.Width) &
                (positionsGraphSize.Height == pictureBoxPositions.Size.Height))
                return;

            // Paint can arrive before GReport is assigned; nothing is drawn until then.
            if (gReport == null) return;
            UpdatePositionsGraph();
        }

        private void toolStripButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Tab indices follow the designer's tab order: qualifying laps, race laps, race graph,
        /// gaps table, gaps chart, positions, lap by lap, miscellaneous. Index 7 also selects
        /// LapByLap.
        /// </summary>
        private void tabControl2_Selected(object sender, TabControlEventArgs e)
        {
            switch (e.TabPageIndex)
            {
                case 0:
                    gReport.currentReportPage = ReportPage.Qualification;
                    break;
                case 1:
                    gReport.currentReportPage = ReportPage.Race;
                    break;
                case 2:
                    gReport.currentReportPage = ReportPage.RaceGraph;
                    break;
                case 3:
                    gReport.currentReportPage = ReportPage.Gaps;
                    break;
                case 4:
                    gReport.currentReportPage = ReportPage.GapsGraph;
                    break;
                case 5:
                    gReport.currentReportPage = ReportPage.PositionsGraph;
                    break;
                case 6:
                    gReport.currentReportPage = ReportPage.LapByLap;
                    break;
                case 7:
                    gReport.currentReportPage = ReportPage.LapByLap;
                    break;
            }
            // Pages whose refresh was deferred are moved from pendingUpdate to toUpdate and
            // rebuilt now that they are visible; a page not pending is left as it is.
            if (gReport.pendingUpdate.Contains(gReport.currentReportPage))
            {
                gReport.pendingUpdate.Remove(gReport.currentReportPage);
                gReport.toUpdate.Add(gReport.currentReportPage);
                gReport.Update();
            }
        }

        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            // Opens the first HTML export window, not modal, titled with game, track and race
            // start.
            FormExportHTML ef = new FormExportHTML(gReport);
            ef.ShowInTaskbar = true;
            ef.Text = gReport.grandPrix.game + ": " + gReport.grandPrix.track + ", " + gReport.grandPrix.race.start;
            ef.Show();
        }

        private void contextMenuLapCell_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An empty selection cancels the menu, so the handlers below never see a missing
            // position.
            if (gridRaceLaps.Selection.IsEmpty())
            {
                e.Cancel = true;
                return;
            }
            // Only the first selected cell counts; the lap sits in the cell's Tag.
            List<SourceGrid.Position> cp = gridRaceLaps.Selection.GetSelectionRegion().GetCellsPositions();
            SourceGrid.Position p = cp [0];
            Lap lap = gridRaceLaps [p.Row, p.Column].Tag as Lap;
            
            // The position is kept in the menu's Tag for the pit and Closing handlers.
            contextMenuLapCell.Tag = p;

            if (lap.pit)
                menuItemPit.Checked = true;
            else
                menuItemPit.Checked = false;
        }
        /// <summary>
        /// While the Tag still holds a position, rewrites that cell's text from its lap. The pit
        /// handler clears the Tag after its own rewrite, so this step is skipped then.
        /// </summary>
        private void contextMenuLapCell_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (contextMenuLapCell.Tag != null)
            {
                SourceGrid.Position p = (SourceGrid.Position)contextMenuLapCell.Tag;
                Lap lap = gridRaceLaps[p.Row, p.Column].Tag as Lap;
                gridRaceLaps[p.Row, p.Column].Value = lap.ToString();
            }
        }

        /// <summary>
        /// Toggles the pit mark on the lap from the stored position. Each change moves the
        /// competitor's pit stop count by exactly one in step with the flag, and sets or clears the
        /// lap comment.
        /// </summary>
        private void toolStripMenuItemPit_Click(object sender, EventArgs e)
        {
            if (contextMenuLapCell.Tag != null)
            {
                SourceGrid.Position p = (SourceGrid.Position)contextMenuLapCell.Tag;
                Lap lap = gridRaceLaps[p.Row, p.Column].Tag as Lap;
                if (lap.pit)
                {
                    lap.pit = false;
                    lap.competitor.pitstops--;
                    lap.comment = "";
                }
                else
                {
                    lap.pit = true;
                    lap.competitor.pitstops++;
                    lap.comment = DB.STRING_LapLabelPit;
                }
                gridRaceLaps[p.Row, p.Column].Value = lap.ToString();
                contextMenuLapCell.Tag = null;

                // The pit change affects the race table, driver summary and lap-by-lap text, so
                // all three are refilled before the Race page update runs.
                gReport.FillRaceTable();
                gReport.FillDriversList();
                gReport.FillLapByLap();
                gReport.toUpdate.Add(ReportPage.Race);
                gReport.Update();
            }
        }

        /// <summary>
        /// Both kinds of plugin item keep a ReportPluginAction in Tag, so the sender's Tag is
        /// invoked with a context holding the grand prix and this report.
        /// </summary>
        private void toolStripPluginAction_Click(object sender, EventArgs e)
        {
            ReportPluginAction action = (sender as ToolStripItem).Tag as ReportPluginAction;


            ReportPluginContext context = new ReportPluginContext();
            context.grandPrix = gReport.grandPrix;
            context.report = gReport;

            action(context);            
        }

        /// <summary>
        /// Row 0 of the drivers grid is the header, so row i + 1 is competitor i. The selection is
        /// captured now because it can change before a menu item is clicked.
        /// </summary>
        private void contextMenuStripDriver_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            selectedCompetitors.Clear();
            for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
                if (gridDrivers.Selection.IsSelectedRow(i + 1))
                    selectedCompetitors.Add(gReport.grandPrix[i]);

            // No selected row cancels the menu; Penalize is enabled only for exactly one driver.
            e.Cancel = (selectedCompetitors.Count == 0);

            penalizeToolStripMenuItem.Enabled = (selectedCompetitors.Count == 1);
        }

        /// <summary>
        /// Removes the competitors captured when the menu opened. Derived data is recomputed before
        /// the report is reinitialised and rebuilt, so the rebuild reads the updated field.
        /// </summary>
        private void deleteDriverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Competitor competitor in selectedCompetitors)
                gReport.grandPrix.competitorItems.Remove(competitor);
            gReport.grandPrix.CalculateAdditionalInformation();
            gReport.Initialize();
            gReport.MakeReport();
        }

        /// <summary>
        /// Column 0 of each competitor row must be a SourceGrid CheckBox cell, or the cast yields
        /// null. The loop runs between the report's BeginUpdate and EndUpdate.
        /// </summary>
        private void checkAllDriversToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gReport.BeginUpdate();
            for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
                (gridDrivers[i + 1, 0] as SourceGrid.Cells.CheckBox).Checked = true;
            gReport.EndUpdate();
        }

        /// <summary>
        /// Mirror of checkAllDriversToolStripMenuItem_Click, setting every box to false.
        /// </summary>
        private void uncheckAllDriverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gReport.BeginUpdate();
            for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
                (gridDrivers[i + 1, 0] as SourceGrid.Cells.CheckBox).Checked = false;
            gReport.EndUpdate();
        }

        /// <summary>
        /// Opens a modal penalty editor for each selected row; the menu allows only one. The report
        /// is rebuilt only when the dialog returns OK.
        /// </summary>
        private void penalizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
            {
                if (gridDrivers.Selection.IsSelectedRow(i + 1))
                {
                    Brarelor.Forms.FormEditPenalty ef = new Brarelor.Forms.FormEditPenalty(gReport.grandPrix[i]);
                    ef.Text = "Penalty for " + gReport.grandPrix[i].driver.ToString();
                    ef.ShowDialog();
                    DialogResult dr = ef.DialogResult;
                    if (dr == DialogResult.OK)
                    {
                        gReport.grandPrix.CalculateAdditionalInformation();
                        gReport.Initialize();
                        gReport.MakeReport();
                    }
                }
            }
        }

        /// <summary>
        /// Wired to Click; with CheckOnClick the button has already flipped Checked, so the new
        /// state is applied to the panel and saved to options.
        /// </summary>
        private void grandPrixInfoToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            splitContainer2.Panel2Collapsed = !grandPrixInfoToolStripMenuItem.Checked;
            DB.options.showInfoPanel = grandPrixInfoToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Radio-style behaviour: clears every button on the strip, then checks the sender; null
        /// leaves all unchecked, as Fit does.
        /// </summary>
        void UncheckLaptimesZoomButtons (object sender)
        {
            foreach (ToolStripItem b in toolStripZoomLaptimes.Items)
                if (b is ToolStripButton)
                    ((ToolStripButton)b).Checked = false;

            if (sender is ToolStripButton)
                (sender as ToolStripButton).Checked = true;
        }

        /// <summary>
        /// Same as UncheckLaptimesZoomButtons for the gaps strip. Those zoom buttons lack
        /// CheckOnClick, so their check mark comes only from here.
        /// </summary>
        void UncheckGapsZoomButtons(object sender)
        {
            foreach (ToolStripItem b in toolStripZoomGaps.Items)
                if (b is ToolStripButton)
                    ((ToolStripButton)b).Checked = false;

            if (sender is ToolStripButton)
                (sender as ToolStripButton).Checked = true;
        }

        /// <summary>
        /// The clicked item has already toggled; all flags are saved together and the drivers grid
        /// is refilled to show or hide columns.
        /// </summary>
        private void columnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetColumnsCheckboxes();
            gReport.FillDriversList();
        }

        /// <summary>
        /// Each gaps zoom handler sets the scale and invalidates; the Paint handler sees the new
        /// scale and rebuilds the chart, here 306 px * 1.5 = 459 px tall.
        /// </summary>
        private void toolStripButtonGapsZoom150_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 1.5;
            UncheckGapsZoomButtons(sender);
            
            pictureBoxGapsChart.Invalidate();
        }

        /// <summary>
        /// Doubles the gaps chart height; the rebuild happens in the Paint handler.
        /// </summary>
        private void toolStripButtonGapsZoom200_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 2.0;
            UncheckGapsZoomButtons(sender);
            
            pictureBoxGapsChart.Invalidate();
        }
        
        private void toolStripButtonGapsZoom250_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 2.5;
            UncheckGapsZoomButtons(sender);
            
            pictureBoxGapsChart.Invalidate();
        }
        /// <summary>
        /// Triples the gaps chart height through the same Paint-driven rebuild.
        /// </summary>
        private void toolStripButtonGapsZoom300_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 3;
            UncheckGapsZoomButtons(sender);
            
            pictureBoxGapsChart.Invalidate();
        }

        private void toolStripButtonGapsZoom400_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 4;
            UncheckGapsZoomButtons(sender);
            
            pictureBoxGapsChart.Invalidate();
        }

        private void toolStripButtonGapsZoom500_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 5;
            UncheckGapsZoomButtons(sender);
            
            pictureBoxGapsChart.Invalidate();
        }

        /// <summary>
        /// Laptimes zoom handlers follow the same pattern, with the rebuild in
        /// pictureBoxLaptimesGraph_Paint.
        /// </summary>
        private void toolStripButtonLaptimesZoom150_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 1.5;
            UncheckLaptimesZoomButtons(sender);
            pictureBoxLaptimesGraph.Invalidate();
        }

        private void toolStripButtonLaptimesZoom200_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 2;
            UncheckLaptimesZoomButtons(sender);
            
            pictureBoxLaptimesGraph.Invalidate();

        }

        private void toolStripButtonLaptimesZoom250_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 2.5;
            UncheckLaptimesZoomButtons(sender);
            
            pictureBoxLaptimesGraph.Invalidate();

        }

        private void toolStripButtonLaptimesZoom300_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 3;
            UncheckLaptimesZoomButtons(sender);
            
            pictureBoxLaptimesGraph.Invalidate();

        }

        /// <summary>
        /// Four times the panel height; 306 px becomes 1224 px.
        /// </summary>
        private void toolStripButtonLaptimesZoom400_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 4;
            UncheckLaptimesZoomButtons(sender);
            
            pictureBoxLaptimesGraph.Invalidate();

        }

        private void toolStripButtonLaptimesZoom500_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 5;
            UncheckLaptimesZoomButtons(sender);
            
            pictureBoxLaptimesGraph.Invalidate();

        }

        /// <summary>
        /// Fit resets the gaps scale to 1, clears every zoom check and redraws at once instead of
        /// waiting for Paint.
        /// </summary>
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 1;
            UncheckGapsZoomButtons(null);
            UpdateGapsChart();
        }

        /// <summary>
        /// Fit for the laptimes graph: scale 1, immediate redraw, then all zoom checks cleared.
        /// </summary>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 1;
            UpdateLaptimesGraph();
            UncheckLaptimesZoomButtons(null);
        }

        /// <summary>
        /// Starts a drag-to-scroll. The point is taken in screen coordinates because the picture
        /// box itself moves as the panel scrolls, so client coordinates would shift under the
        /// mouse.
        /// </summary>
        private void pictureBoxGapsChart_MouseDown(object sender, MouseEventArgs e)
        {
            dragging = true;
            pictureBoxGapsChart.Cursor = Cursors.NoMove2D;
            mousePosition = pictureBoxGapsChart.PointToScreen(e.Location);
            scrollPos.X = panel3.HorizontalScroll.Value;
            scrollPos.Y = panel3.VerticalScroll.Value;
        }
        private void pictureBoxGapsChart_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
            pictureBoxGapsChart.Cursor = Cursors.Default;
        }
        /// <summary>
        /// New scroll equals the starting scroll plus the mouse travel in reverse: start scroll 100
        /// and a 30 px move right give 100 + (-30) = 70, so the content follows the mouse.
        /// </summary>
        private void pictureBoxGapsChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                Point currentPosition =
                    pictureBoxGapsChart.PointToScreen(e.Location);
                int deltaX = scrollPos.X +
                    (mousePosition.X - currentPosition.X) /
                    (panel3.HorizontalScroll.Visible ?
                    1 : 1);
                int deltaY = scrollPos.Y +
                    (mousePosition.Y - currentPosition.Y) /
                    (panel3.VerticalScroll.Visible ?
                    1 : 1);

                // Clamps each axis into the scrollbar's Minimum..Maximum range before assigning,
                // since Value rejects numbers outside it.
                if (deltaX > panel3.HorizontalScroll.Minimum)
                {
                    if (deltaX < panel3.HorizontalScroll.Maximum)
                        panel3.HorizontalScroll.Value = deltaX;
                    else
                        panel3.HorizontalScroll.Value = panel3.HorizontalScroll.Maximum;
                }
                else
                {
                    panel3.HorizontalScroll.Value = panel3.HorizontalScroll.Minimum;
                }
                if (deltaY > panel3.VerticalScroll.Minimum)
                {
                    if (deltaY < panel3.VerticalScroll.Maximum)
                        panel3.VerticalScroll.Value = deltaY;
                    else
                        panel3.VerticalScroll.Value = panel3.VerticalScroll.Maximum;
                }
                else
                {
                    panel3.VerticalScroll.Value = panel3.VerticalScroll.Minimum;
                }
            }
        }

        /// <summary>
        /// Same drag start as the gaps chart, using panel2's scroll offsets.
        /// </summary>
        void pictureBoxLaptimesGraph_MouseDown(object sender, MouseEventArgs e)
        {
            dragging = true;
            pictureBoxLaptimesGraph.Cursor = Cursors.NoMove2D;
            mousePosition = pictureBoxLaptimesGraph.PointToScreen(e.Location);
            scrollPos.X = panel2.HorizontalScroll.Value;
            scrollPos.Y = panel2.VerticalScroll.Value;
        }

        void pictureBoxLaptimesGraph_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
            pictureBoxLaptimesGraph.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Same reverse-offset and clamping rules as pictureBoxGapsChart_MouseMove, applied to
        /// panel2.
        /// </summary>
        void pictureBoxLaptimesGraph_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                Point currentPosition =
                    pictureBoxLaptimesGraph.PointToScreen(e.Location);
                int deltaX = scrollPos.X +
                    (mousePosition.X - currentPosition.X) /
                    (panel2.HorizontalScroll.Visible ?
                    1 : 1);
                int deltaY = scrollPos.Y +
                    (mousePosition.Y - currentPosition.Y) /
                    (panel2.VerticalScroll.Visible ?
                    1 : 1);

                if (deltaX > panel2.HorizontalScroll.Minimum)
                {
                    if (deltaX < panel2.HorizontalScroll.Maximum)
                        panel2.HorizontalScroll.Value = deltaX;
                    else
                        panel2.HorizontalScroll.Value = panel2.HorizontalScroll.Maximum;
                }
                else
                {
                    panel2.HorizontalScroll.Value = panel2.HorizontalScroll.Minimum;
                }
                if (deltaY > panel2.VerticalScroll.Minimum)
                {
                    if (deltaY < panel2.VerticalScroll.Maximum)
                        panel2.VerticalScroll.Value = deltaY;
                    else
                        panel2.VerticalScroll.Value = panel2.VerticalScroll.Maximum;
                }
                else
                {
                    panel2.VerticalScroll.Value = panel2.VerticalScroll.Minimum;
                }
            }
        }

        /// <summary>
        /// 7.5 times the panel height; 306 px becomes 2295 px.
        /// </summary>
        private void toolStripButtonGapsZoom750_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 7.5;
            UncheckGapsZoomButtons(sender);

            pictureBoxGapsChart.Invalidate();
        }

        private void toolStripButtonGapsZoom1000_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 10;
            UncheckGapsZoomButtons(sender);

            pictureBoxGapsChart.Invalidate();
        }

        private void toolStripButtonGapsZoom1500_Click(object sender, EventArgs e)
        {
            gapsGraphScale = 15;
            UncheckGapsZoomButtons(sender);

            pictureBoxGapsChart.Invalidate();
        }

        /// <summary>
        /// Largest zoom steps for the laptimes graph; the bitmap height grows in proportion.
        /// </summary>
        private void toolStripButtonLaptimesZoom750_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 7.5;
            UncheckLaptimesZoomButtons(sender);
            pictureBoxLaptimesGraph.Invalidate();
        }

        private void toolStripButtonLaptimesZoom1000_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 10;
            UncheckLaptimesZoomButtons(sender);

            pictureBoxLaptimesGraph.Invalidate();
        }

        private void toolStripButtonLaptimesZoom1500_Click(object sender, EventArgs e)
        {
            laptimesGraphScale = 15;
            UncheckLaptimesZoomButtons(sender);

            pictureBoxLaptimesGraph.Invalidate();
        }

        /// <summary>
        /// Opens the second HTML export window with the same title format as the first.
        /// </summary>
        private void toolStripButtonExport2_Click(object sender, EventArgs e)
        {
            FormExportHTML2 ef = new FormExportHTML2(gReport);
            ef.ShowInTaskbar = true;
            ef.Text = gReport.grandPrix.game + ": " + gReport.grandPrix.track + ", " + gReport.grandPrix.race.start;
            ef.Show();
        }

        /// <summary>
        /// Opens a report for the linked race: the next one if present, labelling the new form's
        /// button "Race #1 Report" to point back, otherwise the previous one. With neither link it
        /// returns and the new form is never shown.
        /// </summary>
        private void toolStripButtonSecondRaceReport_Click(object sender, EventArgs e)
        {
            FormReport rf = new FormReport();
            rf.ShowInTaskbar = true;
           
            GrandPrix gp;
            if (gReport.grandPrix.nextGrandPrix != null)
            {
                gp = gReport.grandPrix.nextGrandPrix;
                rf.toolStripButtonSecondRaceReport.Text = "Race #1 Report";
            }
            else if (gReport.grandPrix.previousGrandPrix != null)
            {
                gp = gReport.grandPrix.previousGrandPrix;
                rf.toolStripButtonSecondRaceReport.Text = "Race #2 Report";
            }
            else 
                return;


            rf.Text = gp.game + ": " + gp.track + ", " + gp.race.start;
        

            rf.toolStripButtonSecondRaceReport.Visible = true; 
            
            // The report is told its form before MakeReport runs; GReport is assigned after the
            // report is made.
            GrandPrixReport grp = new GrandPrixReport(gp);
            grp.form = rf;
            grp.MakeReport();
            rf.GReport = grp;

            rf.Show();
        }

        /// <summary>
        /// Writes the drivers grid as semicolon-separated text with CRLF line ends, skipping
        /// columns 0 and 1. Every dot in a data cell becomes the current culture's decimal
        /// separator, so "1:23.456" becomes "1:23,456" where the separator is a comma.
        /// </summary>
        void ExportToCSV(string filename, bool launchExcel)
        {
            SourceGrid.Grid grid = gridDrivers;

            StringBuilder sb = new StringBuilder();

            for (int j = 2; j < grid.ColumnsCount; j++)
                sb.Append(grid[0, j].ToString()).Append(";");
            sb.Append("\r\n");

            for (int i = 1; i < grid.RowsCount; i++)
            {
                for (int j = 2; j < grid.ColumnsCount; j++)
                    sb.Append(grid[i, j].ToString().Replace(".",CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)).Append(";");

                sb.Append("\r\n");
            }

            try
            {
                // Encoding.Default is the system's default code page on .NET Framework. Any
                // exception from writing the file or starting the program is caught and discarded,
                // so the user gets no message.
                File.WriteAllText(filename, sb.ToString(), Encoding.Default);

                if (launchExcel)
                    System.Diagnostics.Process.Start("excel", "\"" + filename + "\"");
            }
            catch { }
        }

        /// <summary>
        /// Asks for a target file, defaulting to Summary.csv, and writes it without launching
        /// another program.
        /// </summary>
        private void cSVfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();
            sf.AddExtension = true;
            sf.DefaultExt = "csv";
            sf.FileName = "Summary.csv";
            sf.Filter = "Comma-separated values (*.csv)|*.csv|All files|*.*";

            if (sf.ShowDialog(this) == DialogResult.OK)
                ExportToCSV(sf.FileName, false);
        }

        private void microsoftExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes to a fixed Summary.csv under the root directory, replacing any earlier
            // export, then asks Windows to open it with the excel command.
            ExportToCSV(DB.rootDirectory + @"\Summary.csv", true);
        }

        /// <summary>
        /// Drops each competitor's first race lap and shifts times so the second lap becomes the
        /// start. The offset is the second-lap start time of the competitor at gp.positions[1, 0],
        /// added to firstLapOffset.
        /// </summary>
        private void treatFirstLapAsFormationLapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GrandPrix gp = gReport.grandPrix;

            // 1. compute difference

            double offset = gp.positions [1, 0].competitor.raceLapItems [1].startTime;
            gp.firstLapOffset += offset;
            int nonStarterCount = 0;

            // 2. recalculate laptimes
            foreach (Competitor c in gp.competitorItems)
            {
                // Competitors with no real laps are marked -1 and counted, to be given the last
                // grid places below.
                if (c.raceRealLapsCount == 0)
                {
                    c.StartPosition = -1;
                    nonStarterCount++;
                    continue;
                }

                // A single real lap is removed without shifting times; the start position comes
                // from positions[1].
                if (c.raceRealLapsCount == 1)
                {
                    c.StartPosition = c.positions[1];
                    c.raceLapItems.RemoveAt(0);
                    continue;
                }

                c.StartPosition = c.positions[1];

                // Shifts every lap start, then folds the new first lap's remaining start into its
                // time: offset 95.0 and a start of 96.2 leave 1.2, added to that lap's time before
                // its start is set to 0. Classified race durations lose the offset too.
                if (c.raceRealLapsCount > 1)
                {
                    foreach (Lap l in c.raceLapItems)
                        l.startTime -= offset;

                    c.raceLapItems[1].time += c.raceLapItems[1].startTime;
                    c.raceLapItems[1].startTime = 0;
                    c.raceLapItems.RemoveAt(0);
                    if (c.FinishStatus == FinishStatus.Classified)
                        c.raceDuration -= offset;
                }
            }
            // Non-starters are numbered in list order: with 20 competitors and 2 non-starters, the
            // first gets 20 - 2 = 18 and the second 19.
            foreach (Competitor c in gp.competitorItems)
                if (c.StartPosition == -1)
                {
                    c.StartPosition = gp.competitorsCount - nonStarterCount;
                    nonStarterCount--;
                }

            // Derived data is recomputed from the edited laps before the report is rebuilt.
            gp.CalculateAdditionalInformation();

            gReport.MakeReport();
        }

        /// <summary>
        /// Removes the first character from car numbers longer than one character, so "27" becomes
        /// "7" and a one-character number is kept.
        /// </summary>
        private void digitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GrandPrix gp = gReport.grandPrix;
            foreach (Competitor c in gp.competitorItems)
                if (c.carNumber.Length > 1)
                    c.carNumber = c.carNumber.Substring(1);
            gReport.MakeReport();
        }

        /// <summary>
        /// Removes two leading characters only from numbers longer than two, so "2012" becomes "12"
        /// and "12" stays.
        /// </summary>
        private void digitsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GrandPrix gp = gReport.grandPrix;
            foreach (Competitor c in gp.competitorItems)
                if (c.carNumber.Length > 2)
                    c.carNumber = c.carNumber.Substring(2);
            gReport.MakeReport();
        }

        /// <summary>
        /// Removes four leading characters only from numbers longer than four, so "200512" becomes
        /// "12" and a four-character number is kept whole.
        /// </summary>
        private void digitsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            GrandPrix gp = gReport.grandPrix;
            foreach (Competitor c in gp.competitorItems)
                if (c.carNumber.Length > 4)
                    c.carNumber = c.carNumber.Substring(4);
            gReport.MakeReport();
        }
    }
}
