using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	/// <summary>
	/// The tool windows of the main window's Tools menu, each opened as MainForm opens it, on a
	/// championship loaded from GT Legends logs made here (Alice is the user's nick).
	/// </summary>
	public class ToolWindowTests
	{
		/// <summary>
		/// GT Legends at Monza (qualifying and race: Alice in a GT40 takes pole with 1:45.250 and
		/// wins, Bob in a Cobra) and at Zolder (Alice alone), and a RACE 07 race at Anderstorp
		/// (Bob wins, Carl).
		/// </summary>
		private static List<string> Logs()
		{
			string dir = TestApp.TempDir();
			return new List<string> {
				ConverterTests.Write(dir, "2008_04_12_16_00_00_Qualify1.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:00:00", 5, "Monza",
					ConverterTests.Slot("Alice", "GT40", "", "1:46.000", "1:45.250"), ConverterTests.Slot("Bob", "Cobra", "", "1:47.000"))),
				ConverterTests.Write(dir, "2008_04_12_16_21_50_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:21:50", 5, "Monza",
					ConverterTests.Slot("Alice", "GT40", "0:03:31.500", "1:46.000", "1:45.500"), ConverterTests.Slot("Bob", "Cobra", "0:03:35.000", "1:47.000", "1:48.000"))),
				ConverterTests.Write(dir, "2008_04_13_10_00_00_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/13 10:00:00", 5, "Zolder",
					ConverterTests.Slot("Alice", "GT40", "0:03:00.000", "1:30.000", "1:30.000"))),
				ConverterTests.Write(dir, "2008_05_01_20_15_00_Race1.txt", ConverterTests.SimBinLog("RACE 07", "2008/05/01 20:15:00", 5, "Anderstorp",
					ConverterTests.Slot("Bob", "Leon", "0:03:04.000", "1:32.000", "1:32.000"), ConverterTests.Slot("Carl", "320si", "0:03:06.000", "1:33.000", "1:33.000")))
			};
		}

		private static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		private static string[] Row(ListView view, string first)
		{
			ListViewItem item = view.Items.Cast<ListViewItem>().Single(i => i.Text == first);
			return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
		}

		/// <summary>refTimes.htm beside the exe, as GtlReferenceLaptimes reads it; returns what it replaced.</summary>
		private static string WriteReferenceTimes(string rows)
		{
			string file = Path.Combine(DB.rootDirectory, "refTimes.htm");
			string old = File.Exists(file) ? File.ReadAllText(file) : null;
			File.WriteAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n<table>" + rows + "</table>");
			return old;
		}

		private static void RestoreReferenceTimes(string old)
		{
			string file = Path.Combine(DB.rootDirectory, "refTimes.htm");
			if (old == null)
				File.Delete(file);
			else
				File.WriteAllText(file, old);
		}

		private const string MonzaAndSpaReference = "<tr><td>1</td><td>Monza</td><td>Unknown</td><td>104.000</td></tr>\n" +
			"<tr><td>2</td><td>Spa</td><td>Unknown</td><td>150.000</td></tr>\n";

		[Fact]
		public void StatisticsCountTheLapsOfTheChosenDriversAndFilters()
		{
			TestApp.Init();
			DB.championship = new Championship();
			StatisticsPeriod period = DB.options.statisticsPeriod;
			using (MainForm main = new MainForm())
			{
				main.LoadLogs(Logs());
				FormStatistics f = main.OpenStatistics();
				try
				{
					// Opening the window keeps the main window's Any rows selected.
					Assert.Equal(0, main.listBoxTracks.SelectedIndex);
					f.listBoxTracks.SelectedIndex = 0;
					f.listBoxCars.SelectedIndex = 0;
					f.listBoxDrivers.SelectedItem = Driver.anyDriver;
					DB.options.statisticsPeriod = StatisticsPeriod.All;
					f.CalculateStatistics();
					// Driver, races, laps (qualifying and race), distance, wins, ...
					Assert.Equal(new[] { "Alice", "2", "6" }, Row(f.listViewStatistics, "Alice").Take(3));
					Assert.Equal("2", Row(f.listViewStatistics, "Alice")[4]);
					Assert.Equal(new[] { "Bob", "2", "5" }, Row(f.listViewStatistics, "Bob").Take(3));

					f.comboBoxFilterSim.SelectedItem = "GT Legends";
					f.listBoxDrivers.ClearSelected();
					f.listBoxDrivers.SelectedItem = DB.championship.GetDriverByName("Bob");
					f.CalculateStatistics();
					Assert.Single(f.listViewStatistics.Items);
					Assert.Equal(new[] { "Bob", "1", "3" }, Row(f.listViewStatistics, "Bob").Take(3));

					DB.options.statisticsPeriod = StatisticsPeriod.Today;
					f.CalculateStatistics();
					Assert.Empty(f.listViewStatistics.Items);

					// The window's X hides it; the menu shows the same window again.
					f.Close();
					Assert.False(f.Visible);
					Assert.False(f.IsDisposed);
					Assert.Same(f, main.OpenStatistics());
				}
				finally
				{
					DB.options.statisticsPeriod = period;
					DB.listBoxesTracks.Remove(f.listBoxTracks);
					DB.listBoxesCars.Remove(f.listBoxCars);
					DB.listBoxesDrivers.Remove(f.listBoxDrivers);
					DB.comboboxesSimulators.Remove(f.comboBoxFilterSim);
					f.Dispose();
				}
			}
		}

		[Fact]
		public void TrackAliasesAreWrittenOnOkAndReadByTheNextChampionship()
		{
			TestApp.Init();
			string[] files = Directory.GetFiles(Path.Combine(DB.rootDirectory, "Aliases"), "*.txt");
			Dictionary<string, string> saved = files.ToDictionary(file => file, File.ReadAllText);
			try
			{
				DB.championship = new Championship();
				using (FormTrackAliases f = new FormTrackAliases())
				{
					f.Show();
					Find<TextBox>(f, "textBoxRealName").Text = "Monza";
					Find<TextBox>(f, "textBoxAlias").Text = "monzagp";
					Find<Button>(f, "buttonAdd").PerformClick();
					Find<Button>(f, "buttonLeft").PerformClick();
					// Editing another track before Apply puts the first one back.
					Find<TextBox>(f, "textBoxRealName").Text = "Spa";
					Find<TextBox>(f, "textBoxAlias").Text = "spagp";
					Find<Button>(f, "buttonAdd").PerformClick();
					Find<Button>(f, "buttonLeft").PerformClick();
					ListView list = Find<ListView>(f, "listView");
					foreach (string name in new[] { "Monza", "Spa" })
					{
						list.FindItemWithText(name).Selected = true;
						Find<Button>(f, "buttonRight").PerformClick();
					}
					Find<Button>(f, "buttonLeft").PerformClick();
					Find<Button>(f, "buttonCancel").PerformClick();
				}

				Assert.Contains("`Monza`: `monzagp`, ", File.ReadAllText(Path.Combine(DB.rootDirectory, "Aliases", "TrackAliases.txt")));
				Assert.Contains("`Spa`: `spagp`, ", File.ReadAllText(Path.Combine(DB.rootDirectory, "Aliases", "TrackAliases.txt")));
				DB.championship = new Championship();
				Assert.Equal(new[] { "monzagp" }, DB.championship.trackAliases["Monza"]);
				// A log whose track name is an alias lands on the real track.
				string race = ConverterTests.Write(TestApp.TempDir(), "2008_04_12_16_21_50_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:21:50", 5, "MonzaGP",
					ConverterTests.Slot("Alice Smith", "GT40", "0:05:17.000", "1:46.000")));
				Assert.Equal("monza", ConverterTests.Convert("GTLConverter", race)[0].track.shortName);
			}
			finally
			{
				foreach (KeyValuePair<string, string> file in saved)
					File.WriteAllText(file.Key, file.Value);
				DB.championship = new Championship();
			}
		}

		[Fact]
		public void AnAliasLikeTheRealNameOrAlreadyListedCannotBeAdded()
		{
			TestApp.Init();
			DB.championship = new Championship();
			using (FormTrackAliases f = new FormTrackAliases())
			{
				Find<TextBox>(f, "textBoxRealName").Text = "Monza";
				TextBox alias = Find<TextBox>(f, "textBoxAlias");
				Button add = Find<Button>(f, "buttonAdd");
				alias.Text = "Monza";
				Assert.False(add.Enabled);
				Find<ListBox>(f, "listBoxAliasesList").Items.Add("Monza GP");
				alias.Text = "Monza GP";
				Assert.False(add.Enabled);
				alias.Text = "Monza 2";
				Assert.True(add.Enabled);
			}
		}

		[Fact]
		public void HandicapComparesTheBestLapOfTheCarWithTheReferenceTime()
		{
			TestApp.Init();
			DB.championship = new Championship();
			string nicks = DB.options.nicks;
			string oldReference = WriteReferenceTimes(MonzaAndSpaReference);
			FormGtlRankHandicap f = null;
			try
			{
				DB.options.nicks = "Alice";
				using (MainForm main = new MainForm())
				{
					main.LoadLogs(Logs());
					f = main.OpenGtlRankHandicap();
					f.listBoxCars.SelectedItem = f.listBoxCars.Items.Cast<object>().Single(item => item.ToString() == "GT40");

					ListView view = Find<ListView>(f, "listViewHandicap");
					Assert.Equal(25, view.Items.Count);
					// Track, time, reference, difference, car, source.
					Assert.Equal(new[] { "Monza", "1:45.250", "1:44.000", "0:01.250", "GT40", "Logs" }, Row(view, "Monza"));
					Assert.Equal(new[] { "Spa-Francorchamps", "-", "2:30.000", "-", "-", "" }, Row(view, "Spa-Francorchamps"));
					Assert.Equal("not completed", Find<Label>(f, "labelHandicapValue").Text);

					f.Close();
					Assert.False(f.IsDisposed);
					Assert.Same(f, main.OpenGtlRankHandicap());
				}
			}
			finally
			{
				DB.options.nicks = nicks;
				RestoreReferenceTimes(oldReference);
				if (f != null)
				{
					DB.listBoxesCars.Remove(f.listBoxCars);
					f.Dispose();
				}
			}
		}

		[Fact]
		public void FixCareerFixesWrongSectionsDropsImpossibleOnesAndAddsMissingOnes()
		{
			TestApp.Init();
			DB.championship = new Championship();
			string nicks = DB.options.nicks;
			string oldReference = WriteReferenceTimes(MonzaAndSpaReference);
			string dir = TestApp.TempDir();
			string career = ConverterTests.Write(dir, "career.blt", "[CAREER]\r\nName=Alice\r\n" +
				// Slower than Alice's best lap, and fewer laps than she drove there: wrong.
				"[PLAYERTRACKSTAT]\r\nTrackName=MONZA\r\nTrackFile=GAMEDATA\\LOCATIONS\\MONZA\\MONZA\r\nMode=0\r\nCarDescription=GT40\r\nTotalNumLaps=1\r\nBestLapTime=106.000000\r\n" +
				// More than 5 s under the reference, with no lap in the logs: removed.
				"[PLAYERTRACKSTAT]\r\nTrackName=SPA\r\nTrackFile=GAMEDATA\\LOCATIONS\\SPA\\SPA\r\nMode=0\r\nCarDescription=GT40\r\nTotalNumLaps=3\r\nBestLapTime=140.000000\r\n");
			string saveAs = Path.Combine(dir, "career_fixed.blt");
			try
			{
				DB.options.nicks = "Alice";
				using (MainForm main = new MainForm())
				{
					main.LoadLogs(Logs());
					using (FormFixCareer f = MainForm.OpenFixCareer(career))
					{
						ToolStripItem save = WaitForChecks(f);
						List<CareerItem> items = Find<FlowLayoutPanel>(f, "flowLayoutPanel").Controls.Cast<CareerItem>().ToList();
						Assert.Equal(3, items.Count);
						Assert.True(Find<ToolStrip>(f, "toolStrip1").Items["toolStripButtonAutoFix"].Enabled);

						items.ForEach(item => item.AutoFix());
						AnswerSaveDialog(saveAs);
						save.PerformClick();
					}
					// An empty career file is saved as such.
					using (FormFixCareer f = MainForm.OpenFixCareer(ConverterTests.Write(dir, "empty.blt", "")))
					{
						AnswerSaveDialog(Path.Combine(dir, "empty_fixed.blt"));
						WaitForChecks(f).PerformClick();
					}
					Assert.Equal("\r\n", File.ReadAllText(Path.Combine(dir, "empty_fixed.blt")));
				}

				string fixedCareer = File.ReadAllText(saveAs).Replace("\r\n", "\n");
				Assert.Equal("[CAREER]\nName=Alice\n" +
					"[PLAYERTRACKSTAT]\nTrackName=MONZA\nTrackFile=GAMEDATA\\LOCATIONS\\MONZA\\MONZA\nMode=0\nCarDescription=GT40\nTotalNumLaps=4\nBestLapTime=105.250499\n" +
					"[PLAYERTRACKSTAT]\nTrackName=ZOLDER\nTrackFile=GAMEDATA\\LOCATIONS\\ZOLDER\\ZOLDER\nMode=0\nCarDescription=GT40\nTotalNumLaps=2\nBestLapTime=90.000499\n",
					fixedCareer);
			}
			finally
			{
				DB.options.nicks = nicks;
				RestoreReferenceTimes(oldReference);
			}
		}

		/// <summary>Waits until the window has checked the career and enables Save, which it returns.</summary>
		private static ToolStripItem WaitForChecks(FormFixCareer f)
		{
			ToolStripItem save = Find<ToolStrip>(f, "toolStrip1").Items["toolStripButtonSaveAs"];
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!save.Enabled && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return save;
		}

		/// <summary>
		/// Types path into the file dialog that opens next (Mono's own dialog form) and presses
		/// its Save button.
		/// </summary>
		private static void AnswerSaveDialog(string path)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
				{
					Button button = dialog.Controls.Cast<Control>().OfType<Button>().FirstOrDefault(b => b.Text == "Save");
					ComboBox name = dialog.Controls.Cast<Control>().OfType<ComboBox>().FirstOrDefault(c => c.Text == "career_fixed.blt");
					if (button == null || name == null)
						continue;
					timer.Stop();
					name.Text = path;
					button.PerformClick();
				}
			};
			timer.Start();
		}

		[Fact]
		public void ReferenceTimesAreDownloadedFromTheSettingsUrlWithoutALocalFile()
		{
			TestApp.Init();
			string file = Path.Combine(DB.rootDirectory, "refTimes.htm");
			string old = File.Exists(file) ? File.ReadAllText(file) : null;
			File.Delete(file);
			string url = DB.options.gtlReferenceTimesURL;
			TcpListener port = new TcpListener(IPAddress.Loopback, 0);
			port.Start();
			string prefix = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
			port.Stop();
			HttpListener server = new HttpListener();
			server.Prefixes.Add(prefix);
			server.Start();
			string requested = null;
			Thread serve = new Thread(delegate ()
			{
				HttpListenerContext context = server.GetContext();
				requested = context.Request.Url.AbsolutePath;
				byte[] page = Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n<table>" +
					"<tr><td>1</td><td>Monza</td><td>GTC65</td><td>104.500</td></tr>\n" +
					"<tr><td>2</td><td>Monza</td><td>GTC76</td><td>101.250</td></tr>\n</table>");
				context.Response.OutputStream.Write(page, 0, page.Length);
				context.Response.Close();
			});
			serve.Start();
			try
			{
				DB.options.gtlReferenceTimesURL = prefix + "refTimes";
				GtlReferenceLaptimes reference = new GtlReferenceLaptimes();
				// The page it downloaded would be saved beside the exe when it is finalized.
				GC.SuppressFinalize(reference);

				Assert.Equal("/refTimes", requested);
				Track monza = TrackRepository.GetTrackByShortName("Monza");
				Assert.Equal(104.5, reference[monza, "GTC65"]);
				// The page's GTC76 is the program's GTC/TC76 class.
				Assert.Equal(101.25, reference[monza, "GTC/TC76"]);
				Assert.Equal(0, reference[monza, "GT"]);
				Assert.Equal(0, reference[TrackRepository.GetTrackByShortName("Spa"), "GTC65"]);
			}
			finally
			{
				DB.options.gtlReferenceTimesURL = url;
				serve.Join(5000);
				server.Close();
				if (old != null)
					File.WriteAllText(file, old);
			}
		}
	}
}
