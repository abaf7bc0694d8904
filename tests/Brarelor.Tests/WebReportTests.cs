using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using Brarelor.WELVALIX;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Brarelor.Tests
{
	/// <summary>
	/// The report window's "Web Report 1" and "Web Report 2" windows write a hand-made GT Legends
	/// grand prix (Alice wins, Bob second, Carl out after a lap) with the templates shipped in
	/// bin/app.
	/// </summary>
	public class WebReportTests
	{
		[Fact]
		public void WebReport1WritesThePagesAndGraphsAsChosen()
		{
			Options o = DB.options;
			int sort = o.exportRaceSort, number = o.exportRaceDriverNumber;
			bool qualHighlight = o.exportQualificationHighlightFastestLaps, raceHighlight = o.exportRaceHighlightFastestLaps;
			FormReport report = OpenGrandPrix();
			string dir = Path.Combine(TestApp.TempDir(), "report");
			try
			{
				// Race table by last name with finish positions; qualifying without highlight.
				o.exportRaceSort = 2;
				o.exportRaceDriverNumber = 1;
				o.exportQualificationHighlightFastestLaps = false;
				o.exportRaceHighlightFastestLaps = true;
				using (FormExportHTML form = new FormExportHTML(report.GReport))
					form.Export(dir);
			}
			finally
			{
				o.exportRaceSort = sort;
				o.exportRaceDriverNumber = number;
				o.exportQualificationHighlightFastestLaps = qualHighlight;
				o.exportRaceHighlightFastestLaps = raceHighlight;
				report.Close();
			}

			AssertFiles(dir, "g_info.htm", "g_qualification.htm", "g_race.htm", "g_positions.htm", "g_gapsgraph.htm",
				"g_racegraph.htm", "g_gaps.htm", "g_legend.png", "g_positions.png", "g_gaps.png", "g_racegraph.png");
			string info = File.ReadAllText(Path.Combine(dir, "g_info.htm"));
			Assert.Contains("<td>Winner</td><td>Alice Smith", info);
			Assert.Contains("<td>1</td><td>Alice Smith</td><td>GT40</td><td>Unknown</td><td>2</td><td>3:31.500</td>", info);
			Assert.Contains("<td>2</td><td>Bob Jones</td><td>Cobra</td><td>Unknown</td><td>2</td><td>+0:03.500</td>", info);
			Assert.Contains("<td>Carl Brown</td><td>Cobra</td><td>Unknown</td><td>1</td><td>Unknown reason</td>", info);
			string race = File.ReadAllText(Path.Combine(dir, "g_race.htm"));
			Assert.Contains("<th>Carl Brown&nbsp;(3)</th><th>Bob Jones&nbsp;(2)</th><th>Alice Smith&nbsp;(1)</th>", race);
			Assert.Contains("<td class='fastest'>1:45.500</td>", race);
			string qual = File.ReadAllText(Path.Combine(dir, "g_qualification.htm"));
			Assert.Contains("<td>1:45.250</td>", qual);
			Assert.DoesNotContain("class='fastest'", qual);
		}

		[Fact]
		public void WebReport2WritesIndexGapsGraphsAndTheLogsZip()
		{
			FormReport report = OpenGrandPrix();
			string dir = Path.Combine(TestApp.TempDir(), "report");
			try
			{
				// Save's folder comes from a modal dialog; both Save and Preview end in GenerateReport.
				using (FormExportHTML2 form = new FormExportHTML2(report.GReport))
					typeof(FormExportHTML2).GetMethod("GenerateReport", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(form, new object[] { dir });
			}
			finally
			{
				report.Close();
			}

			string zip = "GT_Legends_Monza_04_12_2008_16_21_50.zip";
			AssertFiles(dir, "index.html", "gaps.html", "legend.png", "race.png", "gaps.png", "positions.png", zip);
			string index = File.ReadAllText(Path.Combine(dir, "index.html"));
			Assert.Contains("<td>Winner</td><td>Alice&nbsp;Smith", index);
			Assert.Contains("<td>Bob&nbsp;Jones</td><td>Cobra</td><td>Unknown</td><td>2</td><td>+0:03.500</td>", index);
			Assert.Contains("<td>Carl&nbsp;Brown</td><td>Cobra</td><td>Unknown</td><td>1</td><td>Unknown&nbsp;reason</td>", index);
			Assert.Contains("<span class='race_best'>1:45.500</span>", index);
			Assert.Contains("<a href='" + zip + "' class='aa_link'>Logs</a>", index);
			Assert.Contains("<td>&nbsp;Bob&nbsp;Jones&nbsp;</td>", File.ReadAllText(Path.Combine(dir, "gaps.html")));
			List<string> entries = new List<string>();
			using (ZipFile file = new ZipFile(Path.Combine(dir, zip)))
				foreach (ZipEntry entry in file)
					entries.Add(entry.Name);
			Assert.Equal(new[] { "2008_04_12_16_21_50_Race.txt", "2008_04_12_16_00_00_Qualify1.txt" }, entries);
		}

		[Fact]
		public void APictureSizeWithoutTwoNumbersIsRefused()
		{
			FormReport report = OpenGrandPrix();
			try
			{
				using (FormExportHTML2 form = new FormExportHTML2(report.GReport))
				{
					MethodInfo validating = typeof(FormExportHTML2).GetMethod("comboBoxResolution_Validating", BindingFlags.NonPublic | BindingFlags.Instance);
					ComboBox box = new ComboBox { Text = "large" };
					CancelEventArgs e = new CancelEventArgs();
					validating.Invoke(form, new object[] { box, e });
					Assert.True(e.Cancel);
					box.Text = "1024by768";
					e = new CancelEventArgs();
					validating.Invoke(form, new object[] { box, e });
					Assert.False(e.Cancel);
					Assert.Equal("1024 x 768", box.Text);
				}
			}
			finally
			{
				report.Close();
			}
		}

		/// <summary>Loads the grand prix and opens its report window, as a double-click in the main window does.</summary>
		private static FormReport OpenGrandPrix()
		{
			string dir = TestApp.TempDir();
			string qual = ConverterTests.Write(dir, "2008_04_12_16_00_00_Qualify1.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:00:00", 5, "Monza",
				ConverterTests.Slot("Alice Smith", "GT40", "", "1:46.000", "1:45.250"), ConverterTests.Slot("Bob Jones", "Cobra", "", "1:47.000"),
				ConverterTests.Slot("Carl Brown", "Cobra", "", "1:48.000")));
			string race = ConverterTests.Write(dir, "2008_04_12_16_21_50_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:21:50", 5, "Monza",
				ConverterTests.Slot("Bob Jones", "Cobra", "0:03:35.000", "1:47.000", "1:48.000"), ConverterTests.Slot("Alice Smith", "GT40", "0:03:31.500", "1:46.000", "1:45.500"),
				ConverterTests.Slot("Carl Brown", "Cobra", "DNF", "1:50.000")));
			GrandPrix gp = Assert.Single(ConverterTests.Convert("GTLConverter", race, qual));
			gp.CalculateAdditionalInformation();
			return MainForm.OpenReport(gp);
		}

		private static void AssertFiles(string dir, params string[] names)
		{
			foreach (string name in names)
				Assert.True(File.Exists(Path.Combine(dir, name)), name + " missing");
		}
	}
}
