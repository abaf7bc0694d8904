using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void StartRegistersTheMainWindowsListsInDB()
		{
			TestApp.Init();
			using (MainForm form = new MainForm())
			{
				Assert.Contains(form.listBoxTracks, DB.listBoxesTracks);
				Assert.Contains(form.listBoxCars, DB.listBoxesCars);
				Assert.Contains(form.listBoxDrivers, DB.listBoxesDrivers);
				Assert.Contains(form.comboBoxFilterSim, DB.comboboxesSimulators);
				Assert.Contains(Driver.anyDriver, form.listBoxDrivers.Items.Cast<object>());
			}
		}

		/// <summary>A GT Legends race with its qualifying at Monza and an rFactor race at Mills.</summary>
		private static List<string> TwoGamesLogs()
		{
			string dir = TestApp.TempDir();
			return new List<string> {
				ConverterTests.Write(dir, "2008_04_12_16_00_00_Qualify1.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:00:00", 5, "Monza",
					ConverterTests.Slot("Alice", "GT40", "", "1:46.000"), ConverterTests.Slot("Bob", "Cobra", "", "1:47.000"))),
				ConverterTests.Write(dir, "2008_04_12_16_21_50_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:21:50", 5, "Monza",
					ConverterTests.Slot("Alice", "GT40", "0:03:31.500", "1:46.000", "1:45.500"), ConverterTests.Slot("Bob", "Cobra", "0:03:35.000", "1:47.000", "1:48.000"))),
				ConverterTests.Write(dir, "mills_sr.xml", "<rFactorXML><RaceResults><GameVersion>1.255</GameVersion><TimeString>2008/05/17 14:03:22</TimeString>" +
					"<TrackCourse>mills</TrackCourse><TrackLength>5793.0</TrackLength><Setting>Multiplayer</Setting><Race><Driver><Name>Carl</Name>" +
					"<CarClass>F1</CarClass><CarType>Open</CarType><CarNumber>1</CarNumber><TeamName>Red</TeamName><GridPos>1</GridPos><Laps>1</Laps>" +
					"<Lap et=\"0.0\">92.0</Lap><FinishTime>92.0</FinishTime></Driver></Race></RaceResults></rFactorXML>"),
				ConverterTests.Write(dir, "notes.txt", "not a log")
			};
		}

		[Fact]
		public void LoadsLogsOfTwoGamesFiltersThemAndOpensAReport()
		{
			TestApp.Init();
			DB.championship = new Championship();
			using (MainForm form = new MainForm())
			{
				form.LoadLogs(TwoGamesLogs());
				form.listBoxTracks.SelectedIndex = 0;
				form.listBoxCars.SelectedIndex = 0;
				form.listBoxDrivers.SelectedItem = Driver.anyDriver;
				Assert.Equal(2, form.listViewGrandPrix.Items.Count);

				form.comboBoxFilterSim.SelectedItem = "GT Legends";
				GrandPrix gtl = (GrandPrix)Assert.Single(form.listViewGrandPrix.Items.Cast<System.Windows.Forms.ListViewItem>()).Tag;
				Assert.Equal("monza", gtl.track.shortName);

				form.comboBoxFilterSim.SelectedItem = "";
				form.listBoxDrivers.ClearSelected();
				form.listBoxDrivers.SelectedItem = DB.championship.GetDriverByName("Carl");
				Assert.Equal("mills", ((GrandPrix)Assert.Single(form.listViewGrandPrix.Items.Cast<System.Windows.Forms.ListViewItem>()).Tag).track.shortName);

				form.listBoxDrivers.ClearSelected();
				form.listBoxDrivers.SelectedItem = Driver.anyDriver;
				form.checkBoxDate.Checked = true;
				form.dateTimePickerFrom.Value = new System.DateTime(2008, 5, 1);
				form.dateTimePickerTo.Value = new System.DateTime(2008, 5, 31);
				Assert.Equal("mills", ((GrandPrix)Assert.Single(form.listViewGrandPrix.Items.Cast<System.Windows.Forms.ListViewItem>()).Tag).track.shortName);

				using (FormReport report = MainForm.OpenReport(gtl))
				{
					Assert.Same(gtl, report.GReport.grandPrix);
					Assert.True(report.Visible);
				}
			}
		}

		[Fact]
		public void AFolderWithNoLogIsRefused()
		{
			TestApp.Init();
			string dir = TestApp.TempDir();
			using (MainForm form = new MainForm())
			{
				FenbeTecWrongLogFilesException e = Assert.Throws<FenbeTecWrongLogFilesException>(() =>
					form.ConvertLogs(new List<string> { ConverterTests.Write(dir, "readme.txt", "no log here") }));
				Assert.Contains("None of the chosen files", e.Message);
			}
		}

		[Fact]
		public void GrandPrixInfoGeneratesFromLogs()
		{
			TestApp.Init();
			GrandPrixInfo[] infos = GrandPrixInfo.Generate(TwoGamesLogs());
			Assert.Equal(2, infos.Length);
			Assert.Equal("Alice", Assert.Single(infos, info => info.Track.Name == "Monza").Competitors[0].DriverName);
		}

		[Fact]
		public void NicksSurviveARestart()
		{
			TestApp.Init();
			string dir = TestApp.TempDir();
			Directory.SetCurrentDirectory(dir);
			try
			{
				Options options = Options.GetDefaultOptions();
				options.storePreferencesInRegistry = false;
				options.nicks = "Alice;Bob";
				options.Save();
				Options loaded = Options.LoadOptions();
				System.GC.SuppressFinalize(loaded);
				Assert.Equal("Alice;Bob", loaded.nicks);
				// The first instance, discarded and finalized later, does not write its stale nicks back.
				loaded.nicks = "Carl";
				loaded.Save();
				options = loaded = null;
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
				loaded = Options.LoadOptions();
				System.GC.SuppressFinalize(loaded);
				Assert.Equal("Carl", loaded.nicks);
			}
			finally
			{
				Directory.SetCurrentDirectory(TestApp.Dir);
			}
		}
	}
}
