using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Brarelor.WELVALIX;

namespace Brarelor
{
	/// <summary>
	/// The main window: loads logs through the converter plug-ins, filters the grand prix by track,
	/// car, driver, simulator and date, and opens a grand prix's report.
	/// </summary>
	public class MainForm : Form
	{
		internal ListBox listBoxTracks;
		internal ListBox listBoxCars;
		internal ListBox listBoxDrivers;
		internal ComboBox comboBoxFilterSim;
		internal CheckBox checkBoxDate;
		internal DateTimePicker dateTimePickerFrom;
		internal DateTimePicker dateTimePickerTo;
		internal ListView listViewGrandPrix;
		internal ToolStripProgressBar progressBar;
		private MenuStrip menuStrip;
		private StatusStrip statusStrip;
		private OpenFileDialog openFileDialog;
		private FolderBrowserDialog folderBrowserDialog;

		public MainForm()
		{
			InitializeComponent();
			Text = WELVALIX.Properties.Settings.Default.FullName;
			DB.listBoxesTracks.Add(listBoxTracks);
			DB.listBoxesCars.Add(listBoxCars);
			DB.listBoxesDrivers.Add(listBoxDrivers);
			DB.comboboxesSimulators.Add(comboBoxFilterSim);
			DB.FillLists();
		}

		private void InitializeComponent()
		{
			menuStrip = new MenuStrip();
			ToolStripMenuItem menuFile = new ToolStripMenuItem("&File");
			menuFile.DropDownItems.Add("Open &logs...", null, menuOpenLogs_Click);
			menuFile.DropDownItems.Add("Open &folder...", null, menuOpenFolder_Click);
			menuFile.DropDownItems.Add("&FTP download...", null, menuFtp_Click);
			menuFile.DropDownItems.Add(new ToolStripSeparator());
			menuFile.DropDownItems.Add("E&xit", null, delegate { Close(); });
			ToolStripMenuItem menuTools = new ToolStripMenuItem("&Tools");
			menuTools.DropDownItems.Add("Your &nicks...", null, menuNicks_Click);
			menuTools.DropDownItems.Add("&Statistics...", null, delegate { OpenStatistics(); });
			menuTools.DropDownItems.Add("&Track aliases...", null, menuTrackAliases_Click);
			menuTools.DropDownItems.Add("GTL rank &handicap...", null, delegate { OpenGtlRankHandicap(); });
			menuTools.DropDownItems.Add("Fix GTL &career...", null, menuFixCareer_Click);
			menuStrip.Items.AddRange(new ToolStripItem[] { menuFile, menuTools });

			listBoxTracks = NewFilterList();
			listBoxCars = NewFilterList();
			listBoxDrivers = NewFilterList();
			comboBoxFilterSim = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
			comboBoxFilterSim.SelectedIndexChanged += filter_Changed;
			checkBoxDate = new CheckBox { Text = "Date from / to", Dock = DockStyle.Top };
			dateTimePickerFrom = new DateTimePicker { Dock = DockStyle.Top, Enabled = false, Value = DateTime.Today.AddMonths(-1) };
			dateTimePickerTo = new DateTimePicker { Dock = DockStyle.Top, Enabled = false };
			checkBoxDate.CheckedChanged += delegate
			{
				dateTimePickerFrom.Enabled = dateTimePickerTo.Enabled = checkBoxDate.Checked;
				Filter();
			};
			dateTimePickerFrom.ValueChanged += filter_Changed;
			dateTimePickerTo.ValueChanged += filter_Changed;

			TableLayoutPanel filters = new TableLayoutPanel { Dock = DockStyle.Left, Width = 260, ColumnCount = 1, RowCount = 7 };
			filters.Controls.Add(new Label { Text = "Tracks", AutoSize = true });
			filters.Controls.Add(listBoxTracks);
			filters.Controls.Add(new Label { Text = "Cars", AutoSize = true });
			filters.Controls.Add(listBoxCars);
			filters.Controls.Add(new Label { Text = "Drivers", AutoSize = true });
			filters.Controls.Add(listBoxDrivers);
			Panel bottom = new Panel { Dock = DockStyle.Fill, Height = 100 };
			bottom.Controls.AddRange(new Control[] { dateTimePickerTo, dateTimePickerFrom, checkBoxDate, comboBoxFilterSim, new Label { Text = "Simulator", Dock = DockStyle.Top } });
			filters.Controls.Add(bottom);
			for (int i = 0; i < 7; i++)
				filters.RowStyles.Add(i % 2 == 1 && i < 6 ? new RowStyle(SizeType.Percent, 33) : new RowStyle(SizeType.AutoSize));
			filters.RowStyles[6] = new RowStyle(SizeType.Absolute, 130);

			listViewGrandPrix = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
			listViewGrandPrix.Columns.Add("Date", 130);
			listViewGrandPrix.Columns.Add("Simulator", 110);
			listViewGrandPrix.Columns.Add("Track", 160);
			listViewGrandPrix.Columns.Add("Drivers", 60);
			listViewGrandPrix.Columns.Add("Winner", 160);
			listViewGrandPrix.DoubleClick += delegate
			{
				if (listViewGrandPrix.SelectedItems.Count > 0)
					OpenReport((GrandPrix)listViewGrandPrix.SelectedItems[0].Tag);
			};

			progressBar = new ToolStripProgressBar();
			statusStrip = new StatusStrip();
			statusStrip.Items.Add(progressBar);
			openFileDialog = new OpenFileDialog { Multiselect = true, Title = "Open logs" };
			folderBrowserDialog = new FolderBrowserDialog();

			Controls.Add(listViewGrandPrix);
			Controls.Add(new Splitter { Dock = DockStyle.Left });
			Controls.Add(filters);
			Controls.Add(statusStrip);
			Controls.Add(menuStrip);
			MainMenuStrip = menuStrip;
			ClientSize = new Size(960, 640);
			FormClosed += delegate
			{
				DB.options.Save();
				GC.SuppressFinalize(DB.options);
			};
		}

