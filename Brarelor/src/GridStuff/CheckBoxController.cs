/*
 * Grid checkbox controller for the driver list. Whenever a box changes, it rebuilds the report's
 * selected competitors from column 0 of each competitor row. It then redraws only the page
 * currently shown and leaves the other selection-dependent pages pending for later.
 */
using System;
using System.Collections.Generic;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using DevAge.Drawing;


namespace Brarelor.GridStuff
{
    class CheckBoxController : SourceGrid.Cells.Controllers.CheckBox
    {
        GrandPrixReport report;

        internal CheckBoxController(GrandPrixReport report)
            : base()
        {
            this.report = report;
        }

        public override void OnValueChanged(SourceGrid.CellContext sender, EventArgs e)
        {
            report.selectedCompetitors.Clear();
            // Rows 1 through competitorsCount inclusive are scanned, and row 0 is never read.
            // Cells that are not checkboxes are ignored.
            for (int i = 1; i <= this.report.grandPrix.competitorsCount; i++)
            {
                SourceGrid.Cells.CheckBox cb = report.form.gridDrivers[i, 0] as SourceGrid.Cells.CheckBox;
                if (cb != null)
                    if (cb.Checked.GetValueOrDefault() && cb.Checked.HasValue)
                        report.selectedCompetitors.Add(cb.Tag as Competitor);
            }
            
            // Every page that depends on the selection is marked, including default(ReportPage).
            // The current page is then moved to toUpdate so that Update redraws it at once, while
            // the rest stay pending.
            report.pendingUpdate = new List<ReportPage>(new ReportPage[] {
                default(ReportPage),
                ReportPage.Race,
                ReportPage.RaceGraph,
                ReportPage.Gaps,
                ReportPage.GapsGraph,
                ReportPage.PositionsGraph,
                ReportPage.LapByLap});
            report.pendingUpdate.Remove(report.currentReportPage);
            report.toUpdate.Add(report.currentReportPage);
            report.Update();
        }
    }
}
