using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brarelor.Forms;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	/// <summary>
	/// The jobs that reach outside, run as the program's start runs them (MainForm.DownloadFromFTP,
	/// CheckForUpdates, VerifyExtraStats), against an FTP and an HTTP server on 127.0.0.1 and
	/// player files made here. Options are the test's own and never saved.
	/// </summary>
	public class OutsideJobsTests
	{
		[Fact]
		public void FtpLogsAreFetchedIntoTheCacheAndLoaded()
		{
			string remote = TestApp.TempDir();
			Directory.CreateDirectory(Path.Combine(remote, "logs", "week2"));
			string race1 = ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:21:50", 5, "Monza", ConverterTests.Slot("Alice", "GT40", "0:01:46.000", "1:46.000"));
			string race2 = ConverterTests.SimBinLog("GT Legends", "2008/04/19 16:21:50", 5, "Imola", ConverterTests.Slot("Bob", "GT40", "0:01:40.000", "1:40.000"));
			string race3 = ConverterTests.SimBinLog("GT Legends", "2008/04/26 16:21:50", 5, "Spa", ConverterTests.Slot("Carl", "GT40", "0:02:10.000", "2:10.000"));
			ConverterTests.Write(Path.Combine(remote, "logs"), "2008_04_12_16_21_50_Race.txt", race1);
			ConverterTests.Write(Path.Combine(remote, "logs"), "2008_04_19_16_21_50_Race.txt", race2);
			ConverterTests.Write(Path.Combine(remote, "logs"), "notes.doc", "not a log");
			ConverterTests.Write(Path.Combine(remote, "logs", "week2"), "2008_04_26_16_21_50_Race.txt", race3);
			int port = FreePort();
			Process server = StartFtpServer(remote, port);
			Options options = TestOptions();
			try
			{
				string url = "ftp://user:pass@127.0.0.1:" + port + "/logs";
				string cache = FTP.TransformFtpDirectoryNameToLocalFolderName(url);
				Directory.CreateDirectory(cache);
				// Already cached under the same name (from another day): kept, not fetched again.
				ConverterTests.Write(cache, "2008_04_19_16_21_50_Race.txt", race3.Replace("Spa", "Zolder").Replace("Carl", "Dora"));

				List<string> errors = new List<string>();
				using (MainForm form = new MainForm())
					Answer<FormFTP>(() => form.DownloadFromFTP(url), f => FtpError(f, errors));

				Assert.Empty(errors);
				Assert.Equal(new[] { "2008_04_12_16_21_50_Race.txt", "2008_04_19_16_21_50_Race.txt", "2008_04_26_16_21_50_Race.txt" },
					Directory.GetFiles(cache).Select(Path.GetFileName).OrderBy(n => n).ToArray());
				Assert.Equal(race1, File.ReadAllText(Path.Combine(cache, "2008_04_12_16_21_50_Race.txt")));
				Assert.Equal(new[] { "monza", "spa", "zolder" }, DB.championship.grandPrixItems.Select(gp => gp.track.shortName).OrderBy(n => n).ToArray());
			}
			finally
			{
				server.Kill();
				DB.options = options;
			}
		}

		[Fact]
		public void ABadFtpAddressIsShownAndNothingIsLoaded()
		{
			Options options = TestOptions();
			try
			{
				List<string> errors = new List<string>();
				using (MainForm form = new MainForm())
					Answer<FormFTP>(() => form.DownloadFromFTP("ftp://user:pass@127.0.0.1:" + FreePort() + "/logs"), f => FtpError(f, errors));

				Assert.NotEmpty(Assert.Single(errors));
				Assert.Empty(DB.championship.grandPrixItems);
			}
			finally
			{
				DB.options = options;
			}
		}

		[Fact]
		public void ANewerVersionIsShownAndTheSameIsNot()
		{
			Options options = TestOptions();
			string page = "Version = 1.1\nDate = 15-03-2009\nDownloadURL = http://127.0.0.1/brarelor-1.1.zip\nInfo = `Faster reports|New graphs`\n";
			int requests = 0;
			int port = FreePort();
			HttpListener server = new HttpListener();
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			new Thread(() =>
			{
				while (server.IsListening)
				{
					try
					{
						HttpListenerContext ctx = server.GetContext();
						requests++;
						byte[] body = Encoding.UTF8.GetBytes(page);
						ctx.Response.OutputStream.Write(body, 0, body.Length);
						ctx.Response.Close();
					}
					catch (Exception) { }
				}
			}) { IsBackground = true }.Start();
			try
			{
				DB.options.checkForUpdatesURL = "http://127.0.0.1:" + port + "/lastversion.txt";
				List<string> shown = new List<string>();
				using (MainForm form = new MainForm())
				{
					Answer<Form>(form.CheckForUpdates, f => { shown.Add(f.Controls.OfType<TextBox>().Single().Text); return true; });
					Assert.Contains("1.1", Assert.Single(shown));
					Assert.Contains(new DateTime(2009, 3, 15).ToLongDateString(), shown[0]);
					Assert.Contains("Faster reports\r\nNew graphs", shown[0]);
					Assert.Contains("http://127.0.0.1/brarelor-1.1.zip", shown[0]);
					Assert.True(DB.options.lastCheckForUpdates > DateTime.Now.AddMinutes(-1));

					// Offline: the server is not asked.
					DB.options.workOffline = true;
					Answer<Form>(form.CheckForUpdates, f => { shown.Add(f.Text); return true; });
					Assert.Equal(1, requests);

					DB.options.workOffline = false;
					page = page.Replace("1.1", WELVALIX.Properties.Settings.Default.Version);
					Answer<Form>(form.CheckForUpdates, f => { shown.Add(f.Text); return true; });
					Assert.Single(shown);
					Assert.Equal(2, requests);
				}
			}
			finally
			{
				server.Stop();
				DB.options = options;
			}
		}

		[Fact]
		public void AnUnreachableUpdateUrlShowsNothing()
		{
			Options options = TestOptions();
			try
			{
				DB.options.checkForUpdatesURL = "http://127.0.0.1:" + FreePort() + "/lastversion.txt";
				List<Form> shown = new List<Form>();
				using (MainForm form = new MainForm())
					Answer<Form>(form.CheckForUpdates, f => { shown.Add(f); return true; });

				Assert.Empty(shown);
				Assert.Equal(DateTime.MinValue, DB.options.lastCheckForUpdates);
			}
			finally
			{
				DB.options = options;
			}
		}

		[Fact]
		public void YesTurnsExtraStatsOnInThePlayerFile()
		{
			string game = Path.Combine(TestApp.TempDir(), "GT Legends");
			string alice = PlayerFile(game, "Alice", "0");
			string bob = PlayerFile(game, "Bob", "1");
			string bobText = File.ReadAllText(bob);
			Options options = TestOptions();
			DB.gamesPaths.Add(game);
			try
			{
				List<string> asked = new List<string>();
				using (MainForm form = new MainForm())
					Answer<FormEnableExtraStats>(form.VerifyExtraStats, f =>
					{
						asked.Add(f.Controls["labelWarning"].Text);
						((Button)f.Controls["buttonYes"]).PerformClick();
						return true;
					});

				Assert.StartsWith("Your 'GT Legends' game doesn't save verbose statistics for player 'Alice'", Assert.Single(asked));
				Assert.Equal("[ Race ]\nExtra Stats=\"1\"   // per-lap times\nRace Laps=\"5\"\n", File.ReadAllText(alice));
				Assert.Equal(bobText, File.ReadAllText(bob));
				Assert.True(DB.options.verifyExtraStatsValue);
			}
			finally
			{
				DB.gamesPaths.Remove(game);
				DB.options = options;
			}
		}

		[Fact]
		public void DontAskMeAnymoreStopsTheCheck()
		{
			string game = Path.Combine(TestApp.TempDir(), "GT Legends");
			string[] files = { PlayerFile(game, "Alice", "0"), PlayerFile(game, "Bob", "0") };
			string[] texts = files.Select(File.ReadAllText).ToArray();
			Options options = TestOptions();
			DB.gamesPaths.Add(game);
			try
			{
				int asked = 0;
				using (MainForm form = new MainForm())
					Answer<FormEnableExtraStats>(form.VerifyExtraStats, f =>
					{
						asked++;
						((CheckBox)f.Controls["checkBoxDontAskAnymore"]).Checked = true;
						((Button)f.Controls["buttonNo"]).PerformClick();
						return true;
					});

				Assert.Equal(1, asked);
				Assert.False(DB.options.verifyExtraStatsValue);
				Assert.Equal(texts, files.Select(File.ReadAllText).ToArray());
			}
			finally
			{
				DB.gamesPaths.Remove(game);
				DB.options = options;
			}
		}

		/// <summary>
		/// Puts fresh default options (never saved) and an empty championship in DB, with the FTP
		/// cache in a temporary folder; returns the options to put back.
		/// </summary>
		private static Options TestOptions()
		{
			TestApp.Init();
			Options saved = DB.options;
			DB.options = Options.GetDefaultOptions();
			GC.SuppressFinalize(DB.options);
			DB.options.ftpCacheFolder = TestApp.TempDir();
			DB.options.ftpCheckSubfolders = true;
			DB.championship = new Championship();
			return saved;
		}

		/// <summary>
		/// Runs action, which opens modal windows of type T; each is handed to answer once it is up
		/// (again at the next tick while answer returns false), then closed if answer left it open.
		/// </summary>
		private static void Answer<T>(Action action, Func<T, bool> answer) where T : Form
		{
			SynchronizationContext context = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			List<Form> answered = new List<Form>();
			try
			{
				using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
				{
					timer.Tick += delegate
					{
						foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						{
							if (f is T && f.Modal && f.Visible && !answered.Contains(f) && answer((T)f))
							{
								answered.Add(f);
								if (f.DialogResult == DialogResult.None)
									f.DialogResult = DialogResult.Cancel;
							}
						}
					};
					timer.Start();
					action();
				}
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(context);
			}
		}

		/// <summary>FormFTP closes by itself on success; after an error its details are kept and it is closed.</summary>
		private static bool FtpError(FormFTP form, List<string> errors)
		{
			if (form.Controls["labelProgress"].Text != "Error")
				return false;
			errors.Add(form.Controls["textBoxDetails"].Text.Trim());
			((Button)form.Controls["buttonStop"]).PerformClick();
			return true;
		}

		private static string PlayerFile(string game, string player, string extraStats)
		{
			string dir = Path.Combine(game, "UserData", player);
			Directory.CreateDirectory(dir);
			return ConverterTests.Write(dir, player + ".plr", "[ Race ]\n  Extra Stats = \"" + extraStats + "\"   // per-lap times\nRace Laps=\"5\"\n");
		}

		private static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>Debian's pyftpdlib serving root to user/pass on 127.0.0.1:port.</summary>
		private static Process StartFtpServer(string root, int port)
		{
			ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -d \"" + root + "\" -u user -P pass")
			{ UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
			Process server = Process.Start(start);
			server.ErrorDataReceived += delegate { };
			server.OutputDataReceived += delegate { };
			server.BeginErrorReadLine();
			server.BeginOutputReadLine();
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (new TcpClient("127.0.0.1", port))
						return server;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
			server.Kill();
			throw new InvalidOperationException("The FTP server did not start.");
		}
	}
}