		private ListBox NewFilterList()
		{
			ListBox lb = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
			lb.SelectedIndexChanged += filter_Changed;
			return lb;
		}

		private void filter_Changed(object sender, EventArgs e)
		{
			Filter();
		}

		private void menuOpenLogs_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				LoadLogs(new List<string>(openFileDialog.FileNames));
		}

		private void menuOpenFolder_Click(object sender, EventArgs e)
		{
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
				LoadLogs(new List<string>(Directory.GetFiles(folderBrowserDialog.SelectedPath)));
		}

		private void menuNicks_Click(object sender, EventArgs e)
		{
			string nicks = AskText("Your nicks, separated by ';'", DB.options.nicks);
			if (nicks != null)
			{
				DB.options.nicks = nicks;
				FillLists();
			}
		}

		/// <summary>
		/// A one-line text box with OK; returns the text, or null when the window is closed
		/// without OK.
		/// </summary>
		private string AskText(string title, string text)
		{
			using (Form f = new Form { Text = title, ClientSize = new Size(360, 60), FormBorderStyle = FormBorderStyle.FixedDialog })
			{
				TextBox tb = new TextBox { Text = text, Dock = DockStyle.Top };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				f.Controls.AddRange(new Control[] { tb, ok });
				f.AcceptButton = ok;
				return f.ShowDialog(this) == DialogResult.OK ? tb.Text : null;
			}
		}

		private FormStatistics formStatistics;
		private FormGtlRankHandicap formGtlRankHandicap;

		/// <summary>
		/// Both windows hide when closed, so one instance each is kept; its lists are registered
		/// in DB and filled when it is made.
		/// </summary>
		internal FormStatistics OpenStatistics()
		{
			if (formStatistics == null)
			{
				formStatistics = new FormStatistics(this);
				DB.listBoxesTracks.Add(formStatistics.listBoxTracks);
				DB.listBoxesCars.Add(formStatistics.listBoxCars);
				DB.listBoxesDrivers.Add(formStatistics.listBoxDrivers);
				DB.comboboxesSimulators.Add(formStatistics.comboBoxFilterSim);
				FillLists();
			}
			formStatistics.Show();
			formStatistics.Activate();
			return formStatistics;
		}

		internal FormGtlRankHandicap OpenGtlRankHandicap()
		{
			if (formGtlRankHandicap == null)
			{
				formGtlRankHandicap = new FormGtlRankHandicap(this);
				DB.listBoxesCars.Add(formGtlRankHandicap.listBoxCars);
				FillLists();
			}
			formGtlRankHandicap.Show();
			formGtlRankHandicap.Activate();
			return formGtlRankHandicap;
		}

		private void menuTrackAliases_Click(object sender, EventArgs e)
		{
			using (FormTrackAliases f = new FormTrackAliases())
				f.ShowDialog(this);
		}

