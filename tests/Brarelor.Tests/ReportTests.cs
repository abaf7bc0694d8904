using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	/// <summary>
	/// The report window as MainForm.OpenReport opens it, on a GT Legends race at Monza: Alice wins
	/// from pole, Bob is second, Dora retires after two laps with crash damage.
	/// </summary>
	public class ReportTests
	{
		[Fact]
		public void TablesShowTheGrandPrix()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				Assert.Equal(new[] { "Lap", "Smith", "Jones", "Black" }, Row(f.gridQualLaps, 0));
				Assert.Equal(new[] { "2", "1:45.250", "", "" }, Row(f.gridQualLaps, 2));
				Assert.Equal(new[] { "3", "1:45.500", "1:47.300", "" }, Row(f.gridRaceLaps, 3));
				Assert.Equal("1|Smith|+1.000|Jones|+2.000|Black", Text(f.listViewGapsTable.Items[0]));
				Assert.Equal("3|Smith|+2.300|Jones", Text(f.listViewGapsTable.Items[2]));
				// The fastest lap as it fell during the race.
				Assert.Equal(new[] { "1 Alice Smith 1:46.000", "2 Alice Smith 1:45.500", "2 Bob Jones 1:45.000" },
					Enumerable.Range(1, 3).Select(r => string.Join(" ", Row(f.gridFastestLaps, r).Take(3))));
				string[] header = Row(f.gridDrivers, 0);
				string[] dora = Row(f.gridDrivers, 3);
				// The enum member's description (FinishStatus.CrashDamage), which the setter leaves to it.
				Assert.Equal("Crash damage", dora[Array.IndexOf(header, "Race time")]);
				Assert.Equal("+1 lap", dora[Array.IndexOf(header, "Gap")]);
				Assert.Equal("+0:02.300", Row(f.gridDrivers, 2)[Array.IndexOf(header, "Gap")]);
				string lapByLap = f.GReport.GenerateLapByLap();
				Assert.Contains("<span class='comp2'>Dora Black</span> is out of race. Reason - Crash damage.", lapByLap);
				Assert.Contains("<span class='comp0'>Alice Smith</span> wins the race 2.300 sec ahead of <span class='comp1'>Bob Jones</span>", lapByLap);
			}
		}

		[Fact]
		public void CheckBoxesHighlightTheirDriversOnThePageShown()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				GrandPrix gp = f.GReport.grandPrix;
				f.tabControl2.SelectedTab = f.tabPageRRRaceLaps;
				((SourceGrid.Cells.CheckBox)f.gridDrivers[2, 0]).Checked = true;
				Assert.Equal(new[] { gp[1] }, f.GReport.selectedCompetitors);
				Assert.Equal(Color.Blue, f.gridRaceLaps[1, 2].View.ForeColor);
				Assert.Equal(SystemColors.WindowText, f.gridRaceLaps[1, 1].View.ForeColor);
				// A page left pending is brought up to date when its tab is shown.
				f.tabControl2.SelectedTab = f.tabPageRRGapsTable;
				ListViewItem lap1 = f.listViewGapsTable.Items[0];
				Assert.Equal(LegendColors.GetPrimaryColor(gp[1].colorIndex), lap1.SubItems[3].ForeColor);
				Assert.Equal(Color.Gray, lap1.SubItems[1].ForeColor);

				Menu(f, "Check all drivers").PerformClick();
				Assert.Equal(3, f.GReport.selectedCompetitors.Count);
				Menu(f, "Uncheck all driver").PerformClick();
				Assert.Empty(f.GReport.selectedCompetitors);
			}
		}

		[Fact]
		public void ZoomButtonsScaleTheLaptimesGraphAndFitRestoresIt()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				f.tabControl2.SelectedTab = f.tabPageRRRaceGraph;
				Control panel = f.pictureBoxLaptimesGraph.Parent;
				Item(f.tabPageRRRaceGraph, "200%").PerformClick();
				Application.DoEvents();
				Assert.Equal(panel.Height * 2, f.pictureBoxLaptimesGraph.Height);
				Item(f.tabPageRRRaceGraph, "Fit").PerformClick();
				Assert.Equal(panel.Height, f.pictureBoxLaptimesGraph.Height);
			}
		}

		[Fact]
		public void InfoPanelAndColumnsMenuSetTheOptions()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				bool info = DB.options.showInfoPanel;
				SplitContainer split = (SplitContainer)f.webBrowserInfo.Parent.Parent;
				try
				{
					Item(f, "Info panel").PerformClick();
					Assert.Equal(!info, DB.options.showInfoPanel);
					Assert.Equal(info, split.Panel2Collapsed);
					Item(f, "Car").PerformClick();
					Assert.False(DB.options.showCarColumn);
					Assert.DoesNotContain("Car", Row(f.gridDrivers, 0));
				}
				finally
				{
					Item(f, "Info panel").PerformClick();
					Item(f, "Car").PerformClick();
				}
				Assert.Equal(info, DB.options.showInfoPanel);
				Assert.Contains("GT40   #2012", Row(f.gridDrivers, 1));
			}
		}

		[Fact]
		public void PitToggleOnARaceLapCellCountsAPitStop()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				f.tabControl2.SelectedTab = f.tabPageRRRaceLaps;
				Competitor bob = f.GReport.grandPrix[1];
				// A lap number holds no lap: the menu stays shut.
				Assert.False(OpenMenu(f.gridRaceLaps, f.contextMenuLapCell, 2, 0));
				for (int toggle = 1; toggle >= 0; toggle--)
				{
					Assert.True(OpenMenu(f.gridRaceLaps, f.contextMenuLapCell, 2, 2));
					f.contextMenuLapCell.Items[0].PerformClick();
					f.contextMenuLapCell.Close();
					Assert.Equal(toggle == 1, bob[1].pit);
					Assert.Equal(toggle, bob.pitstops);
					Assert.Equal(toggle.ToString(), Row(f.gridDrivers, 2)[Array.IndexOf(Row(f.gridDrivers, 0), "Pit stops")]);
					Assert.Equal(toggle == 1, f.GReport.GenerateLapByLap().Contains("<span class='comp1'>Bob Jones</span> makes a pit-stop."));
				}
			}
		}

		[Fact]
		public void DeletedDriverLeavesThePages()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				Assert.True(OpenMenu(f.gridDrivers, f.gridDrivers.ContextMenuStrip, 3, 2));
				Menu(f, "Delete driver(s)").PerformClick();
				Assert.Equal(new[] { "Alice", "Bob" }, f.GReport.grandPrix.competitorItems.Select(c => c.driver.name.Split(' ')[0]));
				Assert.Equal(3, f.gridDrivers.RowsCount);
				Assert.Equal(new[] { "Lap", "Smith", "Jones" }, Row(f.gridRaceLaps, 0));
			}
		}

		[Fact]
		public void PenaltyFromItsDialogReordersTheResult()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				Penalize(f, 1, 5);
				GrandPrix gp = f.GReport.grandPrix;
				Assert.Equal("Bob Jones", gp.race.winner.driver.name);
				Assert.Equal(5, gp[1].penalty);
				string[] header = Row(f.gridDrivers, 0);
				Assert.Equal("5:22.000", Row(f.gridDrivers, 2)[Array.IndexOf(header, "Race time")]);
				Assert.Equal("+5 sec", Row(f.gridDrivers, 2)[Array.IndexOf(header, "Penalty")]);
			}
		}

		[Fact]
		public void DisqualifiedDriverFallsBehindEveryone()
		{
			// Eve finishes two laps down in less time than Bob, who inherits the win on the lead lap.
			using (FormReport f = MainForm.OpenReport(Monza(ConverterTests.Slot("Eve White", "Cobra", "0:01:45.000", "1:45.000"))))
			{
				Assert.True(OpenMenu(f.gridDrivers, f.gridDrivers.ContextMenuStrip, 1, 2));
				Menu(f, "Disqualify").PerformClick();
				GrandPrix gp = f.GReport.grandPrix;
				Assert.Equal(new[] { "Bob", "Dora", "Eve", "Alice" }, gp.competitorItems.Select(c => c.driver.name.Split(' ')[0]));
				Assert.Equal("Bob Jones", gp.race.winner.driver.name);
				string[] header = Row(f.gridDrivers, 0);
				Assert.Equal("DQ", Row(f.gridDrivers, 4)[Array.IndexOf(header, "Race time")]);
				Assert.Equal(new[] { "/", "+2 laps" }, new[] { 1, 3 }.Select(r => Row(f.gridDrivers, r)[Array.IndexOf(header, "Gap")]));
			}
		}

		[Fact]
		public void FirstLapAsFormationLapStartsTheRaceAtLapTwo()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				Penalize(f, 2, 5);
				Item(f, "Treat first lap as a formation lap").PerformClick();
				GrandPrix gp = f.GReport.grandPrix;
				// The race clock starts when the leader began lap 2, at 106 s.
				Assert.Equal(106.0, gp.firstLapOffset);
				Assert.Equal(2, gp.race.lapsCount);
				Assert.Equal(new[] { 106.0, 107.3 }, gp[1].raceLapItems.Select(l => Math.Round(l.time, 3)));
				Assert.Equal(new[] { 111.0 }, gp[2].raceLapItems.Select(l => l.time));
				string[] header = Row(f.gridDrivers, 0);
				Assert.Equal("3:31.000", Row(f.gridDrivers, 1)[Array.IndexOf(header, "Race time")]);
				// Bob's 5 s penalty counts once.
				Assert.Equal("3:38.300", Row(f.gridDrivers, 2)[Array.IndexOf(header, "Race time")]);
				Assert.Equal("+0:07.300", Row(f.gridDrivers, 2)[Array.IndexOf(header, "Gap")]);
				Assert.Equal(new[] { "Lap", "Smith", "Jones", "Black" }, Row(f.gridRaceLaps, 0));
				Assert.Equal(3, f.gridRaceLaps.RowsCount);
			}
		}

		[Fact]
		public void LeadingDigitsComeOffTheCarNumbers()
		{
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				// The shortest number has four digits: all four may not go.
				Assert.False(f.digits4ToolStripMenuItem.Enabled);
				f.digits2ToolStripMenuItem.PerformClick();
				Assert.Equal(new[] { "12", "07", "15" }, f.GReport.grandPrix.competitorItems.Select(c => c.carNumber));
				Assert.Contains("Cobra   #07", Row(f.gridDrivers, 2));
				Assert.False(f.digits2ToolStripMenuItem.Enabled);
				Assert.True(f.digits1ToolStripMenuItem.Enabled);
			}
		}

		[Fact]
		public void SecondRaceButtonOpensTheLinkedRace()
		{
			List<GrandPrix> pair = RacePair();
			using (FormReport race1 = MainForm.OpenReport(pair[0]))
			{
				Assert.True(race1.toolStripButtonSecondRaceReport.Available);
				race1.toolStripButtonSecondRaceReport.PerformClick();
				using (FormReport race2 = Application.OpenForms.OfType<FormReport>().Single(r => r.GReport.grandPrix == pair[1]))
				{
					Assert.Equal("Race #1 Report", race2.toolStripButtonSecondRaceReport.Text);
					Assert.DoesNotContain(race2.tabPageRRQualLaps, race2.tabControl2.TabPages.Cast<TabPage>());
					// Bob and Alice keep their colours; Carl, new in race 2, gets one of his own.
					Assert.Equal(new[] { 1, 0, 2 }, pair[1].competitorItems.Select(c => c.colorIndex));
					// Its first tab is the race table, which a check box then highlights.
					((SourceGrid.Cells.CheckBox)race2.gridDrivers[1, 0]).Checked = true;
					Assert.Equal(Color.Blue, race2.gridRaceLaps[1, 1].View.ForeColor);
					race2.tabControl2.SelectedTab = race2.tabPageRRPosChart;
					Assert.Equal(ReportPage.PositionsGraph, race2.GReport.currentReportPage);
				}
			}
		}

		[Fact]
		public void SummaryGoesToTheChosenCsvAndTheExcelFileAlike()
		{
			string chosen = Path.Combine(TestApp.TempDir(), "Summary.csv");
			string excel = Path.Combine(TestApp.Dir, "Summary.csv");
			using (FormReport f = MainForm.OpenReport(Monza()))
			{
				try
				{
					Answer(d => d.Text == "Save As", d => SaveAs(d, chosen));
					Item(f, "CSV-file").PerformClick();
					// Excel is not there to be started; the file is written all the same.
					Item(f, "Microsoft Excel").PerformClick();
					string[] lines = File.ReadAllLines(excel);
					Assert.StartsWith("Driver;Start;Finish;+/-;Car;", lines[0]);
					Assert.StartsWith("Dora Black;3;3;-;Cobra   #2015;Unknown;2;Crash damage;+1 lap;1:48.000;1:47.900;+0:02.650;", lines[3]);
					Assert.Equal(lines, File.ReadAllLines(chosen));
				}
				finally
				{
					File.Delete(excel);
				}
			}
		}

		[Fact]
		public void ExportResultsWritesXmlThatCommonFormat2ReadsBack()
		{
			List<GrandPrix> gps = new List<GrandPrix> { Monza(), RacePair()[1] };
			foreach (GrandPrix original in gps)
			{
				string dir = TestApp.TempDir();
				using (FormReport f = MainForm.OpenReport(original))
				{
					// A name typed without an extension gets the one the plug-in reads.
					Answer(d => d.Text == "Save As", d => SaveAs(d, Path.Combine(dir, "event")));
					Item(f, "Export results").PerformClick();
				}
				double length = original.track.length;
				// As at a fresh start, the tracks.csv track has no length of its own.
				original.track.length = -1;
				GrandPrix gp = Assert.Single(ConverterTests.Convert("CommonFormat2Converter", Path.Combine(dir, "event.cf.xml")));
				Assert.Equal(length, gp.track.length);
				Assert.Equal(original.competitorItems.Select(c => c.raceLapsCount), gp.competitorItems.Select(c => c.raceLapsCount));
				Assert.Equal(original.competitorItems.Select(c => c.driver.name), gp.competitorItems.Select(c => c.driver.name));
				Assert.Equal(original.race.winner.driver.name, gp.race.winner.driver.name);
				Assert.Equal(original[0].raceLapItems.Select(l => l.time), gp[0].raceLapItems.Select(l => l.time));
				Assert.Equal(original[0].qualLapItems.Select(l => l.time), gp[0].qualLapItems.Select(l => l.time));
				Assert.Equal(original.competitorItems.Select(c => c.didFinish), gp.competitorItems.Select(c => c.didFinish));
			}
			// Race 2 of the pair has no qualifying of its own.
			Assert.Equal(DateTime.MinValue, gps[1].qualification.start);
		}

		[Fact]
		public void BrareLorResultsButtonWritesEventPhpFromTheTemplate()
		{
			string dir = TestApp.TempDir();
			string desktop = TestApp.TempDir();
			ConverterTests.Write(dir, "DriverProfiles.txt", "# league\n~\nalias=Alice Smith\nrealname=Alice J. Smith\nteam=Red\nnick=ally\n~\nalias=default\nteam=Privateer\n");
			ConverterTests.Write(dir, "Template.txt", "<table>\n<!-- DriverSectionBegin --><tr><!-- Position -->|<!-- Driver -->|<!-- Team -->|<!-- RaceTime -->|<!-- Points -->|<!-- %Nick% --></tr>\n<!-- DriverSectionEnd --></table>");
			ConverterTests.Write(dir, "ButtonName.txt", "League results\n");
			ReportPlugin plugin = new BrareLorResults();
			plugin.SetWorkingDirectory(dir);
			string oldDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
			Plugins.exporters.Insert(0, plugin);
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
			try
			{
				using (FormReport f = MainForm.OpenReport(Monza()))
					Item(f, "League results").PerformClick();
			}
			finally
			{
				Plugins.exporters.Remove(plugin);
				Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", oldDesktop);
			}
			// Without Points.txt the 10-8-6 scale; Bob and Dora fall back to the default profile.
			Assert.Equal("<table>\n<tr>1|Alice J. Smith|Red|5:17.000|10|ally</tr>\n<tr>2|Bob Jones|Privateer|+0:02.300|8|</tr>\n" +
				"<tr>3|Dora Black|Privateer|Crash damage|6|</tr>\n</table>", File.ReadAllText(Path.Combine(desktop, "eventN.php")).TrimStart('\uFEFF'));
		}

		/// <summary>A plug-in that offers several actions, as a report plug-in DLL may.</summary>
		public class TwoActions : ReportPlugin
		{
			internal readonly List<string> done = new List<string>();
			public override string GetAboutInfo() { return ""; }
			public override string GetButtonCaption() { return "Two actions"; }
			public override ReportPluginCapabilities GetCapatibilities()
			{
				ReportPluginCapabilities caps = new ReportPluginCapabilities { supportMultipleActions = true };
				foreach (string name in new[] { "First", "Second" })
					caps.actions.Add(new ReportPluginActionInfo { name = name, action = c => done.Add(name + " " + c.grandPrix.track.name) });
				return caps;
			}
		}

		[Fact]
		public void PluginWithSeveralActionsGetsADropDownOfThem()
		{
			TwoActions plugin = new TwoActions();
			Plugins.exporters.Insert(0, plugin);
			try
			{
				using (FormReport f = MainForm.OpenReport(Monza()))
				{
					Assert.IsType<ToolStripDropDownButton>(Item(f, "Two actions"));
					Item(f, "Second").PerformClick();
				}
			}
			finally
			{
				Plugins.exporters.Remove(plugin);
			}
			Assert.Equal(new[] { "Second Monza" }, plugin.done);
		}

		[Fact]
		public void WebExportsStayOffWhileTheRaceHasNoWinner()
		{
			string dir = TestApp.TempDir();
			string race = ConverterTests.Write(dir, "2008_04_13_10_00_00_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/13 10:00:00", 5, "Monza",
				ConverterTests.Slot("Alice Smith", "GT40", "DNF", "1:46.000"), ConverterTests.Slot("Bob Jones", "Cobra", "DNF", "1:47.000")));
			using (FormReport f = MainForm.OpenReport(ConverterTests.Convert("GTLConverter", race)[0]))
			{
				Assert.Null(f.GReport.grandPrix.race.winner);
				Assert.False(Item(f, "Web Report 1").Enabled);
				Assert.False(Item(f, "Web Report 2").Enabled);
			}
		}

		/// <summary>The Monza logs: a qualifying and a race of three laps (with any more slots given); the cars carry four-digit numbers.</summary>
		private static GrandPrix Monza(params string[] moreRaceSlots)
		{
			string dir = TestApp.TempDir();
			string qual = ConverterTests.Write(dir, "2008_04_12_16_00_00_Qualify1.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:00:00", 5, "Monza",
				ConverterTests.Slot("Alice Smith", "GT40", "", "1:46.500", "1:45.250"), ConverterTests.Slot("Bob Jones", "Cobra", "", "1:45.900"),
				ConverterTests.Slot("Dora Black", "Cobra", "", "1:47.900")));
			string race = ConverterTests.Write(dir, "2008_04_12_16_21_50_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:21:50", 5, "Monza",
				new[] { Number(ConverterTests.Slot("Bob Jones", "Cobra", "0:05:19.300", "1:47.000", "1:45.000", "1:47.300"), "2007"),
				Number(ConverterTests.Slot("Alice Smith", "GT40", "0:05:17.000", "1:46.000", "1:45.500", "1:45.500"), "2012"),
				Number(ConverterTests.Slot("Dora Black", "Cobra", "DNF", "1:49.000", "1:48.000"), "2015") + "Reason=6\n" }.Concat(moreRaceSlots).ToArray()));
			return ConverterTests.Convert("GTLConverter", race, qual)[0];
		}

		private static string Number(string slot, string number)
		{
			return slot.Replace("VehicleNumber=7", "VehicleNumber=" + number);
		}

		/// <summary>RACE 07 at Anderstorp: a qualifying, race 1 and race 2, linked by the converter.</summary>
		private static List<GrandPrix> RacePair()
		{
			string dir = TestApp.TempDir();
			return ConverterTests.Convert("RaceConverter",
				ConverterTests.Write(dir, "2008_05_01_20_00_00_Qualify.txt", ConverterTests.SimBinLog("RACE 07", "2008/05/01 20:00:00", 3, "Anderstorp",
					ConverterTests.Slot("Alice", "320si", "", "1:32.000"), ConverterTests.Slot("Bob", "Leon", "", "1:31.500"))),
				ConverterTests.Write(dir, "2008_05_01_20_15_00_Race1.txt", ConverterTests.SimBinLog("RACE 07", "2008/05/01 20:15:00", 3, "Anderstorp",
					ConverterTests.Slot("Alice", "320si", "0:03:04.000", "1:32.000", "1:32.000"), ConverterTests.Slot("Bob", "Leon", "0:03:06.000", "1:33.000", "1:33.000"))),
				ConverterTests.Write(dir, "2008_05_01_20_45_00_Race2.txt", ConverterTests.SimBinLog("RACE 07", "2008/05/01 20:45:00", 3, "Anderstorp",
					ConverterTests.Slot("Alice", "320si", "0:03:05.000", "1:32.500", "1:32.500"), ConverterTests.Slot("Bob", "Leon", "0:03:03.000", "1:31.500", "1:31.500"),
					ConverterTests.Slot("Carl", "Leon", "0:03:09.000", "1:34.500", "1:34.500"))));
		}

		private static string[] Row(SourceGrid.Grid grid, int row)
		{
			return Enumerable.Range(0, grid.ColumnsCount).Select(c => grid[row, c] == null ? "" : grid[row, c].ToString()).ToArray();
		}

		private static string Text(ListViewItem item)
		{
			return string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
		}

		/// <summary>
		/// Right-clicks a cell as a user does (the grid selects its row and makes it the active cell),
		/// then opens the menu there; false when the menu's Opening handler keeps it shut.
		/// </summary>
		private static bool OpenMenu(SourceGrid.Grid grid, ContextMenuStrip menu, int row, int col)
		{
			MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
			Point p = new Point(-1, row * grid.DefaultHeight + 2);
			do
			{
				p.X++;
				mouseDown.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0) });
			}
			while (grid.Selection.IsEmpty() || grid.Selection.GetSelectionRegion().GetCellsPositions().First().Column != col);
			menu.Show(grid, p);
			return menu.Visible;
		}

		/// <summary>The toolbar or menu item with this text among the strips inside parent.</summary>
		private static ToolStripItem Item(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				ToolStripItem found = c is ToolStrip ? Item(((ToolStrip)c).Items, text) : Item(c, text);
				if (found != null)
					return found;
			}
			return null;
		}

		private static ToolStripItem Item(ToolStripItemCollection items, string text)
		{
			foreach (ToolStripItem item in items)
			{
				ToolStripItem found = item.Text == text ? item : item is ToolStripDropDownItem ? Item(((ToolStripDropDownItem)item).DropDownItems, text) : null;
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Gives the driver in this row of the drivers grid a penalty through its dialog.</summary>
		private static void Penalize(FormReport f, int row, int seconds)
		{
			Answer(d => d is Forms.FormEditPenalty, d => {
				((Forms.FormEditPenalty)d).devAgeNumericUpDownPenalty.Value = seconds;
				((Button)d.AcceptButton).PerformClick();
			});
			Assert.True(OpenMenu(f.gridDrivers, f.gridDrivers.ContextMenuStrip, row, 2));
			Menu(f, "Penalize").PerformClick();
		}

		/// <summary>An item of the drivers grid's context menu.</summary>
		private static ToolStripItem Menu(FormReport f, string text)
		{
			return Item(f.gridDrivers.ContextMenuStrip.Items, text);
		}

		/// <summary>Answers the next modal window that matches, once it is up.</summary>
		private static void Answer(Func<Form, bool> which, Action<Form> answer)
		{
			EventHandler idle = null;
			idle = delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(which);
				if (dialog == null)
					return;
				Application.Idle -= idle;
				answer(dialog);
			};
			Application.Idle += idle;
		}

		/// <summary>Types the name into a save dialog's file name box and presses Save.</summary>
		private static void SaveAs(Form dialog, string fileName)
		{
			dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = fileName;
			dialog.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
		}
	}
}
