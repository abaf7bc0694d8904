/*
 * Shows the report window for one grand prix: a drivers grid with a collapsible info panel on top,
 * and tabs below for qualification and race lap tables, laptime, gap and position graphs, lap by
 * lap and fastest laps. A GrandPrixReport attached through GReport fills these controls, and the
 * form passes tab changes, column choices and edits back to it through currentReportPage, the
 * pending and update page sets, and Update. Edits such as pit flags, penalties, disqualification,
 * deleting drivers, the formation lap and car number trimming change the grand prix in place, then
 * rebuild the affected report parts. The graphs are drawn into bitmaps sized from the lap count
 * and zoom scale, and Paint handlers redraw them only when needed. Dragging a graph scrolls its
 * panel. Export plugins become toolbar buttons at construction, and the drivers grid can be saved
 * as semicolon-separated text.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using DevAge.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells.Controllers;

#endregion

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Race data lives in the attached GrandPrixReport, and most handlers dereference gReport
	/// without a null check, so a report must be attached through GReport before the tabs, menus or
	/// graphs are used.
	/// </summary>
	internal class FormReport : Form
	{
        #region Initialization before Update
        /// <summary>
        /// InitializeComponent runs first because every later step uses controls it creates, and
        /// the plugin loop relies on the toolbar it fills having Close as its last item.
        /// </summary>
        internal FormReport()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// With single selection on both lap grids, a right-click on a grid acts on one row or
			// cell at a time.
			gridQualLaps.Selection.EnableMultiSelection = false;
			gridRaceLaps.Selection.EnableMultiSelection = false;
			// Filled each time the driver context menu opens and read later by the delete handler,
			// so it holds the rows selected at that opening.
			selectedCompetitors = new List<Competitor>();
			// The pit item is built here instead of in InitializeComponent; its check mark is set
			// for each cell when the menu opens, and its click toggles the pit flag of that cell's
			// lap.
			menuItemPit = new ToolStripMenuItem(DB.STRING_LapLabelPit, null, toolStripMenuItemPit_Click);
			contextMenuLapCell.Items.Add(menuItemPit);
			
			foreach (ReportPlugin plugin in Plugins.exporters)
			{
				// The capabilities decide the toolbar shape: either a drop-down with one menu item
				// per listed action, or one plain button that runs the plugin's Export.
				ReportPluginCapabilities caps = plugin.GetCapatibilities();
				
				if (caps.supportMultipleActions)
				{
					ToolStripDropDownButton button = new ToolStripDropDownButton(plugin.GetButtonCaption(), plugin.GetButtonImage());
					// Clicks do not read this drop-down's Tag; each menu item below carries its
					// own action delegate, and toolStripPluginAction_Click reads that delegate.
					button.Tag = plugin;
					// Plugin buttons are inserted before the last toolbar item so the Close button
					// stays at the end.
					toolStripReport.Items.Insert(toolStripReport.Items.Count - 1, button);
					
					foreach (ReportPluginActionInfo pluginAction in caps .actions)
					{
						ToolStripMenuItem item = new ToolStripMenuItem(pluginAction.name, null, toolStripPluginAction_Click);
						item.Tag = pluginAction .action;
						button.DropDownItems.Add(item);
					}
				}
				else
				{
					ToolStripButton button = new ToolStripButton(plugin.GetButtonCaption(), plugin.GetButtonImage(), toolStripPluginAction_Click);
					// Wrapping Export in a ReportPluginAction lets plain buttons and drop-down
					// items share toolStripPluginAction_Click, which casts the Tag of every sender
					// to that delegate type.
					ReportPluginAction action = new ReportPluginAction(plugin.Export);
					button.Tag = action;
					toolStripReport.Items.Insert(toolStripReport.Items.Count - 1, button);
				}
			}
			
			// A single separator after all plugin buttons keeps them apart from Close; it is added
			// only if at least one plugin exists.
			if (Plugins.exporters.Count > 0)
				toolStripReport.Items.Insert(toolStripReport.Items.Count - 1, new ToolStripSeparator());
			
			// Menu check marks and the info panel take their state from the saved options before
			// any report is attached.
			SetColumnsCheckboxes();
		}

        #endregion

        #region Update Functions

		/// <summary>
		/// Assigning through this property instead of the field is what updates both web export
		/// buttons; the setter dereferences value.grandPrix.race, so null is not accepted.
		/// </summary>
		internal GrandPrixReport GReport {
			get { return gReport; }
			// Web export stays disabled until the race has a winner.
			set {
				gReport = value;
				toolStripButtonExport.Enabled = gReport.grandPrix.race.winner != null;
				toolStripButtonExport2.Enabled = gReport.grandPrix.race.winner != null;
			}
		}

		/// <summary>
		/// Builds a new bitmap for the laptimes graph, has the report draw into it, and shows it as
		/// the picture box background. Width example: a 948 px panel with 30 laps gives 948 / 30 =
		/// 31 in integer division, which is above 20, so the bitmap is 948 px wide; 60 laps gives
		/// 15, so it is 60 * 20 = 1200 px wide and the panel scrolls.
		/// </summary>
		internal void UpdateLaptimesGraph()
		{
		    int width;
		    // With zero laps the division below would divide by zero, so the graph simply takes
		    // the panel width.
		    if (GReport.grandPrix.race.lapsCount == 0)
                width = panel2.Size.Width;
            else if ((panel2.Size.Width / GReport.grandPrix.race.lapsCount) > 20)
                width = panel2.Size.Width;
            else
		        width = GReport.grandPrix.race.lapsCount * 20;  
			// The height follows the zoom factor, so 2.0 on a 306 px panel gives a 612 px tall
			// bitmap.
			laptimesGraphBitmap = new Bitmap(width, (int)(panel2.Size.Height * laptimesGraphScale));
			if (gReport != null)
				gReport.DrawLaptimes(laptimesGraphBitmap.Size, Graphics.FromImage(laptimesGraphBitmap), Color.White);
			// The picture box takes the bitmap's size, so the auto-scrolling panel shows scroll
			// bars when the graph is larger than the panel.
			pictureBoxLaptimesGraph.Size = laptimesGraphBitmap.Size;
			pictureBoxLaptimesGraph.BackgroundImage = laptimesGraphBitmap;
		}

		/// <summary>
		/// The graph is rebuilt only when the zoom has changed since the last paint; zoom buttons
		/// just set the scale and invalidate, and this handler does the redraw.
		/// </summary>
		void pictureBoxLaptimesGraph_Paint(object sender, PaintEventArgs e)
		{
			// lastLaptimesGraphScale starts at 0.0 while the scale starts at 1.0, so the first
			// paint always draws the graph.
			if (lastLaptimesGraphScale != laptimesGraphScale) {
				lastLaptimesGraphScale = laptimesGraphScale;
				UpdateLaptimesGraph();
			}
		}

		/// <summary>
		/// Gaps version of UpdateLaptimesGraph, using panel3, gapsGraphScale and the report's
		/// DrawGaps.
		/// </summary>
		internal void UpdateGapsChart()
        {
		    int width;
            // Same sizing rule as the laptimes graph: at least 20 pixels per lap, never narrower
            // than the panel, and zero laps falls back to panel width.
            if (GReport.grandPrix.race.lapsCount == 0)
                width = panel3.Size.Width;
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

		void pictureBoxGapsChart_Paint(object sender, PaintEventArgs e)
		{
			// lastGapsGraphScale also starts at 0.0, so the first paint builds the chart; after
			// that a paint redraws it only after a zoom change.
			if (lastGapsGraphScale != gapsGraphScale) {
				lastGapsGraphScale = gapsGraphScale;
				UpdateGapsChart();
			}
		}

		/// <summary>
		/// The positions graph has no zoom. It is drawn at the current size of its picture box,
		/// which fills its tab, and it needs gReport to be set.
		/// </summary>
		internal void UpdatePositionsGraph()
		{
			// The size is kept so the paint handler can tell when a resize has left the bitmap at
			// the wrong size.
			positionsGraphSize = pictureBoxPositions.Size;
			positionsGraphBitmap = new Bitmap(positionsGraphSize.Width, positionsGraphSize.Height);
			gReport.DrawPositions(positionsGraphSize, Graphics.FromImage(positionsGraphBitmap), Color.White);
			pictureBoxPositions.BackgroundImage = positionsGraphBitmap;
		}

		/// <summary>
		/// The positions bitmap is redrawn only when the picture box size differs from the size it
		/// was drawn at, so plain repaints reuse it.
		/// </summary>
		void pictureBoxPositions_Paint(object sender, PaintEventArgs e)
		{
			// A null bitmap means nothing has been drawn yet, so the size test is skipped and a
			// draw is forced.
			if (positionsGraphBitmap != null)
				if ((positionsGraphSize.Width == pictureBoxPositions.Size.Width) & (positionsGraphSize.Height == pictureBoxPositions.Size.Height))
					return;
			// No report has been attached yet, so there is nothing to draw.
			if (gReport == null)
				return;
			UpdatePositionsGraph();
		}
		#endregion

		#region Columns and options
		/// <summary>
		/// Copies each column flag and the info panel flag from DB.options into the menu;
		/// GetColumnsCheckboxes copies the column flags back.
		/// </summary>
		private void SetColumnsCheckboxes()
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

            // The info panel is the second half of the upper split, next to the drivers grid, so
            // hiding it collapses that half.
            splitContainer2.Panel2Collapsed = !DB.options.showInfoPanel;
            grandPrixInfoToolStripMenuItem.Checked = DB.options.showInfoPanel;

        }

		/// <summary>
		/// The info panel flag is not copied here; the info button's own handler writes
		/// DB.options.showInfoPanel.
		/// </summary>
		private void GetColumnsCheckboxes()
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
		#endregion

		#region Event handlers for frame objects

		void toolStripButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Records the chosen tab as the report's current page. Example: in a race without the
		/// qualification tab, the first tab has index 0, which is shifted to 1, so Race is
		/// selected.
		/// </summary>
		void tabControl2_Selected(object sender, TabControlEventArgs e)
		{
			// Race 2 of a RACE pair has no qualification tab (MakeReport removes it), so its tab
			// indexes are one lower than the cases below.
			switch (tabControl2.TabPages.Contains(tabPageRRQualLaps) ? e.TabPageIndex : e.TabPageIndex + 1)
			{
				case 0: //Qualification table
					gReport.currentReportPage = ReportPage.Qualification;
					break;
				case 1: //Race table
					gReport.currentReportPage = ReportPage.Race;
					break;
				case 2: //Race laptimes graph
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
                // Tab 7 holds the fastest laps page, but it maps to the same report page as lap by
                // lap.
                case 6:
                    gReport.currentReportPage = ReportPage.LapByLap;
                    break;
                case 7:
                    gReport.currentReportPage = ReportPage.LapByLap;
                    break;
                default:
					// An index outside these cases fails the assertion in debug builds and leaves
					// currentReportPage unchanged, so the pending check below uses the previous
					// page.
					System.Diagnostics.Debug.Assert(false);
					break;
			}

			// Pages changed while hidden are queued in pendingUpdate and refreshed only when their
			// tab is shown.
			if (gReport.pendingUpdate.Contains(gReport.currentReportPage)) {
				gReport.pendingUpdate.Remove(gReport.currentReportPage);
				gReport.toUpdate.Add(gReport.currentReportPage);
				gReport.Update();
			}
		}
		#endregion

		#region Export
		/// <summary>
		/// The export window opens modeless and appears in the taskbar, so it and the report can
		/// stay open together.
		/// </summary>
		void toolStripButtonExport_Click(object sender, EventArgs e)
		{
			FormExportHTML form = new FormExportHTML(gReport);
			form.ShowInTaskbar = true;
			form.Text = gReport.grandPrix.game + ": " +
				gReport.grandPrix.track + ", " + gReport.grandPrix.race.start;
			form.Show();
		}
		#endregion

		#region Pit stops editing

		void contextMenuLapCell_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With nothing selected there is no cell to act on, so the menu is cancelled.
			if (gridRaceLaps.Selection.IsEmpty()) {
				e.Cancel = true;
				return;
			}
			// Only the first selected cell is used; multi-selection is turned off for this grid in
			// the constructor.
			Position position = new List<Position>(gridRaceLaps.Selection.GetSelectionRegion().GetCellsPositions())[0];
			// There may be no cell at that position, and a cell's Tag holds a Lap only for lap
			// cells; both cases give null.
			Lap lap = gridRaceLaps[position.Row, position.Column] == null ? null : gridRaceLaps[position.Row, position.Column].Tag as Lap;
			// A lap number, or the empty cell of a car that had stopped, holds no lap to mark.
			if (lap == null) {
				e.Cancel = true;
				return;
			}
			
			// The clicked cell position is stored so the pit toggle and the closing handler act on
			// the same lap.
			contextMenuLapCell.Tag = position;
			// The check mark shows whether the lap is already a pit lap, so clicking the item
			// always toggles it.
			menuItemPit.Checked = lap.pit;
		}

		/// <summary>
		/// Closing rewrites the cell text from the lap, undoing any edit left in the cell when the
		/// menu closes without a toggle.
		/// </summary>
		void contextMenuLapCell_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			if (contextMenuLapCell.Tag != null) {
				Position position = (Position) contextMenuLapCell.Tag;
				Lap lap = gridRaceLaps[position.Row, position.Column].Tag as Lap;
				gridRaceLaps[position.Row, position.Column].Value = lap.ToString();
			}
		}

		/// <summary>
		/// Acts on the cell stored in the menu Tag when the menu opened, and does nothing once that
		/// Tag has been cleared.
		/// </summary>
		void toolStripMenuItemPit_Click(object sender, EventArgs e)
		{
			if (contextMenuLapCell.Tag != null) {
				Position position = (Position) contextMenuLapCell.Tag;
				Lap lap = gridRaceLaps[position.Row, position.Column].Tag as Lap;
				// Toggling keeps the competitor's pit stop count in step with the number of laps
				// flagged as pits.
				if (lap.pit) {
					lap.pit = false;
					lap.competitor.pitstops--;
					// The lap comment follows the flag: an empty string when the pit is removed,
					// the pit label when it is set.
					lap.comment = "";
				} else {
					lap.pit = true;
					lap.competitor.pitstops++;
					lap.comment = DB.STRING_LapLabelPit;
				}
				gridRaceLaps[position.Row, position.Column].Value = lap.ToString();
				// Clearing the tag tells the closing handler that the cell was already refreshed.
				contextMenuLapCell.Tag = null;
				
				// The race table, drivers list and lap by lap page all show pit data, so all three
				// are rebuilt.
				gReport.FillRaceTable();
				gReport.FillDriversList();
				gReport.FillLapByLap();
				// Only the race page is queued for Update, because the other three were refilled
				// directly above.
				gReport.toUpdate.Add(ReportPage.Race);
				gReport.Update();
			}
		}
		#endregion

		#region Plugins
		
		/// <summary>
		/// Both kinds of plugin button end here. The sender's Tag holds a ReportPluginAction,
		/// either a plugin's Export or one of its listed actions, and it gets a new context holding
		/// the grand prix and the report.
		/// </summary>
		void toolStripPluginAction_Click(object sender, EventArgs e)
		{
			ReportPluginAction action = (sender as ToolStripItem).Tag as ReportPluginAction;
			ReportPluginContext context = new ReportPluginContext();
			context.grandPrix = gReport.grandPrix;
			context.report = gReport;
			action(context);
		}
		#endregion

		#region Drivers list

		void contextMenuStripDriver_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The list is rebuilt at every opening, so the menu handlers see exactly the rows
			// selected when the menu appeared.
			selectedCompetitors.Clear();
			// Grid row 0 is the header, so competitor i sits at row i + 1.
			for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
				if (gridDrivers.Selection.IsSelectedRow(i + 1))
					selectedCompetitors.Add(gReport.grandPrix[i]);
			
			e.Cancel = selectedCompetitors.Count == 0;
			// Penalties are edited for one driver at a time.
			penalizeToolStripMenuItem.Enabled = selectedCompetitors.Count == 1;
		}

		/// <summary>
		/// Uses selectedCompetitors as collected when the menu opened.
		/// CalculateAdditionalInformation, Initialize and MakeReport then run in that order, the
		/// same sequence the penalty and disqualify handlers use.
		/// </summary>
		void deleteDriverToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Drivers are removed from the source data; totals and the whole report are then
			// recalculated.
			foreach (Competitor competitor in selectedCompetitors)
				gReport.grandPrix.competitorItems.Remove(competitor);
			gReport.grandPrix.CalculateAdditionalInformation();
			gReport.Initialize();
			gReport.MakeReport();
		}

		/// <summary>
		/// Column 0 of each driver row holds a SourceGrid check box, and row i + 1 matches
		/// competitor i, as in the menu opening handler.
		/// </summary>
		void checkAllDriversToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Batching the checkbox changes avoids one refresh per driver.
			gReport.BeginUpdate();
			for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
				(gridDrivers[i + 1, 0] as SourceGrid.Cells.CheckBox).Checked = true;
			gReport.EndUpdate();
		}

		void uncheckAllDriverToolStripMenuItem_Click(object sender, EventArgs e)
		{
			gReport.BeginUpdate();
			for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
				(gridDrivers[i + 1, 0] as SourceGrid.Cells.CheckBox).Checked = false;
			gReport.EndUpdate();
		}

		/// <summary>
		/// Walks the grid instead of selectedCompetitors and opens one penalty dialog for each
		/// selected row. The menu item is enabled only for a single selection, so normally one
		/// dialog appears, and each confirmed dialog rebuilds the report at once.
		/// </summary>
		void penalizeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < gReport.grandPrix.competitorsCount; i++) {
				if (gridDrivers.Selection.IsSelectedRow(i + 1)) {
					Brarelor.Forms.FormEditPenalty x = new Brarelor.Forms.FormEditPenalty(gReport.grandPrix[i]);
					x.Text = "Penalty for " + gReport.grandPrix[i].driver;
					// Results are recalculated only when the penalty dialog is confirmed.
					if (x.ShowDialog() == DialogResult.OK) {
						gReport.grandPrix.CalculateAdditionalInformation();
						gReport.Initialize();
						gReport.MakeReport();
					}
				}
			}
		}
		#endregion

		#region Columns & options
		/// <summary>
		/// Wired to the button's Click event. The button checks itself on click, and its Checked
		/// value sets both the panel and the saved option.
		/// </summary>
		void grandPrixInfoToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			splitContainer2.Panel2Collapsed = !grandPrixInfoToolStripMenuItem.Checked;
			DB.options.showInfoPanel = grandPrixInfoToolStripMenuItem.Checked;
		}
		#endregion

		#region Zoom
		/// <summary>
		/// Makes the zoom buttons act as a radio group: every button in the strip is unchecked,
		/// then only the clicked one is checked again.
		/// </summary>
		void UncheckLaptimesZoomButtons (object sender)
		{
			foreach (ToolStripItem item in toolStripZoomLaptimes.Items)
				if (item is ToolStripButton)
					(item as ToolStripButton).Checked = false;
			// Passing null leaves all zoom buttons unchecked, as the Fit buttons do.
			if (sender is ToolStripButton)
				(sender as  ToolStripButton).Checked = true;
		}

		/// <summary>
		/// The gaps zoom buttons do not check themselves on click, so the explicit check here is
		/// the only thing that marks the active zoom.
		/// </summary>
		void UncheckGapsZoomButtons (object sender)
		{
			foreach (ToolStripItem item in toolStripZoomGaps.Items)
				if (item is ToolStripButton)
					(item as ToolStripButton).Checked = false;
			if (sender is ToolStripButton)
				(sender as  ToolStripButton).Checked = true;
		}

		/// <summary>
		/// Every column menu item shares this handler; all checkbox states are copied back to the
		/// options before the list is refilled.
		/// </summary>
		void columnToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GetColumnsCheckboxes();
			gReport.FillDriversList();
		}

		/// <summary>
		/// Each gaps zoom handler only sets the scale, updates the check marks and invalidates; the
		/// paint handler does the redraw. Example: on a 306 px panel, 1.5 gives a bitmap 459 px
		/// tall.
		/// </summary>
		void toolStripButtonGapsZoom150_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 1.5;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonGapsZoom200_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 2;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonGapsZoom250_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 2.5;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonGapsZoom300_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 3;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonGapsZoom400_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 4;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonGapsZoom500_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 5;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		/// <summary>
		/// The laptimes zoom handlers follow the gaps pattern, but these buttons also toggle
		/// themselves on click. UncheckLaptimesZoomButtons overrides that toggle, so the clicked
		/// button always ends up checked.
		/// </summary>
		void toolStripButtonLaptimesZoom150_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 1.5;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		void toolStripButtonLaptimesZoom200_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 2;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		void toolStripButtonLaptimesZoom250_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 2.5;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		void toolStripButtonLaptimesZoom300_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 3;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		void toolStripButtonLaptimesZoom400_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 4;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		void toolStripButtonLaptimesZoom500_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 5;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		/// <summary>
		/// Fit redraws at once instead of invalidating, because the paint handler compares against
		/// the last scale and may see no change.
		/// </summary>
		void toolStripButton8_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 1;
			UncheckGapsZoomButtons(null);
			UpdateGapsChart();
		}

		void toolStripButton9_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 1;
			UpdateLaptimesGraph();
			UncheckLaptimesZoomButtons(null);
		}
		#endregion

		#region Dragging of gaps graph & laptimes graph

		/// <summary>
		/// One dragging flag and one pair of saved points serve both graphs. A press on either
		/// picture box overwrites them, and a release clears the flag.
		/// </summary>
		private bool dragging = false;
		Point mousePosition = new Point();
		Point scrollPos = new Point();

		/// <summary>
		/// The press point and current scroll values are saved so each move scrolls by the distance
		/// dragged from here.
		/// </summary>
		void pictureBoxGapsChart_MouseDown(object sender, MouseEventArgs e)
		{
			dragging = true;
			pictureBoxGapsChart.Cursor = Cursors.NoMove2D;
			// Screen coordinates are used because the picture box moves as its panel scrolls, so
			// client coordinates would shift under the cursor during the drag.
			mousePosition = pictureBoxGapsChart.PointToScreen(e.Location);
			this.scrollPos.X = this.panel3.HorizontalScroll.Value;
			this.scrollPos.Y = this.panel3.VerticalScroll.Value;
		}

		void pictureBoxGapsChart_MouseUp(object sender, MouseEventArgs e)
		{
			dragging = false;
			pictureBoxGapsChart.Cursor = Cursors.Default;
		}

		void pictureBoxGapsChart_MouseMove(object sender, MouseEventArgs e)
		{
			if (dragging) {
				// Example: the scroll value is 100 at the press with the mouse at x 500; moving to
				// x 440 gives 100 + 60 = 160, so the view moves right by 60.
				Point point = pictureBoxGapsChart.PointToScreen(e.Location);
				// Dragging right moves the view left, so the scroll value is the start value minus
				// the mouse movement.
				int x = this.scrollPos.X + (this.mousePosition.X - point.X) / 1;
				int y = this.scrollPos.Y + (this.mousePosition.Y - point.Y) / 1;

				// The value is clamped to the scroll range, because setting it outside the range
				// throws.
				if (x > this.panel3.HorizontalScroll.Minimum) {
					if (x < this.panel3.HorizontalScroll.Maximum) {
						this.panel3.HorizontalScroll.Value = x;
					} else
						this.panel3.HorizontalScroll.Value = this.panel3.HorizontalScroll.Maximum;
				} else
					this.panel3.HorizontalScroll.Value = this.panel3.HorizontalScroll.Minimum;
				
				if (y > this.panel3.VerticalScroll.Minimum) {
					if (y < this.panel3.VerticalScroll.Maximum) {
						this.panel3.VerticalScroll.Value = y;
					} else
						this.panel3.VerticalScroll.Value = this.panel3.VerticalScroll.Maximum;
				} else
					this.panel3.VerticalScroll.Value = this.panel3.VerticalScroll.Minimum;
			}
		}

		/// <summary>
		/// Laptimes version of the gaps drag handlers, scrolling panel2 instead of panel3.
		/// </summary>
		void pictureBoxLaptimesGraph_MouseDown(object sender, MouseEventArgs e)
		{
			dragging = true;
			pictureBoxLaptimesGraph.Cursor = Cursors.NoMove2D;
			mousePosition = pictureBoxLaptimesGraph.PointToScreen(e.Location);
			this.scrollPos.X = this.panel2.HorizontalScroll.Value;
			this.scrollPos.Y = this.panel2.VerticalScroll.Value;
		}

		void pictureBoxLaptimesGraph_MouseUp(object sender, MouseEventArgs e)
		{
			dragging = false;
			pictureBoxLaptimesGraph.Cursor = Cursors.Default;
		}

		void pictureBoxLaptimesGraph_MouseMove(object sender, MouseEventArgs e)
		{
			if (dragging) {
				Point point = pictureBoxLaptimesGraph.PointToScreen(e.Location);
				int x = this.scrollPos.X + (this.mousePosition.X - point.X) / 1;
				int y = this.scrollPos.Y + (this.mousePosition.Y - point.Y) / 1;

				if (x > this.panel2.HorizontalScroll.Minimum) {
					if (x < this.panel2.HorizontalScroll.Maximum) {
						this.panel2.HorizontalScroll.Value = x;
					} else
						this.panel2.HorizontalScroll.Value = this.panel2.HorizontalScroll.Maximum;
				} else
					this.panel2.HorizontalScroll.Value = this.panel2.HorizontalScroll.Minimum;
				
				if (y > this.panel2.VerticalScroll.Minimum) {
					if (y < this.panel2.VerticalScroll.Maximum) {
						this.panel2.VerticalScroll.Value = y;
					} else
						this.panel2.VerticalScroll.Value = this.panel2.VerticalScroll.Maximum;
				} else
					this.panel2.VerticalScroll.Value = this.panel2.VerticalScroll.Minimum;
			}
		}
		#endregion

		/// <summary>
		/// Zoom factors applied to the panel height. 1.0 is the Fit level, and the buttons set
		/// values from 1.5 up to 15.
		/// </summary>
		private double gapsGraphScale = 1.0;
		private double laptimesGraphScale = 1.0;


		/// <summary>
		/// The largest zooms make very tall bitmaps: on a 306 px panel, 15 gives 4590 px.
		/// </summary>
		void toolStripButtonGapsZoom750_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 7.5;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonGapsZoom1000_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 10; 
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonGapsZoom1500_Click(object sender, EventArgs e)
		{
			gapsGraphScale = 15;
			UncheckGapsZoomButtons(sender);
			pictureBoxGapsChart.Invalidate();
		}

		void toolStripButtonLaptimesZoom750_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 7.5;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		void toolStripButtonLaptimesZoom1000_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 10;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

		void toolStripButtonLaptimesZoom1500_Click(object sender, EventArgs e)
		{
			laptimesGraphScale = 15;
			UncheckLaptimesZoomButtons(sender);
			pictureBoxLaptimesGraph.Invalidate();
		}

        /// <summary>
        /// Second web export, opened the same way as the first but with FormExportHTML2.
        /// </summary>
        void toolStripButtonExport2_Click(object sender, EventArgs e)
        {
            FormExportHTML2 form = new FormExportHTML2(gReport);
            form.ShowInTaskbar = true;
            form.Text = gReport.grandPrix.game + ": " + gReport.grandPrix.track + ", " + gReport.grandPrix.race.start;
            form.Show();
        }

        /// <summary>
        /// Each click opens the linked race of a two-race event in a new report window; only the
        /// link is taken from this window.
        /// </summary>
        void toolStripButtonSecondRaceReport_Click(object sender, EventArgs e)
        {
            FormReport reportForm = new FormReport();
            reportForm.ShowInTaskbar = true;

            GrandPrix grandPrix;
            // A grand prix links to at most one other race; the button label names the one the new
            // window can switch back to.
            if (gReport.grandPrix.nextGrandPrix != null)
            {
                grandPrix = gReport.grandPrix.nextGrandPrix;
                // This window shows race 1 and the new one race 2, so the new window's button
                // offers the way back to race 1.
                reportForm.toolStripButtonSecondRaceReport.Text = "Race #1 Report";
            } else if (gReport.grandPrix.previousGrandPrix != null)
            {
                grandPrix = gReport.grandPrix.previousGrandPrix;
                // This window shows race 2 and the new one race 1, so the new window's button
                // keeps the race 2 label.
                reportForm.toolStripButtonSecondRaceReport.Text = "Race #2 Report";
            } else
            {
                // No linked race exists, so the new form is never shown.
                return;
            }
            reportForm.Text = grandPrix.game + ": " + grandPrix.track + ", " + grandPrix.race.start;
            // The button is hidden by default, so a window opened here must show it explicitly.
            reportForm.toolStripButtonSecondRaceReport.Visible = true;
            GrandPrixReport report = new GrandPrixReport(grandPrix);
            // The report is linked to the new window before MakeReport is called, and attached
            // through GReport afterwards so the export buttons follow the race winner.
            report.form = reportForm;
            report.MakeReport();
            reportForm.GReport = report;
            reportForm.Show();
        }

		/// <summary>
		/// Writes the drivers grid as semicolon-separated text: a header line, then one line per
		/// grid row, with a semicolon after each field and CRLF at the end of each line. Periods in
		/// cell text become the current culture's decimal separator, so "95.2" is written as "95,2"
		/// where that separator is a comma.
		/// </summary>
		void ExportToCSV (string filename, bool launchExcel)
		{
			Grid table = gridDrivers;
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Columns 0 and 1 are skipped in the export; header and cells are separated by
            // semicolons.
            for (int i = 2; i < table.ColumnsCount; i++)
                sb.Append(table[0, i].ToString()).Append(";");
            sb.Append("\r\n");
            for (int row = 1; row < table.RowsCount; row++)
            {
                for (int i = 2; i < table.ColumnsCount; i++)
                    sb.Append(table[row, i].ToString().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)).Append(";");
                sb.Append("\r\n");
            }
			
			try
            {
                // Write or launch failures are swallowed, so a failed export gives no message.
                System.IO.File.WriteAllText(filename, sb.ToString(), System.Text.Encoding.Default);
                if (launchExcel)
                    System.Diagnostics.Process.Start("excel", "\"" + filename + "\"");
            }
			catch
            {}
		}

		/// <summary>
		/// Cancelling the dialog writes nothing; otherwise the chosen path is exported without
		/// launching any program.
		/// </summary>
		void cSVfileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog d = new SaveFileDialog();
			d.AddExtension = true;
			d.DefaultExt = "csv";
			d.FileName = "Summary.csv";
			d.Filter = "Comma-separated values (*.csv)|*.csv|All files|*.*";
			if (d.ShowDialog(this) == DialogResult.OK) {
				ExportToCSV (d.FileName, false);
			}
		}

		void microsoftExcelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The spreadsheet export always overwrites a fixed file in the program's root
			// directory.
			ExportToCSV(DB.rootDirectory + "\\Summary.csv", true);
		}

		/// <summary>
		/// Needs an entry at positions[1, 0] whose competitor has at least two race laps, because
		/// both are read without any check. The grand prix is changed in place, and the report is
		/// rebuilt afterwards.
		/// </summary>
		void treatFirstLapAsFormationLapToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GrandPrix grandPrix = gReport.grandPrix;
			
			// The leader's second lap start time (positions[1, 0]) becomes the new zero point;
			// every remaining lap start is shifted back by this offset so the race clock starts
			// when the first real lap began. Example: if that lap started at 95.2 s, a lap that
			// started at 180.0 s now starts at 84.8 s.
			double offset = grandPrix.positions[1, 0].competitor.raceLapItems[1].startTime;
			// The offset is accumulated rather than assigned, so applying this action twice keeps
			// the total shift removed from the source timings.
			grandPrix.firstLapOffset += offset;
			
			// Competitors with no real laps are marked -1 here and given the last grid slots in
			// the second pass below.
			int notClassifiedCount = 0;
			// Each competitor falls into one of three cases by its number of real laps: none,
			// exactly one, or more than one.
			foreach (Competitor c in (grandPrix.competitorItems))
			{
				if (c.raceRealLapsCount == 0)
				{
					c.StartPosition = -1; //notclassified
					notClassifiedCount++;
				}
				else if (c.raceRealLapsCount == 1)
				{
					// A competitor with exactly one real lap keeps that lap after the formation
					// lap is dropped, but its start times are not shifted by the offset.
					c.StartPosition = c.positions[1];
					c.raceLapItems.RemoveAt(0); //remove first lap
				}
				else
				{
					// The start position becomes the position held after the first lap, since that
					// lap now counts as the formation lap.
					c.StartPosition = c.positions[1];
					if (c.raceRealLapsCount > 1)
					{
						foreach (Lap l in c.raceLapItems)
							l.startTime -= offset;
						// The new first lap absorbs its own start time so its duration runs from
						// zero. Example: start 84.8 s and time 90.0 s become start 0.0 and time
						// 174.8 s.
						c.raceLapItems[1].time += c.raceLapItems[1].startTime;
						c.raceLapItems[1].startTime = 0.0;
						// Removed only after the shift above, because the shift and the fix-up
						// index the lap that becomes the new first lap.
						c.raceLapItems.RemoveAt(0); //remove first lap
						// Only finishers have their total race duration shortened; other statuses
						// keep their stored duration. The getter adds the penalty, which the
						// setter must not store.
						if (c.FinishStatus == FinishStatus.Finished)
							c.raceDuration -= offset + c.penalty;
					}
				}
			}

			// Unclassified competitors fill the last start positions in list order. Example: 20
			// competitors with 3 unclassified get 17, 18 and 19 in the order they appear, since
			// the counter drops after each assignment.
			foreach (Competitor c in (grandPrix.competitorItems))
			{
				if (c.StartPosition == -1)
				{
					c.StartPosition = grandPrix.competitorsCount - notClassifiedCount;
					notClassifiedCount--;
				}
			}
			// Derived data must be rebuilt after the laps change, before the report is rebuilt
			// from it.
			grandPrix.CalculateAdditionalInformation();
			gReport.MakeReport();
		}

		void digitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GrandPrix grandPrix = gReport.grandPrix;
			// Codes of the stripped length or shorter are left as they are, so a one-character
			// number keeps its only digit. Example: "2012" becomes "012".
			foreach (Competitor c in (grandPrix.competitorItems))
				if (c.carNumber.Length > 1)
					c.carNumber = c.carNumber.Substring(1);
			gReport.MakeReport();
		}

		/// <summary>
		/// Two-character version of the trimming above: "2012" becomes "12", while "12" is left as
		/// it is.
		/// </summary>
		void digitsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GrandPrix grandPrix = gReport.grandPrix;
			foreach (Competitor c in (grandPrix.competitorItems))
				if (c.carNumber.Length > 2)
					c.carNumber = c.carNumber.Substring(2);
			gReport.MakeReport();
		}

		/// <summary>
		/// Four-character version: "201207" becomes "07", and a code of four characters or fewer is
		/// left unchanged.
		/// </summary>
		void digitsToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			GrandPrix grandPrix = gReport.grandPrix;
			foreach (Competitor c in (grandPrix.competitorItems))
				if (c.carNumber.Length > 4)
					c.carNumber = c.carNumber.Substring(4);
			gReport.MakeReport();
		}

		/// <summary>
		/// This item, unlike the penalty item, acts on every selected row at once, then
		/// recalculates and rebuilds the report a single time for all of them.
		/// </summary>
		void disqualifyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < gReport.grandPrix.competitorsCount; i++)
			{
				if (gridDrivers.Selection.IsSelectedRow(i + 1))
				{
					var c = gReport.grandPrix[i];
					// Disqualified drivers are also marked as not finished so the recalculation
					// below ranks them accordingly.
					c.didFinish = false;
					c.FinishStatus = FinishStatus.DQ;
				}
			}
			gReport.grandPrix.CalculateAdditionalInformation();
			gReport.Initialize();
			gReport.MakeReport();
		}

		#region State

		/// <summary>
		/// The attached report. Assign it through GReport so the export buttons follow the race
		/// result.
		/// </summary>
		private GrandPrixReport gReport;
		private readonly ToolStripMenuItem menuItemPit;
		/// <summary>
		/// Competitors selected in the drivers grid when its context menu last opened.
		/// </summary>
		private readonly List<Competitor> selectedCompetitors;
		private Bitmap laptimesGraphBitmap;
		/// <summary>
		/// The scale the laptimes graph was last drawn at; the paint handler compares it with
		/// laptimesGraphScale.
		/// </summary>
		private double lastLaptimesGraphScale;
		private Bitmap gapsGraphBitmap;
		private double lastGapsGraphScale;
		private Bitmap positionsGraphBitmap;
		/// <summary>
		/// The size the positions bitmap was drawn at, compared with the picture box size on each
		/// paint.
		/// </summary>
		private Size positionsGraphSize;

		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Holds the components created with this container, such as the image list and both
		/// context menus, so Dispose can release them together.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides the layout, two orders set here are relied on elsewhere: Close is the last
		/// toolbar item, and plugin buttons are inserted before it; and the tab order matches the
		/// cases in tabControl2_Selected.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReport));
			this.panel1 = new System.Windows.Forms.Panel();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.toolStripReport = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripContainer2 = new System.Windows.Forms.ToolStripContainer();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.gridDrivers = new SourceGrid.Grid();
			this.contextMenuStripDriver = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.checkAllDriversToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uncheckAllDriverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.webBrowserInfo = new System.Windows.Forms.WebBrowser();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPageRRQualLaps = new System.Windows.Forms.TabPage();
			this.gridQualLaps = new SourceGrid.Grid();
			this.tabPageRRRaceLaps = new System.Windows.Forms.TabPage();
			this.contextMenuLapCell = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.gridRaceLaps = new SourceGrid.Grid();
			this.tabPageRRRaceGraph = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pictureBoxLaptimesGraph = new MyPictureBox();
			this.toolStripZoomLaptimes = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tabPageRRGapsTable = new System.Windows.Forms.TabPage();
			this.listViewGapsTable = new MyListView();
			this.grid1 = new SourceGrid.Grid();
			this.tabPageRRGapsChart = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.toolStripZoomGaps = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelZoom = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.tabPageRRPosChart = new System.Windows.Forms.TabPage();
			this.tabPageLapByLap = new System.Windows.Forms.TabPage();
			this.webBrowserLapByLap = new System.Windows.Forms.WebBrowser();
			this.tabPageFastestLaps = new System.Windows.Forms.TabPage();
			this.gridFastestLaps = new SourceGrid.Grid();
			this.label1 = new System.Windows.Forms.Label();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.deleteDriverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.penalizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.disqualifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
			this.pictureBoxGapsChart = new MyPictureBox();
			this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom150 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom200 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom250 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom300 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom400 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom500 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom750 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom1000 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoom1500 = new System.Windows.Forms.ToolStripButton();
			this.pictureBoxPositions = new MyPictureBox();
			this.toolStripButtonSecondRaceReport = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.startPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.finishPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.positionsWonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.teamToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.carToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.carClassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lapsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.raceTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fastestLapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.qualificationLaptimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.qualDiffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.overtakesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.averageSpeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lapsLedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pitStopsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ballastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.penaltyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.grandPrixInfoToolStripMenuItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripDropDownButton();
			this.treatFirstLapAsFormationLapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeYearFromCarNumbersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.digits1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.digits2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.digits4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
			this.cSVfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.microsoftExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExport2 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
			this.toolStripContainer1.SuspendLayout();
			this.toolStripReport.SuspendLayout();
			this.toolStripContainer2.ContentPanel.SuspendLayout();
			this.toolStripContainer2.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer2.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.contextMenuStripDriver.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabPageRRQualLaps.SuspendLayout();
			this.tabPageRRRaceLaps.SuspendLayout();
			this.tabPageRRRaceGraph.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLaptimesGraph)).BeginInit();
			this.toolStripZoomLaptimes.SuspendLayout();
			this.tabPageRRGapsTable.SuspendLayout();
			this.tabPageRRGapsChart.SuspendLayout();
			this.panel3.SuspendLayout();
			this.toolStripZoomGaps.SuspendLayout();
			this.tabPageRRPosChart.SuspendLayout();
			this.tabPageLapByLap.SuspendLayout();
			this.tabPageFastestLaps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGapsChart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPositions)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1006, 662);
			this.panel1.TabIndex = 0;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Diagram");
			this.imageList1.Images.SetKeyName(1, "Table");
			this.imageList1.Images.SetKeyName(2, "Graph");
			this.imageList1.Images.SetKeyName(3, "Stats");
			this.imageList1.Images.SetKeyName(4, "Up");
			this.imageList1.Images.SetKeyName(5, "Down");
			this.imageList1.Images.SetKeyName(6, "List");
			this.imageList1.Images.SetKeyName(7, "Legend");
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1006, 637);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(1006, 662);
			this.toolStripContainer1.TabIndex = 2;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripReport
			// 
			this.toolStripReport.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripReport.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toolStripReport.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripReport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripButtonSecondRaceReport,
									this.toolStripDropDownButton1,
									this.grandPrixInfoToolStripMenuItem,
									this.toolStripSeparator5,
									this.toolStripDropDownButton3,
									this.toolStripSeparator1,
									this.toolStripDropDownButton2,
									this.toolStripButtonExport,
									this.toolStripButtonExport2,
									this.toolStripSeparator2,
									this.toolStripButtonClose});
			this.toolStripReport.Location = new System.Drawing.Point(3, 0);
			this.toolStripReport.Name = "toolStripReport";
			this.toolStripReport.Size = new System.Drawing.Size(625, 25);
			this.toolStripReport.TabIndex = 0;
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripContainer2
			// 
			this.toolStripContainer2.BottomToolStripPanelVisible = false;
			this.toolStripContainer2.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer2.ContentPanel.Size = new System.Drawing.Size(1006, 637);
			this.toolStripContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer2.LeftToolStripPanelVisible = false;
			this.toolStripContainer2.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer2.Name = "toolStripContainer2";
			this.toolStripContainer2.RightToolStripPanelVisible = false;
			this.toolStripContainer2.Size = new System.Drawing.Size(1006, 662);
			this.toolStripContainer2.TabIndex = 3;
			this.toolStripContainer2.Text = "toolStripContainer2";
			this.toolStripContainer2.TopToolStripPanel.Controls.Add(this.toolStripReport);
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			this.splitContainer1.Panel2.Controls.Add(this.tabControl2);
			this.splitContainer1.Size = new System.Drawing.Size(1006, 637);
			this.splitContainer1.SplitterDistance = 296;
			this.splitContainer1.TabIndex = 1;
			// 
			// splitContainer2
			// 
			this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Panel1.Controls.Add(this.gridDrivers);
			this.splitContainer2.Panel2.Controls.Add(this.webBrowserInfo);
			this.splitContainer2.Size = new System.Drawing.Size(1006, 296);
			this.splitContainer2.SplitterDistance = 623;
			this.splitContainer2.TabIndex = 0;
			// 
			// gridDrivers
			// 
			this.gridDrivers.AutoSize = true;
			this.gridDrivers.ContextMenuStrip = this.contextMenuStripDriver;
			this.gridDrivers.DefaultHeight = 16;
			this.gridDrivers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridDrivers.Location = new System.Drawing.Point(0, 0);
			this.gridDrivers.Name = "gridDrivers";
			this.gridDrivers.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
			this.gridDrivers.SelectionMode = SourceGrid.GridSelectionMode.Row;
			this.gridDrivers.Size = new System.Drawing.Size(619, 292);
			this.gridDrivers.TabIndex = 13;
			this.gridDrivers.TabStop = true;
			this.gridDrivers.ToolTipText = "";
			// 
			// contextMenuStripDriver
			// 
			this.contextMenuStripDriver.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.deleteDriverToolStripMenuItem,
									this.penalizeToolStripMenuItem,
									this.disqualifyToolStripMenuItem,
									this.toolStripMenuItem3,
									this.checkAllDriversToolStripMenuItem,
									this.uncheckAllDriverToolStripMenuItem});
			this.contextMenuStripDriver.Name = "contextMenuStripDriver";
			this.contextMenuStripDriver.Size = new System.Drawing.Size(169, 142);
			this.contextMenuStripDriver.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripDriver_Opening);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(165, 6);
			// 
			// checkAllDriversToolStripMenuItem
			// 
			this.checkAllDriversToolStripMenuItem.Name = "checkAllDriversToolStripMenuItem";
			this.checkAllDriversToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			this.checkAllDriversToolStripMenuItem.Text = "Check all drivers";
			this.checkAllDriversToolStripMenuItem.Click += new System.EventHandler(this.checkAllDriversToolStripMenuItem_Click);
			// 
			// uncheckAllDriverToolStripMenuItem
			// 
			this.uncheckAllDriverToolStripMenuItem.Name = "uncheckAllDriverToolStripMenuItem";
			this.uncheckAllDriverToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			this.uncheckAllDriverToolStripMenuItem.Text = "Uncheck all driver";
			this.uncheckAllDriverToolStripMenuItem.Click += new System.EventHandler(this.uncheckAllDriverToolStripMenuItem_Click);
			// 
			// webBrowserInfo
			// 
			this.webBrowserInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowserInfo.IsWebBrowserContextMenuEnabled = false;
			this.webBrowserInfo.Location = new System.Drawing.Point(0, 0);
			this.webBrowserInfo.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowserInfo.Name = "webBrowserInfo";
			this.webBrowserInfo.ScriptErrorsSuppressed = true;
			this.webBrowserInfo.Size = new System.Drawing.Size(375, 292);
			this.webBrowserInfo.TabIndex = 14;
			this.webBrowserInfo.WebBrowserShortcutsEnabled = false;
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.tabPageRRQualLaps);
			this.tabControl2.Controls.Add(this.tabPageRRRaceLaps);
			this.tabControl2.Controls.Add(this.tabPageRRRaceGraph);
			this.tabControl2.Controls.Add(this.tabPageRRGapsTable);
			this.tabControl2.Controls.Add(this.tabPageRRGapsChart);
			this.tabControl2.Controls.Add(this.tabPageRRPosChart);
			this.tabControl2.Controls.Add(this.tabPageLapByLap);
			this.tabControl2.Controls.Add(this.tabPageFastestLaps);
			this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl2.ImageList = this.imageList1;
			this.tabControl2.Location = new System.Drawing.Point(0, 0);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(1002, 333);
			this.tabControl2.TabIndex = 8;
			this.tabControl2.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl2_Selected);
			// 
			// tabPageRRQualLaps
			// 
			this.tabPageRRQualLaps.Controls.Add(this.gridQualLaps);
			this.tabPageRRQualLaps.ImageKey = "Table";
			this.tabPageRRQualLaps.Location = new System.Drawing.Point(4, 23);
			this.tabPageRRQualLaps.Name = "tabPageRRQualLaps";
			this.tabPageRRQualLaps.Size = new System.Drawing.Size(994, 306);
			this.tabPageRRQualLaps.TabIndex = 4;
			this.tabPageRRQualLaps.Text = "Qual. laptimes";
			this.tabPageRRQualLaps.UseVisualStyleBackColor = true;
			// 
			// gridQualLaps
			// 
			this.gridQualLaps.DefaultHeight = 16;
			this.gridQualLaps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridQualLaps.FixedColumns = 1;
			this.gridQualLaps.Location = new System.Drawing.Point(0, 0);
			this.gridQualLaps.Name = "gridQualLaps";
			this.gridQualLaps.OptimizeMode = SourceGrid.CellOptimizeMode.ForColumns;
			this.gridQualLaps.SelectionMode = SourceGrid.GridSelectionMode.Row;
			this.gridQualLaps.Size = new System.Drawing.Size(994, 306);
			this.gridQualLaps.TabIndex = 13;
			this.gridQualLaps.TabStop = true;
			this.gridQualLaps.ToolTipText = "";
			// 
			// tabPageRRRaceLaps
			// 
			this.tabPageRRRaceLaps.ContextMenuStrip = this.contextMenuLapCell;
			this.tabPageRRRaceLaps.Controls.Add(this.gridRaceLaps);
			this.tabPageRRRaceLaps.ImageKey = "Table";
			this.tabPageRRRaceLaps.Location = new System.Drawing.Point(4, 23);
			this.tabPageRRRaceLaps.Name = "tabPageRRRaceLaps";
			this.tabPageRRRaceLaps.Size = new System.Drawing.Size(994, 306);
			this.tabPageRRRaceLaps.TabIndex = 0;
			this.tabPageRRRaceLaps.Text = "Race laptimes";
			this.tabPageRRRaceLaps.UseVisualStyleBackColor = true;
			// 
			// contextMenuLapCell
			// 
			this.contextMenuLapCell.Name = "contextMenuLapCell";
			this.contextMenuLapCell.Size = new System.Drawing.Size(61, 4);
			this.contextMenuLapCell.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuLapCell_Opening);
			this.contextMenuLapCell.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuLapCell_Closing);
			// 
			// gridRaceLaps
			// 
			this.gridRaceLaps.DefaultHeight = 16;
			this.gridRaceLaps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridRaceLaps.Location = new System.Drawing.Point(0, 0);
			this.gridRaceLaps.Name = "gridRaceLaps";
			this.gridRaceLaps.OptimizeMode = SourceGrid.CellOptimizeMode.ForColumns;
			this.gridRaceLaps.SelectionMode = SourceGrid.GridSelectionMode.Row;
			this.gridRaceLaps.Size = new System.Drawing.Size(994, 306);
			this.gridRaceLaps.TabIndex = 13;
			this.gridRaceLaps.TabStop = true;
			this.gridRaceLaps.ToolTipText = "";
			// 
			// tabPageRRRaceGraph
			// 
			this.tabPageRRRaceGraph.Controls.Add(this.panel2);
			this.tabPageRRRaceGraph.Controls.Add(this.toolStripZoomLaptimes);
			this.tabPageRRRaceGraph.ImageKey = "Graph";
			this.tabPageRRRaceGraph.Location = new System.Drawing.Point(4, 23);
			this.tabPageRRRaceGraph.Name = "tabPageRRRaceGraph";
			this.tabPageRRRaceGraph.Size = new System.Drawing.Size(994, 306);
			this.tabPageRRRaceGraph.TabIndex = 3;
			this.tabPageRRRaceGraph.Text = "Race laptimes";
			this.tabPageRRRaceGraph.UseVisualStyleBackColor = true;
			// 
			// panel2
			// 
			this.panel2.AutoScroll = true;
			this.panel2.Controls.Add(this.pictureBoxLaptimesGraph);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(46, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(948, 306);
			this.panel2.TabIndex = 11;
			// 
			// pictureBoxLaptimesGraph
			// 
			this.pictureBoxLaptimesGraph.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pictureBoxLaptimesGraph.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureBoxLaptimesGraph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxLaptimesGraph.ErrorImage = null;
			this.pictureBoxLaptimesGraph.InitialImage = null;
			this.pictureBoxLaptimesGraph.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxLaptimesGraph.Name = "pictureBoxLaptimesGraph";
			this.pictureBoxLaptimesGraph.Size = new System.Drawing.Size(773, 153);
			this.pictureBoxLaptimesGraph.TabIndex = 1;
			this.pictureBoxLaptimesGraph.TabStop = false;
			this.pictureBoxLaptimesGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxLaptimesGraph_MouseMove);
			this.pictureBoxLaptimesGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxLaptimesGraph_MouseDown);
			this.pictureBoxLaptimesGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxLaptimesGraph_Paint);
			this.pictureBoxLaptimesGraph.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxLaptimesGraph_MouseUp);
			// 
			// toolStripZoomLaptimes
			// 
			this.toolStripZoomLaptimes.Dock = System.Windows.Forms.DockStyle.Left;
			this.toolStripZoomLaptimes.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripZoomLaptimes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripLabel1,
									this.toolStripSeparator4,
									this.toolStripButton9,
									this.toolStripButton2,
									this.toolStripButton3,
									this.toolStripButton4,
									this.toolStripButton5,
									this.toolStripButton6,
									this.toolStripButton7,
									this.toolStripButton1,
									this.toolStripButton10,
									this.toolStripButton11});
			this.toolStripZoomLaptimes.Location = new System.Drawing.Point(0, 0);
			this.toolStripZoomLaptimes.Name = "toolStripZoomLaptimes";
			this.toolStripZoomLaptimes.Size = new System.Drawing.Size(46, 306);
			this.toolStripZoomLaptimes.Stretch = true;
			this.toolStripZoomLaptimes.TabIndex = 9;
			this.toolStripZoomLaptimes.Text = "toolStrip1";
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(43, 13);
			this.toolStripLabel1.Text = "Zoom";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(43, 6);
			// 
			// tabPageRRGapsTable
			// 
			this.tabPageRRGapsTable.Controls.Add(this.listViewGapsTable);
			this.tabPageRRGapsTable.Controls.Add(this.grid1);
			this.tabPageRRGapsTable.ImageKey = "Table";
			this.tabPageRRGapsTable.Location = new System.Drawing.Point(4, 23);
			this.tabPageRRGapsTable.Name = "tabPageRRGapsTable";
			this.tabPageRRGapsTable.Size = new System.Drawing.Size(994, 306);
			this.tabPageRRGapsTable.TabIndex = 6;
			this.tabPageRRGapsTable.Text = "Gaps";
			this.tabPageRRGapsTable.UseVisualStyleBackColor = true;
			// 
			// listViewGapsTable
			// 
			this.listViewGapsTable.BackColor = System.Drawing.Color.AliceBlue;
			this.listViewGapsTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewGapsTable.FullRowSelect = true;
			this.listViewGapsTable.GridLines = true;
			this.listViewGapsTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewGapsTable.Location = new System.Drawing.Point(0, 0);
			this.listViewGapsTable.Name = "listViewGapsTable";
			this.listViewGapsTable.Size = new System.Drawing.Size(994, 306);
			this.listViewGapsTable.TabIndex = 0;
			this.listViewGapsTable.UseCompatibleStateImageBehavior = false;
			this.listViewGapsTable.View = System.Windows.Forms.View.Details;
			// 
			// grid1
			// 
			this.grid1.Location = new System.Drawing.Point(0, 144);
			this.grid1.Name = "grid1";
			this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
			this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
			this.grid1.Size = new System.Drawing.Size(997, 35);
			this.grid1.TabIndex = 1;
			this.grid1.TabStop = true;
			this.grid1.ToolTipText = "";
			// 
			// tabPageRRGapsChart
			// 
			this.tabPageRRGapsChart.Controls.Add(this.panel3);
			this.tabPageRRGapsChart.Controls.Add(this.toolStripZoomGaps);
			this.tabPageRRGapsChart.ImageKey = "Graph";
			this.tabPageRRGapsChart.Location = new System.Drawing.Point(4, 23);
			this.tabPageRRGapsChart.Name = "tabPageRRGapsChart";
			this.tabPageRRGapsChart.Size = new System.Drawing.Size(994, 306);
			this.tabPageRRGapsChart.TabIndex = 5;
			this.tabPageRRGapsChart.Text = "Gaps";
			this.tabPageRRGapsChart.UseVisualStyleBackColor = true;
			// 
			// panel3
			// 
			this.panel3.AutoScroll = true;
			this.panel3.Controls.Add(this.pictureBoxGapsChart);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(46, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(948, 306);
			this.panel3.TabIndex = 9;
			// 
			// toolStripZoomGaps
			// 
			this.toolStripZoomGaps.Dock = System.Windows.Forms.DockStyle.Left;
			this.toolStripZoomGaps.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripZoomGaps.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripLabelZoom,
									this.toolStripSeparator,
									this.toolStripButton8,
									this.toolStripButtonZoom150,
									this.toolStripButtonZoom200,
									this.toolStripButtonZoom250,
									this.toolStripButtonZoom300,
									this.toolStripButtonZoom400,
									this.toolStripButtonZoom500,
									this.toolStripButtonZoom750,
									this.toolStripButtonZoom1000,
									this.toolStripButtonZoom1500});
			this.toolStripZoomGaps.Location = new System.Drawing.Point(0, 0);
			this.toolStripZoomGaps.Name = "toolStripZoomGaps";
			this.toolStripZoomGaps.Size = new System.Drawing.Size(46, 306);
			this.toolStripZoomGaps.Stretch = true;
			this.toolStripZoomGaps.TabIndex = 8;
			this.toolStripZoomGaps.Text = "toolStrip1";
			// 
			// toolStripLabelZoom
			// 
			this.toolStripLabelZoom.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.toolStripLabelZoom.Name = "toolStripLabelZoom";
			this.toolStripLabelZoom.Size = new System.Drawing.Size(43, 13);
			this.toolStripLabelZoom.Text = "Zoom";
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			this.toolStripSeparator.Size = new System.Drawing.Size(43, 6);
			// 
			// tabPageRRPosChart
			// 
			this.tabPageRRPosChart.Controls.Add(this.pictureBoxPositions);
			this.tabPageRRPosChart.ImageKey = "Graph";
			this.tabPageRRPosChart.Location = new System.Drawing.Point(4, 23);
			this.tabPageRRPosChart.Name = "tabPageRRPosChart";
			this.tabPageRRPosChart.Size = new System.Drawing.Size(994, 306);
			this.tabPageRRPosChart.TabIndex = 1;
			this.tabPageRRPosChart.Text = "Positions";
			this.tabPageRRPosChart.UseVisualStyleBackColor = true;
			// 
			// tabPageLapByLap
			// 
			this.tabPageLapByLap.BackColor = System.Drawing.Color.Transparent;
			this.tabPageLapByLap.Controls.Add(this.webBrowserLapByLap);
			this.tabPageLapByLap.ImageKey = "List";
			this.tabPageLapByLap.Location = new System.Drawing.Point(4, 23);
			this.tabPageLapByLap.Name = "tabPageLapByLap";
			this.tabPageLapByLap.Size = new System.Drawing.Size(994, 306);
			this.tabPageLapByLap.TabIndex = 8;
			this.tabPageLapByLap.Text = "Lap by Lap";
			this.tabPageLapByLap.UseVisualStyleBackColor = true;
			// 
			// webBrowserLapByLap
			// 
			this.webBrowserLapByLap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowserLapByLap.Location = new System.Drawing.Point(0, 0);
			this.webBrowserLapByLap.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowserLapByLap.Name = "webBrowserLapByLap";
			this.webBrowserLapByLap.Size = new System.Drawing.Size(994, 306);
			this.webBrowserLapByLap.TabIndex = 0;
			this.webBrowserLapByLap.WebBrowserShortcutsEnabled = false;
			// 
			// tabPageFastestLaps
			// 
			this.tabPageFastestLaps.Controls.Add(this.gridFastestLaps);
			this.tabPageFastestLaps.Controls.Add(this.label1);
			this.tabPageFastestLaps.ImageKey = "Stats";
			this.tabPageFastestLaps.Location = new System.Drawing.Point(4, 23);
			this.tabPageFastestLaps.Name = "tabPageFastestLaps";
			this.tabPageFastestLaps.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageFastestLaps.Size = new System.Drawing.Size(994, 306);
			this.tabPageFastestLaps.TabIndex = 7;
			this.tabPageFastestLaps.Text = "Miscellaneous";
			this.tabPageFastestLaps.UseVisualStyleBackColor = true;
			// 
			// gridFastestLaps
			// 
			this.gridFastestLaps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left)));
			this.gridFastestLaps.Location = new System.Drawing.Point(7, 20);
			this.gridFastestLaps.Name = "gridFastestLaps";
			this.gridFastestLaps.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
			this.gridFastestLaps.SelectionMode = SourceGrid.GridSelectionMode.Row;
			this.gridFastestLaps.Size = new System.Drawing.Size(401, 279);
			this.gridFastestLaps.TabIndex = 0;
			this.gridFastestLaps.TabStop = true;
			this.gridFastestLaps.ToolTipText = "";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Fastest laps";
			// 
			// deleteDriverToolStripMenuItem
			// 
			this.deleteDriverToolStripMenuItem.Image = global::Brarelor.Properties.Resources.DeleteHS;
			this.deleteDriverToolStripMenuItem.Name = "deleteDriverToolStripMenuItem";
			this.deleteDriverToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			this.deleteDriverToolStripMenuItem.Text = "Delete driver(s)";
			this.deleteDriverToolStripMenuItem.Click += new System.EventHandler(this.deleteDriverToolStripMenuItem_Click);
			// 
			// penalizeToolStripMenuItem
			// 
			this.penalizeToolStripMenuItem.Image = global::Brarelor.Properties.Resources.Flag_redHS;
			this.penalizeToolStripMenuItem.Name = "penalizeToolStripMenuItem";
			this.penalizeToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			this.penalizeToolStripMenuItem.Text = "Penalize";
			this.penalizeToolStripMenuItem.Click += new System.EventHandler(this.penalizeToolStripMenuItem_Click);
			// 
			// disqualifyToolStripMenuItem
			// 
			this.disqualifyToolStripMenuItem.Image = global::Brarelor.Properties.Resources.Flag_blackHS;
			this.disqualifyToolStripMenuItem.Name = "disqualifyToolStripMenuItem";
			this.disqualifyToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
			this.disqualifyToolStripMenuItem.Text = "Disqualify";
			this.disqualifyToolStripMenuItem.Click += new System.EventHandler(this.disqualifyToolStripMenuItem_Click);
			// 
			// toolStripButton9
			// 
			this.toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton9.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton9.Image")));
			this.toolStripButton9.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton9.Name = "toolStripButton9";
			this.toolStripButton9.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton9.Text = "Fit";
			this.toolStripButton9.Click += new System.EventHandler(this.toolStripButton9_Click);
			// 
			// toolStripButton2
			// 
			this.toolStripButton2.CheckOnClick = true;
			this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
			this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton2.Name = "toolStripButton2";
			this.toolStripButton2.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton2.Text = "150%";
			this.toolStripButton2.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom150_Click);
			// 
			// toolStripButton3
			// 
			this.toolStripButton3.CheckOnClick = true;
			this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
			this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton3.Name = "toolStripButton3";
			this.toolStripButton3.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton3.Text = "200%";
			this.toolStripButton3.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom200_Click);
			// 
			// toolStripButton4
			// 
			this.toolStripButton4.CheckOnClick = true;
			this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
			this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton4.Name = "toolStripButton4";
			this.toolStripButton4.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton4.Text = "250%";
			this.toolStripButton4.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom250_Click);
			// 
			// toolStripButton5
			// 
			this.toolStripButton5.CheckOnClick = true;
			this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
			this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton5.Name = "toolStripButton5";
			this.toolStripButton5.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton5.Text = "300%";
			this.toolStripButton5.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom300_Click);
			// 
			// toolStripButton6
			// 
			this.toolStripButton6.CheckOnClick = true;
			this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
			this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton6.Name = "toolStripButton6";
			this.toolStripButton6.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton6.Text = "400%";
			this.toolStripButton6.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom400_Click);
			// 
			// toolStripButton7
			// 
			this.toolStripButton7.CheckOnClick = true;
			this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
			this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton7.Name = "toolStripButton7";
			this.toolStripButton7.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton7.Text = "500%";
			this.toolStripButton7.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom500_Click);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.CheckOnClick = true;
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton1.Text = "750%";
			this.toolStripButton1.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom750_Click);
			// 
			// toolStripButton10
			// 
			this.toolStripButton10.CheckOnClick = true;
			this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton10.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton10.Image")));
			this.toolStripButton10.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton10.Name = "toolStripButton10";
			this.toolStripButton10.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton10.Text = "1000%";
			this.toolStripButton10.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom1000_Click);
			// 
			// toolStripButton11
			// 
			this.toolStripButton11.CheckOnClick = true;
			this.toolStripButton11.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton11.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton11.Image")));
			this.toolStripButton11.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton11.Name = "toolStripButton11";
			this.toolStripButton11.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton11.Text = "1500%";
			this.toolStripButton11.Click += new System.EventHandler(this.toolStripButtonLaptimesZoom1500_Click);
			// 
			// pictureBoxGapsChart
			// 
			this.pictureBoxGapsChart.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pictureBoxGapsChart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureBoxGapsChart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxGapsChart.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxGapsChart.Name = "pictureBoxGapsChart";
			this.pictureBoxGapsChart.Size = new System.Drawing.Size(583, 168);
			this.pictureBoxGapsChart.TabIndex = 6;
			this.pictureBoxGapsChart.TabStop = false;
			this.pictureBoxGapsChart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxGapsChart_MouseMove);
			this.pictureBoxGapsChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxGapsChart_MouseDown);
			this.pictureBoxGapsChart.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxGapsChart_Paint);
			this.pictureBoxGapsChart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxGapsChart_MouseUp);
			// 
			// toolStripButton8
			// 
			this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton8.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton8.Image")));
			this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton8.Name = "toolStripButton8";
			this.toolStripButton8.Size = new System.Drawing.Size(43, 19);
			this.toolStripButton8.Text = "Fit";
			this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
			// 
			// toolStripButtonZoom150
			// 
			this.toolStripButtonZoom150.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom150.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom150.Image")));
			this.toolStripButtonZoom150.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom150.Name = "toolStripButtonZoom150";
			this.toolStripButtonZoom150.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom150.Text = "150%";
			this.toolStripButtonZoom150.Click += new System.EventHandler(this.toolStripButtonGapsZoom150_Click);
			// 
			// toolStripButtonZoom200
			// 
			this.toolStripButtonZoom200.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom200.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom200.Image")));
			this.toolStripButtonZoom200.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom200.Name = "toolStripButtonZoom200";
			this.toolStripButtonZoom200.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom200.Text = "200%";
			this.toolStripButtonZoom200.Click += new System.EventHandler(this.toolStripButtonGapsZoom200_Click);
			// 
			// toolStripButtonZoom250
			// 
			this.toolStripButtonZoom250.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom250.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom250.Image")));
			this.toolStripButtonZoom250.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom250.Name = "toolStripButtonZoom250";
			this.toolStripButtonZoom250.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom250.Text = "250%";
			this.toolStripButtonZoom250.Click += new System.EventHandler(this.toolStripButtonGapsZoom250_Click);
			// 
			// toolStripButtonZoom300
			// 
			this.toolStripButtonZoom300.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom300.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom300.Image")));
			this.toolStripButtonZoom300.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom300.Name = "toolStripButtonZoom300";
			this.toolStripButtonZoom300.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom300.Text = "300%";
			this.toolStripButtonZoom300.Click += new System.EventHandler(this.toolStripButtonGapsZoom300_Click);
			// 
			// toolStripButtonZoom400
			// 
			this.toolStripButtonZoom400.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom400.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom400.Image")));
			this.toolStripButtonZoom400.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom400.Name = "toolStripButtonZoom400";
			this.toolStripButtonZoom400.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom400.Text = "400%";
			this.toolStripButtonZoom400.Click += new System.EventHandler(this.toolStripButtonGapsZoom400_Click);
			// 
			// toolStripButtonZoom500
			// 
			this.toolStripButtonZoom500.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom500.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom500.Image")));
			this.toolStripButtonZoom500.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom500.Name = "toolStripButtonZoom500";
			this.toolStripButtonZoom500.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom500.Text = "500%";
			this.toolStripButtonZoom500.Click += new System.EventHandler(this.toolStripButtonGapsZoom500_Click);
			// 
			// toolStripButtonZoom750
			// 
			this.toolStripButtonZoom750.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom750.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom750.Image")));
			this.toolStripButtonZoom750.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom750.Name = "toolStripButtonZoom750";
			this.toolStripButtonZoom750.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom750.Text = "750%";
			this.toolStripButtonZoom750.Click += new System.EventHandler(this.toolStripButtonGapsZoom750_Click);
			// 
			// toolStripButtonZoom1000
			// 
			this.toolStripButtonZoom1000.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom1000.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom1000.Image")));
			this.toolStripButtonZoom1000.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom1000.Name = "toolStripButtonZoom1000";
			this.toolStripButtonZoom1000.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom1000.Text = "1000%";
			this.toolStripButtonZoom1000.Click += new System.EventHandler(this.toolStripButtonGapsZoom1000_Click);
			// 
			// toolStripButtonZoom1500
			// 
			this.toolStripButtonZoom1500.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonZoom1500.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoom1500.Image")));
			this.toolStripButtonZoom1500.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoom1500.Name = "toolStripButtonZoom1500";
			this.toolStripButtonZoom1500.Size = new System.Drawing.Size(43, 19);
			this.toolStripButtonZoom1500.Text = "1500%";
			this.toolStripButtonZoom1500.Click += new System.EventHandler(this.toolStripButtonGapsZoom1500_Click);
			// 
			// pictureBoxPositions
			// 
			this.pictureBoxPositions.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pictureBoxPositions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxPositions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxPositions.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxPositions.Name = "pictureBoxPositions";
			this.pictureBoxPositions.Size = new System.Drawing.Size(994, 306);
			this.pictureBoxPositions.TabIndex = 0;
			this.pictureBoxPositions.TabStop = false;
			this.pictureBoxPositions.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxPositions_Paint);
			// 
			// toolStripButtonSecondRaceReport
			// 
			this.toolStripButtonSecondRaceReport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSecondRaceReport.Image")));
			this.toolStripButtonSecondRaceReport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSecondRaceReport.Name = "toolStripButtonSecondRaceReport";
			this.toolStripButtonSecondRaceReport.Size = new System.Drawing.Size(104, 22);
			this.toolStripButtonSecondRaceReport.Text = "Race #2 Report";
			this.toolStripButtonSecondRaceReport.Visible = false;
			this.toolStripButtonSecondRaceReport.Click += new System.EventHandler(this.toolStripButtonSecondRaceReport_Click);
			// 
			// toolStripDropDownButton1
			// 
			this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.startPositionToolStripMenuItem,
									this.finishPositionToolStripMenuItem,
									this.positionsWonToolStripMenuItem,
									this.teamToolStripMenuItem,
									this.carToolStripMenuItem,
									this.carClassToolStripMenuItem,
									this.lapsToolStripMenuItem,
									this.raceTimeToolStripMenuItem,
									this.gapToolStripMenuItem,
									this.fastestLapToolStripMenuItem,
									this.qualificationLaptimeToolStripMenuItem,
									this.qualDiffToolStripMenuItem,
									this.overtakesToolStripMenuItem,
									this.averageSpeedToolStripMenuItem,
									this.lapsLedToolStripMenuItem,
									this.pitStopsToolStripMenuItem,
									this.ballastToolStripMenuItem,
									this.penaltyToolStripMenuItem});
			this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
			this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			this.toolStripDropDownButton1.Size = new System.Drawing.Size(76, 22);
			this.toolStripDropDownButton1.Text = "Columns";
			// 
			// startPositionToolStripMenuItem
			// 
			this.startPositionToolStripMenuItem.CheckOnClick = true;
			this.startPositionToolStripMenuItem.Name = "startPositionToolStripMenuItem";
			this.startPositionToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.startPositionToolStripMenuItem.Text = "Start position";
			this.startPositionToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// finishPositionToolStripMenuItem
			// 
			this.finishPositionToolStripMenuItem.CheckOnClick = true;
			this.finishPositionToolStripMenuItem.Name = "finishPositionToolStripMenuItem";
			this.finishPositionToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.finishPositionToolStripMenuItem.Text = "Finish position";
			this.finishPositionToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// positionsWonToolStripMenuItem
			// 
			this.positionsWonToolStripMenuItem.CheckOnClick = true;
			this.positionsWonToolStripMenuItem.Name = "positionsWonToolStripMenuItem";
			this.positionsWonToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.positionsWonToolStripMenuItem.Text = "Position change";
			this.positionsWonToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// teamToolStripMenuItem
			// 
			this.teamToolStripMenuItem.CheckOnClick = true;
			this.teamToolStripMenuItem.Name = "teamToolStripMenuItem";
			this.teamToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.teamToolStripMenuItem.Text = "Team";
			this.teamToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// carToolStripMenuItem
			// 
			this.carToolStripMenuItem.CheckOnClick = true;
			this.carToolStripMenuItem.Name = "carToolStripMenuItem";
			this.carToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.carToolStripMenuItem.Text = "Car";
			this.carToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// carClassToolStripMenuItem
			// 
			this.carClassToolStripMenuItem.CheckOnClick = true;
			this.carClassToolStripMenuItem.Name = "carClassToolStripMenuItem";
			this.carClassToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.carClassToolStripMenuItem.Text = "Car class";
			this.carClassToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// lapsToolStripMenuItem
			// 
			this.lapsToolStripMenuItem.CheckOnClick = true;
			this.lapsToolStripMenuItem.Name = "lapsToolStripMenuItem";
			this.lapsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.lapsToolStripMenuItem.Text = "Laps";
			this.lapsToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// raceTimeToolStripMenuItem
			// 
			this.raceTimeToolStripMenuItem.CheckOnClick = true;
			this.raceTimeToolStripMenuItem.Name = "raceTimeToolStripMenuItem";
			this.raceTimeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.raceTimeToolStripMenuItem.Text = "Race time";
			this.raceTimeToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// gapToolStripMenuItem
			// 
			this.gapToolStripMenuItem.CheckOnClick = true;
			this.gapToolStripMenuItem.Name = "gapToolStripMenuItem";
			this.gapToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.gapToolStripMenuItem.Text = "Gap";
			this.gapToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// fastestLapToolStripMenuItem
			// 
			this.fastestLapToolStripMenuItem.CheckOnClick = true;
			this.fastestLapToolStripMenuItem.Name = "fastestLapToolStripMenuItem";
			this.fastestLapToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.fastestLapToolStripMenuItem.Text = "Fastest lap";
			this.fastestLapToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// qualificationLaptimeToolStripMenuItem
			// 
			this.qualificationLaptimeToolStripMenuItem.CheckOnClick = true;
			this.qualificationLaptimeToolStripMenuItem.Name = "qualificationLaptimeToolStripMenuItem";
			this.qualificationLaptimeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.qualificationLaptimeToolStripMenuItem.Text = "Qualification laptime";
			this.qualificationLaptimeToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// qualDiffToolStripMenuItem
			// 
			this.qualDiffToolStripMenuItem.CheckOnClick = true;
			this.qualDiffToolStripMenuItem.Name = "qualDiffToolStripMenuItem";
			this.qualDiffToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.qualDiffToolStripMenuItem.Text = "Qualification difference";
			this.qualDiffToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// overtakesToolStripMenuItem
			// 
			this.overtakesToolStripMenuItem.CheckOnClick = true;
			this.overtakesToolStripMenuItem.Name = "overtakesToolStripMenuItem";
			this.overtakesToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.overtakesToolStripMenuItem.Text = "Overtakes";
			this.overtakesToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// averageSpeedToolStripMenuItem
			// 
			this.averageSpeedToolStripMenuItem.CheckOnClick = true;
			this.averageSpeedToolStripMenuItem.Name = "averageSpeedToolStripMenuItem";
			this.averageSpeedToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.averageSpeedToolStripMenuItem.Text = "Average speed";
			this.averageSpeedToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// lapsLedToolStripMenuItem
			// 
			this.lapsLedToolStripMenuItem.CheckOnClick = true;
			this.lapsLedToolStripMenuItem.Name = "lapsLedToolStripMenuItem";
			this.lapsLedToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.lapsLedToolStripMenuItem.Text = "Laps led";
			this.lapsLedToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// pitStopsToolStripMenuItem
			// 
			this.pitStopsToolStripMenuItem.CheckOnClick = true;
			this.pitStopsToolStripMenuItem.Name = "pitStopsToolStripMenuItem";
			this.pitStopsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.pitStopsToolStripMenuItem.Text = "Pit stops";
			this.pitStopsToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// ballastToolStripMenuItem
			// 
			this.ballastToolStripMenuItem.CheckOnClick = true;
			this.ballastToolStripMenuItem.Name = "ballastToolStripMenuItem";
			this.ballastToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.ballastToolStripMenuItem.Text = "Ballast";
			this.ballastToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// penaltyToolStripMenuItem
			// 
			this.penaltyToolStripMenuItem.CheckOnClick = true;
			this.penaltyToolStripMenuItem.Name = "penaltyToolStripMenuItem";
			this.penaltyToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.penaltyToolStripMenuItem.Text = "Penalty";
			this.penaltyToolStripMenuItem.Click += new System.EventHandler(this.columnToolStripMenuItem_Click);
			// 
			// grandPrixInfoToolStripMenuItem
			// 
			this.grandPrixInfoToolStripMenuItem.CheckOnClick = true;
			this.grandPrixInfoToolStripMenuItem.Image = global::Brarelor.Properties.Resources.eventlogInfo;
			this.grandPrixInfoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.grandPrixInfoToolStripMenuItem.Name = "grandPrixInfoToolStripMenuItem";
			this.grandPrixInfoToolStripMenuItem.Size = new System.Drawing.Size(76, 22);
			this.grandPrixInfoToolStripMenuItem.Text = "Info panel";
			this.grandPrixInfoToolStripMenuItem.Click += new System.EventHandler(this.grandPrixInfoToolStripMenuItem_CheckedChanged);
			// 
			// toolStripDropDownButton3
			// 
			this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.treatFirstLapAsFormationLapToolStripMenuItem,
									this.removeYearFromCarNumbersToolStripMenuItem});
			this.toolStripDropDownButton3.Image = global::Brarelor.Properties.Resources.EditTableHS;
			this.toolStripDropDownButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
			this.toolStripDropDownButton3.Size = new System.Drawing.Size(69, 22);
			this.toolStripDropDownButton3.Text = "Edit ...";
			// 
			// treatFirstLapAsFormationLapToolStripMenuItem
			// 
			this.treatFirstLapAsFormationLapToolStripMenuItem.Name = "treatFirstLapAsFormationLapToolStripMenuItem";
			this.treatFirstLapAsFormationLapToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
			this.treatFirstLapAsFormationLapToolStripMenuItem.Text = "Treat first lap as a formation lap";
			this.treatFirstLapAsFormationLapToolStripMenuItem.Click += new System.EventHandler(this.treatFirstLapAsFormationLapToolStripMenuItem_Click);
			// 
			// removeYearFromCarNumbersToolStripMenuItem
			// 
			this.removeYearFromCarNumbersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.digits1ToolStripMenuItem,
									this.digits2ToolStripMenuItem,
									this.digits4ToolStripMenuItem});
			this.removeYearFromCarNumbersToolStripMenuItem.Name = "removeYearFromCarNumbersToolStripMenuItem";
			this.removeYearFromCarNumbersToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
			this.removeYearFromCarNumbersToolStripMenuItem.Text = "Remove first digits from car numbers";
			// 
			// digits1ToolStripMenuItem
			// 
			this.digits1ToolStripMenuItem.Name = "digits1ToolStripMenuItem";
			this.digits1ToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
			this.digits1ToolStripMenuItem.Text = "1 digit";
			this.digits1ToolStripMenuItem.Click += new System.EventHandler(this.digitToolStripMenuItem_Click);
			// 
			// digits2ToolStripMenuItem
			// 
			this.digits2ToolStripMenuItem.Name = "digits2ToolStripMenuItem";
			this.digits2ToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
			this.digits2ToolStripMenuItem.Text = "2 digits";
			this.digits2ToolStripMenuItem.Click += new System.EventHandler(this.digitsToolStripMenuItem_Click);
			// 
			// digits4ToolStripMenuItem
			// 
			this.digits4ToolStripMenuItem.Name = "digits4ToolStripMenuItem";
			this.digits4ToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
			this.digits4ToolStripMenuItem.Text = "4 digits";
			this.digits4ToolStripMenuItem.Click += new System.EventHandler(this.digitsToolStripMenuItem1_Click);
			// 
			// toolStripDropDownButton2
			// 
			this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.cSVfileToolStripMenuItem,
									this.microsoftExcelToolStripMenuItem});
			this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
			this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
			this.toolStripDropDownButton2.Size = new System.Drawing.Size(142, 22);
			this.toolStripDropDownButton2.Text = "Export summary to ...";
			// 
			// cSVfileToolStripMenuItem
			// 
			this.cSVfileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cSVfileToolStripMenuItem.Image")));
			this.cSVfileToolStripMenuItem.Name = "cSVfileToolStripMenuItem";
			this.cSVfileToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.cSVfileToolStripMenuItem.Text = "CSV-file";
			this.cSVfileToolStripMenuItem.Click += new System.EventHandler(this.cSVfileToolStripMenuItem_Click);
			// 
			// microsoftExcelToolStripMenuItem
			// 
			this.microsoftExcelToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("microsoftExcelToolStripMenuItem.Image")));
			this.microsoftExcelToolStripMenuItem.Name = "microsoftExcelToolStripMenuItem";
			this.microsoftExcelToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.microsoftExcelToolStripMenuItem.Text = "Microsoft Excel";
			this.microsoftExcelToolStripMenuItem.Click += new System.EventHandler(this.microsoftExcelToolStripMenuItem_Click);
			// 
			// toolStripButtonExport
			// 
			this.toolStripButtonExport.Image = global::Brarelor.Properties.Resources.Disco;
			this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExport.Name = "toolStripButtonExport";
			this.toolStripButtonExport.Size = new System.Drawing.Size(94, 22);
			this.toolStripButtonExport.Text = "Web Report 1";
			this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
			// 
			// toolStripButtonExport2
			// 
			this.toolStripButtonExport2.Image = global::Brarelor.Properties.Resources.Disco;
			this.toolStripButtonExport2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExport2.Name = "toolStripButtonExport2";
			this.toolStripButtonExport2.Size = new System.Drawing.Size(94, 22);
			this.toolStripButtonExport2.Text = "Web Report 2";
			this.toolStripButtonExport2.Click += new System.EventHandler(this.toolStripButtonExport2_Click);
			// 
			// toolStripButtonClose
			// 
			this.toolStripButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClose.Image")));
			this.toolStripButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonClose.Name = "toolStripButtonClose";
			this.toolStripButtonClose.Size = new System.Drawing.Size(53, 22);
			this.toolStripButtonClose.Text = "Close";
			this.toolStripButtonClose.Click += new System.EventHandler(this.toolStripButtonClose_Click);
			// 
			// FormReport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(1006, 662);
			this.Controls.Add(this.toolStripContainer2);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(750, 550);
			this.Name = "FormReport";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "G";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.toolStripReport.ResumeLayout(false);
			this.toolStripReport.PerformLayout();
			this.toolStripContainer2.ContentPanel.ResumeLayout(false);
			this.toolStripContainer2.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer2.TopToolStripPanel.PerformLayout();
			this.toolStripContainer2.ResumeLayout(false);
			this.toolStripContainer2.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.contextMenuStripDriver.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.tabPageRRQualLaps.ResumeLayout(false);
			this.tabPageRRRaceLaps.ResumeLayout(false);
			this.tabPageRRRaceGraph.ResumeLayout(false);
			this.tabPageRRRaceGraph.PerformLayout();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLaptimesGraph)).EndInit();
			this.toolStripZoomLaptimes.ResumeLayout(false);
			this.toolStripZoomLaptimes.PerformLayout();
			this.tabPageRRGapsTable.ResumeLayout(false);
			this.tabPageRRGapsChart.ResumeLayout(false);
			this.tabPageRRGapsChart.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.toolStripZoomGaps.ResumeLayout(false);
			this.toolStripZoomGaps.PerformLayout();
			this.tabPageRRPosChart.ResumeLayout(false);
			this.tabPageLapByLap.ResumeLayout(false);
			this.tabPageFastestLaps.ResumeLayout(false);
			this.tabPageFastestLaps.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGapsChart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPositions)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		/// <summary>
		/// tabControl2_Selected checks whether this page is in tabControl2 to decide how to shift
		/// tab indexes.
		/// </summary>
		internal System.Windows.Forms.TabPage tabPageRRQualLaps;
		internal System.Windows.Forms.TabPage tabPageRRRaceLaps;
		internal System.Windows.Forms.TabPage tabPageRRRaceGraph;
		internal System.Windows.Forms.TabPage tabPageRRGapsTable;
		internal MyListView listViewGapsTable;
		internal System.Windows.Forms.TabPage tabPageRRGapsChart;
		internal System.Windows.Forms.TabPage tabPageRRPosChart;
		internal MyPictureBox pictureBoxPositions;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolStripReport;
		private System.Windows.Forms.ToolStripButton toolStripButtonExport;
		private System.Windows.Forms.ToolStripContainer toolStripContainer2;
		internal System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonClose;
		internal SourceGrid.Grid gridRaceLaps;
		/// <summary>
		/// While the menu is open, its Tag holds the clicked cell's Position; a pit toggle clears
		/// it.
		/// </summary>
		internal System.Windows.Forms.ContextMenuStrip contextMenuLapCell;
		internal SourceGrid.Grid gridQualLaps;
		internal SourceGrid.Grid gridDrivers;
		private SourceGrid.Grid grid1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripDriver;
		private System.Windows.Forms.ToolStripMenuItem deleteDriverToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem penalizeToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
		private System.Windows.Forms.ToolStripMenuItem startPositionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem finishPositionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem teamToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem carToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem carClassToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lapsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem raceTimeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gapToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fastestLapToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem qualificationLaptimeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem positionsWonToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lapsLedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem averageSpeedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pitStopsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem checkAllDriversToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uncheckAllDriverToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem penaltyToolStripMenuItem;
		private System.Windows.Forms.TabPage tabPageFastestLaps;
		internal SourceGrid.Grid gridFastestLaps;
		private System.Windows.Forms.ToolStripButton grandPrixInfoToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem overtakesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ballastToolStripMenuItem;
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.WebBrowser webBrowserInfo;
		private System.Windows.Forms.ToolStrip toolStripZoomLaptimes;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton toolStripButton2;
		private System.Windows.Forms.ToolStripButton toolStripButton3;
		private System.Windows.Forms.ToolStripButton toolStripButton4;
		private System.Windows.Forms.ToolStripButton toolStripButton5;
		private System.Windows.Forms.ToolStripButton toolStripButton6;
		private System.Windows.Forms.ToolStripButton toolStripButton7;
		private System.Windows.Forms.Panel panel3;
		internal MyPictureBox pictureBoxGapsChart;
		private System.Windows.Forms.ToolStrip toolStripZoomGaps;
		private System.Windows.Forms.ToolStripLabel toolStripLabelZoom;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom150;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom200;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom250;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom300;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom400;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom500;
		private System.Windows.Forms.Panel panel2;
		internal MyPictureBox pictureBoxLaptimesGraph;
		private System.Windows.Forms.ToolStripButton toolStripButton8;
		private System.Windows.Forms.ToolStripButton toolStripButton9;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom750;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom1000;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom1500;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.ToolStripButton toolStripButton10;
		private System.Windows.Forms.ToolStripButton toolStripButton11;
		private System.Windows.Forms.TabPage tabPageLapByLap;
		internal System.Windows.Forms.WebBrowser webBrowserLapByLap;
		private System.Windows.Forms.ToolStripButton toolStripButtonExport2;
		internal System.Windows.Forms.TabControl tabControl2;
		/// <summary>
		/// Hidden by default; toolStripButtonSecondRaceReport_Click shows it on the window it
		/// opens.
		/// </summary>
		internal System.Windows.Forms.ToolStripButton toolStripButtonSecondRaceReport;
		private System.Windows.Forms.ToolStripMenuItem qualDiffToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton2;
		private System.Windows.Forms.ToolStripMenuItem cSVfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem microsoftExcelToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton3;
		private System.Windows.Forms.ToolStripMenuItem treatFirstLapAsFormationLapToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeYearFromCarNumbersToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem digits1ToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem digits2ToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem digits4ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem disqualifyToolStripMenuItem;

		#endregion
	}
}
