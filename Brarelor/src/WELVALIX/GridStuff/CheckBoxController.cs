/*
 * Grid checkbox controller for the driver list of a grand prix report. Whenever a checkbox
 * changes, it rebuilds the report's selected competitors from every checked cell in column 0 and
 * marks the pages that depend on the selection for refresh: the current page goes straight to
 * toUpdate, the others are queued as pending.
 */
using SourceGrid.Cells.Controllers;
using SourceGrid;
using System;
using System.Collections.Generic;

namespace Brarelor.WELVALIX.GridStuff {
  internal class CheckBoxController : CheckBox {
    private readonly GrandPrixReport report;

    internal CheckBoxController(GrandPrixReport report) {
      this.report = report;
    }

    public override void OnValueChanged(CellContext sender, EventArgs e) {
      report.selectedCompetitors.Clear();
      // Row 0 is skipped; rows 1 to competitorsCount are read, and a checked cell's Tag holds its
      // Competitor.
      for (int r = 1; r <= report.grandPrix.competitorsCount; r++) {
        SourceGrid.Cells.CheckBox cell = report.form.gridDrivers[r, 0] as SourceGrid.Cells.CheckBox;
        if (cell != null) {
          if (cell.Checked == true) {
            report.selectedCompetitors.Add(((SourceGrid.Cells.Cell)cell).Tag as Competitor);
          }
        }
      }
      // Replaces any earlier pending list; default(ReportPage), the enum's zero value, is listed
      // with the other pages.
      report.pendingUpdate = new List<ReportPage>(
        new ReportPage[] { default(ReportPage), ReportPage.Race, ReportPage.RaceGraph, ReportPage.Gaps, ReportPage.GapsGraph, ReportPage.PositionsGraph, ReportPage.LapByLap });
      report.pendingUpdate.Remove(report.currentReportPage);
      report.toUpdate.Add(report.currentReportPage);
      report.Update();
    }
  }
}