		private void menuFixCareer_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog { CheckFileExists = true, DefaultExt = "blt", Filter = "Career files (*.blt)|*.blt|All files (*.*)|*.*" };
			if (ofd.ShowDialog(this) == DialogResult.OK)
				OpenFixCareer(ofd.FileName);
		}

		internal static FormFixCareer OpenFixCareer(string careerFile)
		{
			FormFixCareer f = new FormFixCareer(File.ReadAllText(careerFile));
			f.Show();
			return f;
		}

		/// <summary>
		/// Hands each converter the files it accepts and adds their grand prix to DB.championship.
		/// A plug-in's failure and files no converter accepts are shown to the user.
		/// </summary>
		internal void LoadLogs(List<string> files)
		{
			try
			{
				ConvertLogs(files);
			}
			catch (FenbeTecException ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			DB.championship.EndUpdate();
			FillLists();
		}

		/// <summary>
		/// Refills the lists, selects their Any rows when the options ask for it, and filters the
		/// grand prix list by them.
		/// </summary>
		private void FillLists()
		{
			DB.FillLists();
			if (DB.options.autoAny)
			{
				listBoxTracks.SelectedIndex = 0;
				listBoxCars.SelectedIndex = 0;
				listBoxDrivers.SelectedItem = Driver.anyDriver;
			}
			Filter();
		}

		internal void ConvertLogs(List<string> files)
		{
			List<List<string>> fileNames = new List<List<string>>();
			int accepted = 0;
			foreach (ILogConverter converter in Plugins.converters)
			{
				List<string> list = files.FindAll(converter.IsSupportedLogFile);
				fileNames.Add(list);
				accepted += list.Count;
			}
			if (accepted == 0)
				throw new FenbeTecWrongLogFilesException("None of the chosen files is a log that a converter reads.");

			for (int i = 0; i < Plugins.converters.Count; i++)
			{
				if (fileNames[i].Count == 0)
					continue;
				NativePluginContext ctx = new NativePluginContext();
				ctx.championship = DB.championship;
				ctx.fileNames = fileNames[i];
				ctx.ignoreOfflineGPs = DB.options.ignoreOfflineRaces;
				ctx.ignoreAborted = DB.options.ignoreAbortedRaces;
				ctx.playerNicks = DB.options.nicks;
				ctx.minProgress = 0;
				ctx.maxProgress = 100;
				ctx.ReportProgress = ReportProgress;
				try
				{
					if (Plugins.converters[i] is INativeConverter)
						((INativeConverter)Plugins.converters[i]).ConvertToChampionship(ctx);
					else if (Plugins.converters[i] is ICommonFormatConverter)
					{
						ctx.fileNames = ((ICommonFormatConverter)Plugins.converters[i]).ConvertToCommonFormat(ctx);
						Plugins.cfConverter.ConvertToChampionship(ctx);
					}
				}
				catch (Exception ex)
				{
					throw new FenbeTecPluginErrorException("Some problems encountered with '" + Plugins.converters[i].GetType() + "' plugin: " + ex.Message, ex);
				}
			}
			progressBar.Value = 0;
		}

		private void ReportProgress(double progress)
		{
			progressBar.Value = Math.Max(0, Math.Min(100, (int)progress));
			Application.DoEvents();
		}

		/// <summary>
		/// Lists the grand prix on the selected tracks with a selected car and driver, then those
		/// of the chosen simulator ("" is any) and, when checkBoxDate is on, within the dates.
		/// </summary>
		internal void Filter()
		{
			List<Track> tracks = new List<Track>();
			foreach (TrackItem item in listBoxTracks.SelectedItems)
				tracks.AddRange(item.tracks);
			List<Car> cars = new List<Car>();
			foreach (CarItem item in listBoxCars.SelectedItems)
				cars.AddRange(item.cars);
			List<Driver> drivers = new List<Driver>();
			foreach (Driver driver in listBoxDrivers.SelectedItems)
				drivers.Add(driver);

			string sim = comboBoxFilterSim.SelectedItem as string ?? "";
			listViewGrandPrix.BeginUpdate();
			listViewGrandPrix.Items.Clear();
			foreach (GrandPrix gp in Logic.GetRacesByTrackCarDriver(tracks, cars, drivers))
			{
				if (sim != "" && gp.game != sim)
					continue;
				if (checkBoxDate.Checked && (gp.race.start.Date < dateTimePickerFrom.Value.Date || gp.race.start.Date > dateTimePickerTo.Value.Date))
					continue;
				ListViewItem item = new ListViewItem(new string[] {
					gp.race.start.ToString("yyyy-MM-dd HH:mm"), gp.game, gp.track.ToString(),
					gp.competitorsCount.ToString(), gp.race.winner == null ? "" : gp.race.winner.driver.ToString() });
				item.Tag = gp;
				listViewGrandPrix.Items.Add(item);
			}
			listViewGrandPrix.EndUpdate();
		}

		private void menuFtp_Click(object sender, EventArgs e)
		{
			string address = AskText("FTP folder (ftp://user:pass@host/dir)", "ftp://");
			if (address != null)
				DownloadFromFTP(address);
		}

		/// <summary>
		/// FormFTP fetches the logs a converter reads into the cache folder and, on OK, has put
		/// every file of that folder into the list, which is then loaded.
		/// </summary>
		internal void DownloadFromFTP(string ftpDirectory)
		{
			List<string> fileNames = new List<string>();
			using (Forms.FormFTP f = new Forms.FormFTP(ftpDirectory, fileNames))
			{
				if (f.ShowDialog(this) == DialogResult.OK)
					LoadLogs(fileNames);
			}
		}

		/// <summary>
		/// At start (Program.Main): reads options.checkForUpdatesURL and shows a newer version
		/// than this one with its date, info and download address.
		/// </summary>
		internal void CheckForUpdates()
		{
			if (!DB.options.checkForUpdates || DB.options.workOffline)
				return;
			Updater updater = new Updater(DB.options.checkForUpdatesURL);
			if (!updater.InformationIsAvailable)
				return;
			DB.options.lastCheckForUpdates = DateTime.Now;
			if (!updater.IsThereNewerVersion)
				return;
			Form f = new Form { Text = "A newer version is available", ClientSize = new Size(420, 200), FormBorderStyle = FormBorderStyle.FixedDialog };
			TextBox tb = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill,
				Text = "Version " + updater.Version + " of " + updater.Date + "\r\n\r\n" + updater.Info + "\r\n\r\nDownload: " + updater.DownloadURL };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			f.Controls.AddRange(new Control[] { tb, ok });
			f.AcceptButton = ok;
			f.ShowDialog(this);
		}

		/// <summary>
		/// The install folders of the games whose converters look them up (GT Legends, BMW M3
		/// Challenge).
		/// </summary>
		internal static void FindGamesPaths()
		{
			foreach (string key in new string[] { @"SOFTWARE\10tacle Studios\GTL", @"SOFTWARE\Blimey! Games\BMW" })
			{
				RegistryKey game = Registry.LocalMachine.OpenSubKey(key);
				string dir = game == null ? null : game.GetValue("InstallDir") as string;
				if (dir != null && !DB.gamesPaths.Contains(dir))
					DB.gamesPaths.Add(dir);
			}
		}

		private const string ExtraStatsWarning = "Your '%g' game doesn't save verbose statistics for player '%p' (it's normal by default), " +
			"so your race results may be unavailable. Enable verbose statistics in game options?";

		/// <summary>
		/// At start (Program.Main): offers each player file under DB.gamesPaths whose "Extra Stats"
		/// is off; Yes turns it on, and the "don't ask me anymore" answers (Retry, Ignore) turn the
		/// check off.
		/// </summary>
		internal void VerifyExtraStats()
		{
			foreach (string gamePath in DB.gamesPaths)
			{
				foreach (PLRFile plr in PLRFile.FindAllPLRs(gamePath))
				{
					if (!DB.options.verifyExtraStatsValue)
						return;
					string value = plr["Extra Stats"];
					if (value == null || value == "1")
						continue;
					DialogResult answer;
					using (FormEnableExtraStats f = new FormEnableExtraStats(ExtraStatsWarning.Replace("%g", Path.GetFileName(gamePath)).Replace("%p", plr.GetDriverName())))
						answer = f.ShowDialog(this);
					if (answer == DialogResult.Yes || answer == DialogResult.Retry)
					{
						plr["Extra Stats"] = "1";
						plr.Save();
					}
					if (answer == DialogResult.Retry || answer == DialogResult.Ignore)
						DB.options.verifyExtraStatsValue = false;
				}
			}
		}

		internal static FormReport OpenReport(GrandPrix grandPrix)
		{
			FormReport reportForm = new FormReport();
			reportForm.ShowInTaskbar = true;
			reportForm.Text = grandPrix.game + ": " + grandPrix.track + ", " + grandPrix.race.start;
			// The list shows only a pair's race 1; its button ("Race #2 Report") opens race 2.
			reportForm.toolStripButtonSecondRaceReport.Visible = grandPrix.nextGrandPrix != null;
			GrandPrixReport report = new GrandPrixReport(grandPrix);
			report.form = reportForm;
			report.MakeReport();
			reportForm.GReport = report;
			reportForm.Show();
			return reportForm;
		}
	}
}
