/*
 * Shows a review of a career file's per-track records, checked against the user's recorded laps
 * and against reference laptimes, and writes out a corrected copy. The constructor starts the
 * reference-time worker. When it completes, it starts the career-check worker. That worker splits
 * the text into sections, flags each one, and returns a sorted list that its completion handler
 * turns into CareerItem controls. sectionsData and careerStartText are filled by the check worker
 * and read by the save handler, so saving waits until the check has finished and the Save button
 * has been enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Drawing;


namespace Brarelor.WELVALIX

{
    public class FormFixCareer : Form
    {
        /// <summary>
        /// Raw career text given to the constructor; it is re-parsed in full on every check,
        /// including after a refresh.
        /// </summary>
        readonly string careerText;
        readonly List<CareerItemData> sectionsData;   //data associated to each track
        /// <summary>
        /// Text before the first section marker, set by the check worker and written back unchanged
        /// as the header of the saved file.
        /// </summary>
        string careerStartText = "";
        /// <summary>
        /// Created on the first reference-worker run and refreshed in place on later runs; it stays
        /// null if the first load throws.
        /// </summary>
        GtlReferenceLaptimes referenceTimes;
        FlowLayoutPanel flowLayoutPanel;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonSaveAs;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton1;
        private ToolStripContainer toolStripContainer1;
        private ToolStripButton toolStripButtonRefresh;
        private ToolStripButton toolStripButtonAutoFix;
        private Label labelMessage;
        private BackgroundWorker backgroundWorkerReferenceTimes;
        private BackgroundWorker backgroundWorkerCheckCareer;
        private ToolStripButton toolStripButtonVisit;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Designer container released in Dispose; nothing in InitializeComponent adds to it.
        /// </summary>
        IContainer components = null;

        public FormFixCareer(string career)
        {
            InitializeComponent();
            careerText = career;
            // Keeps the designer width but sets the height to three quarters of the primary
            // screen, e.g. 1080 pixels gives 810.
            this.Size = new Size(this.Size.Width, SystemInformation.PrimaryMonitorSize.Height * 3 / 4);
            sectionsData = new List<CareerItemData>();
            labelMessage.Text = "Loading reference laptimes ...";
            labelMessage.Visible = true;
            // False means create the reference laptimes rather than refresh them; the check only
            // starts from this worker's completion handler.
            backgroundWorkerReferenceTimes.RunWorkerAsync(false);
        }

        /// <summary>
        /// Returns the text after "parameter =" on the first matching line, ignoring case and
        /// leading spaces, e.g. "TotalNumLaps=12" gives "12"; returns "" when no line matches.
        /// Carriage returns are stripped first so that $ matches at each line end.
        /// </summary>
        string ExtractValue(string parameter, string section)
        {
            Regex regex = new Regex("^\\s*" + parameter + "\\s*=\\s*(?<value>.*)\\s*$",
                RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(section.Replace("\r", ""));
            if (m.Success)
            {
                return m.Result("${value}");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Matches the line in a copy without carriage returns, then swaps the old value for the
        /// new one within that line and replaces that line text in the original section, so the
        /// other lines and CRLF endings are kept. A section with no matching line comes back
        /// unchanged.
        /// </summary>
        string ReplaceValue(string parameter, string newValue, string section)
        {
            Regex regex = new Regex("^\\s*(?<line>" + parameter + "\\s*=\\s*(?<value>.*))\\s*$",
                RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(section.Replace("\r", ""));
            if (m.Success)
            {
                var oldValue = m.Result("${value}");
                var oldLine = m.Result("${line}");
                var newLine = oldLine.Replace(oldValue, newValue);
                return section.Replace(oldLine, newLine);
            }
            else return section;
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.FileName = "career_fixed.blt";
            sfd.DefaultExt = "blt";
            sfd.Filter = "Career files (*.blt)|*.blt|All files (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                var stream = new StreamWriter(sfd.FileName);
                // TrimEnd with an empty array trims trailing whitespace, so the header ends with
                // exactly one CRLF.
                stream.Write(careerStartText.TrimEnd(new char[] { }) + "\r\n");
                foreach (var data in sectionsData)
                {
                    // Entries with null text, such as the ItemToBeAdded ones as the checker builds
                    // them, are skipped here.
                    if (data.text != null)
                    {
                        stream.Write("[PLAYERTRACKSTAT]\r\n");
                        // Each section was split off without its marker, so the marker is written
                        // again and laps and best time are replaced with the values now held in
                        // the data object.
                        var section = ReplaceValue("TotalNumLaps", data.laps.ToString(), data.text);
                        // Six decimals with a dot whatever the culture, e.g. 83.1239 becomes
                        // "83.123900".
                        section = ReplaceValue("BestLapTime", data.laptime.ToString("0.000000").Replace(",", "."), section);
                        // Undoes the underscore spelling that the check uses for the car lookup.
                        section = section.Replace("CHEVROLET_CORVETTE", "CHEVROLET CORVETTE");
                        section = section.Trim();
                        stream.Write(section + "\r\n");
                    }
                }
                stream.Close();
                Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only the reference worker is cancelled; the check worker is left to finish.
            if (backgroundWorkerReferenceTimes.IsBusy)
            {
                backgroundWorkerReferenceTimes.CancelAsync();
            }
            Close();

        }

        private void toolStripButtonAutoFix_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you really sure you want to autofix all " +
                "suspicious entries in your career file?", Properties.Settings.Default.FullName, 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Every control in the panel is a CareerItem, added by the check completion
                // handler; the button is disabled afterwards.
                foreach (CareerItem item in flowLayoutPanel.Controls)
                {
                    item.AutoFix();
                }
                toolStripButtonAutoFix.Enabled = false;
            }
        }

        /// <summary>
        /// The argument is true for a refresh of the existing object and false for the first load.
        /// </summary>
        private void backgroundWorkerReferenceTimes_DoWork(object sender, DoWorkEventArgs e)
        {
            //e.Argument denotes wether we plan to refresh GT Legends Rank times or not
            if ((bool)e.Argument)
            {
                //reload reference times
                referenceTimes.Refresh(true);
            }
            else
            {
                referenceTimes = new GtlReferenceLaptimes();
            }
        }

        private void backgroundWorkerReferenceTimes_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                labelMessage.Text = "Could not load reference laptimes: " + e.Error.Message;
                // Refresh stays disabled when the first load failed, because no object exists to
                // refresh.
                toolStripButtonRefresh.Enabled = referenceTimes != null;
                return;
            }
            labelMessage.Text = "Checking the career file ...";
            backgroundWorkerCheckCareer.RunWorkerAsync(careerText);
   
        }

        private void backgroundWorkerCheckCareer_DoWork(object sender, DoWorkEventArgs e)
        {
            var careerText = e.Argument as string;
            var greenCorvette = DB.championship.GetCarByShortName("Chevrolet Corvette");

            var items = new List<CareerItemData>();

            // sections[0] is treated as the header and each later element as one track record.
            string[] sections = careerText.Split(new[] { "[PLAYERTRACKSTAT]" }, StringSplitOptions.RemoveEmptyEntries);
            //return if insufficient number of sections
            if (sections.Length == 0)
            {
                e.Result = items;
                return;
            }

            careerStartText = sections[0];

            //load your nicks
            var drivers = new List<Driver>();

            // Nicks are separated by semicolons; blank ones are skipped.
            foreach (var nick in DB.options.nicks.Split(';'))
            {
                if (nick.Trim() != "")
                {
                    drivers.Add(DB.championship.GetDriverByName(nick.Trim()));
                }
            }

            //load track records for your nicks
            var records = Logic.GetTrackRecords(DB.championship.carItems, drivers, 0, RecordsGrouping.ByCar);
            var trackRecords = new Dictionary<Track, List<Lap>>();
            string shortName;

            // Record keys are track strings; each key is mapped to the first Track whose ToString
            // matches, and keys with no match are dropped.
            foreach (var trackShortName in records.Keys)
            {
                shortName = trackShortName;
                bool found = false;
                foreach (TrackItem ti in DB.trackList)
                {
                    foreach (Track track in ti.tracks)
                    {
                        if (track.ToString() == shortName)
                        {
                            trackRecords.Add(track, records[shortName]);
                            found = true;
                            break;
                        }
                    }
                    if (found) break;
                }
            }

            for (int i = 1; i < sections.Length; i++)
            {
                var data = new CareerItemData();
                data.text = sections[i];
                shortName = ExtractValue("TrackName", sections[i]);
                data.track = TrackRepository.GetTrackByShortName(shortName);
                if (data.track == null)
                    data.track = TrackRepository.AddNewTrack(shortName, -1);
                var carDescription = ExtractValue("CarDescription", sections[i]);
                // The file spells this car with a space, while the lookup needs the underscore
                // form.
                if (carDescription.ToUpper() == "CHEVROLET CORVETTE")
                {
                    carDescription = "CHEVROLET_CORVETTE";
                }
                data.car = DB.championship.GetCarByName(carDescription, carDescription, "");
                var lapsString = ExtractValue("TotalNumLaps", sections[i]);
                int lapsInteger;
                if (int.TryParse(lapsString, out lapsInteger))
                {
                    data.laps = lapsInteger;
                }
                else
                {
                    data.laps = 0;
                }
                // The file uses a dot, so it is swapped for the current culture's separator before
                // parsing; unparsable laps or times become 0.
                var laptimeString = ExtractValue("BestLapTime", sections[i]).Replace(".",
                    NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                double laptimeDouble;
                if (double.TryParse(laptimeString, out laptimeDouble))
                {
                    data.laptime = laptimeDouble;
                }
                else
                {
                    data.laptime = 0;
                }

                //determine the number of laps
                var calcLaps = 0;
                foreach (var drv in drivers)
                {
                    calcLaps += Statistics.GetLapsNumber(drv, data.car, data.track, DB.championship);
                }
                data.calcLaps = calcLaps;

                // Reference time for this track and car class; it is used below with a 5-second
                // margin.
                data.referenceLaptime = referenceTimes[data.track, data.car.carClass];


                if (!trackRecords.ContainsKey(data.track))
                {
                    // No recorded laps on this track, so the only test is whether the time is more
                    // than 5 s below reference, e.g. 84.9 against 90.0 is flagged for removal.
                    if (data.laptime < data.referenceLaptime - 5)
                        data.flag = CareerItemFlag.ItemToBeRemoved;
                    else
                        data.flag = CareerItemFlag.NormalItem;
                }
                else
                {
                    var laps = trackRecords[data.track];
                    Lap currentLap = null;
                    // Picks the first recorded lap for the same car.
                    foreach (var lap in laps)
                    {
                        if (lap.competitor.car == data.car)
                        {
                            currentLap = lap;
                            break;
                        }
                    }
                    Lap lapCorvette = null;
                    // For the Corvette the other car variant's lap is also looked up, and data.car
                    // is switched to that variant if a lap exists.
                    if (carDescription.ToUpper() == "CHEVROLET_CORVETTE")
                    {
                        foreach (var lap in laps)
                        {
                            if (lap.competitor.car == greenCorvette)
                            {
                                lapCorvette = lap;
                                data.car = greenCorvette;
                                break;
                            }
                        }
                    }
                    if (currentLap != null && lapCorvette != null)
                    {
                        // Keeps the faster of the two laps and recounts laps for the switched car.
                        if (currentLap.time > lapCorvette.time)
                        {
                            //determine the number of laps
                            calcLaps = 0;
                            foreach (var drv in drivers)
                            {
                                calcLaps += Statistics.GetLapsNumber(drv, data.car, data.track, DB.championship);
                            }
                            data.calcLaps = calcLaps;

                            currentLap = lapCorvette;
                        }
                    }
                    else if (currentLap == null)
                    {
                        //determine the number of laps
                        calcLaps = 0;
                        foreach (var drv in drivers)
                        {
                            calcLaps += Statistics.GetLapsNumber(drv, data.car, data.track, DB.championship);
                        }
                        data.calcLaps = calcLaps;

                        currentLap = lapCorvette;
                    }

                    if (currentLap != null)
                    {
                        // Removing a matched lap keeps it out of the list of records to add at the
                        // end.
                        laps.Remove(currentLap);
                        if (data.laptime < data.referenceLaptime - 5)
                            data.flag = CareerItemFlag.ItemToBeRemoved;
                        else
                        {
                            //take into account the algorith of BrarelorCore.VSDataFile.cpp:
                            data.calcLaptime = currentLap.time + 0.000499;
                            // Any career time less than 0.00005 above the expected value, lower
                            // times included, counts as equal, e.g. record 83.1234 gives
                            // 83.123899, and a career time of 83.1239 is accepted.
                            if (data.laptime - data.calcLaptime < 0.00005)
                            {
                                //GTL does that check too
                                data.calcLaptime = data.laptime;
                            }


                            // Normal only if the time matches, is no more than about 5 s below
                            // reference, and the stored laps are at least the counted laps.
                            if (data.laptime == data.calcLaptime 
                                && data.laptime - data.referenceLaptime + 5.0000001 >= 0 
                                && data.laps >= data.calcLaps)


                                data.flag = CareerItemFlag.NormalItem;
                            else
                                data.flag = CareerItemFlag.WrongItem;
                            laps.Remove(currentLap);
                        }
                    }
                    else
                    {
                        if (data.laptime < data.referenceLaptime - 5)
                            data.flag = CareerItemFlag.ItemToBeRemoved;
                        else
                            data.flag = CareerItemFlag.NormalItem;
                    }
                }



                // Added both to the shared list used by saving and to the result list shown on
                // screen.
                sectionsData.Add(data);
                items.Add(data);
            }

            // add track records no record in career
            foreach (var track in trackRecords.Keys)
            {
                // Laps left here had no matching section in the file, so each becomes an entry to
                // add, with its text built in the file's own key=value layout.
                foreach (Lap rec in trackRecords[track])
                {
                    var data = new CareerItemData();
                    data.track = track;
                    data.car = rec.competitor.car;
                    data.flag = CareerItemFlag.ItemToBeAdded;
                    data.laps = 0;
                    data.laptime = 0;
                    //determine the number of laps
                    var calcLaps = 0;
                    foreach (var drv in drivers)
                    {
                        calcLaps += Statistics.GetLapsNumber(drv, data.car, data.track, DB.championship);
                    }
                    data.calcLaps = calcLaps;

                    // Same 0.000499 offset as for matched laps.
                    data.calcLaptime = rec.time + 0.000499;

                    data.textToAdd = "TrackName=" + track.shortName.ToUpper() + "\r\nTrackFile="
                        + track.trackFile.ToUpper() + "\r\nMode=0\r\nCarDescription="
                        + data.car.shortName.ToUpper() + "\r\nTotalNumLaps=" + data.calcLaps
                        + "\r\nBestLapTime=" + data.calcLaptime.ToString("0.000000");

                    if (data.car == greenCorvette)
                    {
                        // The Corvette variant is looked up under a fixed class name rather than
                        // its own carClass.
                        data.referenceLaptime = referenceTimes[track, "GTC/TC76"];
                    }
                    else
                    {
                        data.referenceLaptime = referenceTimes[track, data.car.carClass];
                    }
                    sectionsData.Add(data);
                    items.Add(data);
                }
            }
            // Sorting relies on CareerItemData's own comparison.
            items.Sort();
            e.Result = items;
        }

        private void backgroundWorkerCheckCareer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            int counter = 0;
            // Builds a control for each item and counts every flag other than NormalItem.
            List<CareerItemData> items = e.Result as List<CareerItemData>;
            flowLayoutPanel.Visible = false;
            flowLayoutPanel.Controls.Clear();
            foreach (var item in items)
            {
                CareerItem ci = new CareerItem(item);
                if (item.flag != CareerItemFlag.NormalItem)
                {
                    counter++;
                }

                flowLayoutPanel.Controls.Add(ci);

            }

            toolStripButtonAutoFix.Enabled = counter > 0;
            toolStripButtonSaveAs.Enabled = true;
            toolStripButtonRefresh.Enabled = true;
            flowLayoutPanel.Visible = true;

            // The label stays visible with a success message when nothing is flagged, and is
            // hidden when there are items to review.
            if (counter == 0)
            {
                labelMessage.Text = "All your career records seem to be correct.";
            }
            else
            {
                labelMessage.Visible = false;
            }
           

        }

        /// <summary>
        /// Disables the buttons and clears the shared list before reloading; the check runs again
        /// after the refresh completes, as on the first load.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            labelMessage.Text = "Refreshing reference laptimes ...";
            labelMessage.Visible = true;
            toolStripButtonRefresh.Enabled = false;
            toolStripButtonSaveAs.Enabled = false;
            sectionsData.Clear();
            backgroundWorkerReferenceTimes.RunWorkerAsync(true);
        }

        private void toolStripButtonVisit_Click(object sender, EventArgs e)
        {
            // Hands the address to the shell, which opens it in the default browser.
            Process.Start("http://gtl.gplrank.info");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The label is added before the panel and both fill the content area, so the label sits on
        /// top while it is visible. Save, Autofix and Refresh start disabled until the check
        /// finishes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFixCareer));
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAutoFix = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVisit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.labelMessage = new System.Windows.Forms.Label();
            this.backgroundWorkerReferenceTimes = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerCheckCareer = new System.ComponentModel.BackgroundWorker();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.BackColor = System.Drawing.Color.Lavender;
            this.flowLayoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(832, 549);
            this.flowLayoutPanel.TabIndex = 2;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSaveAs,
            this.toolStripButtonAutoFix,
            this.toolStripSeparator2,
            this.toolStripButtonRefresh,
            this.toolStripButtonVisit,
            this.toolStripSeparator1,
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(545, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.Enabled = false;
            this.toolStripButtonSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveAs.Image")));
            this.toolStripButtonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Size = new System.Drawing.Size(114, 22);
            this.toolStripButtonSaveAs.Text = "Save Career As...";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // toolStripButtonAutoFix
            // 
            this.toolStripButtonAutoFix.Enabled = false;
            this.toolStripButtonAutoFix.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAutoFix.Image")));
            this.toolStripButtonAutoFix.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAutoFix.Name = "toolStripButtonAutoFix";
            this.toolStripButtonAutoFix.Size = new System.Drawing.Size(76, 22);
            this.toolStripButtonAutoFix.Text = "Autofix All";
            this.toolStripButtonAutoFix.Click += new System.EventHandler(this.toolStripButtonAutoFix_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.Enabled = false;
            this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRefresh.Image")));
            this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Size = new System.Drawing.Size(193, 22);
            this.toolStripButtonRefresh.Text = "Refresh GTLRank Reference Times";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripButtonVisit
            // 
            this.toolStripButtonVisit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonVisit.Image")));
            this.toolStripButtonVisit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonVisit.Name = "toolStripButtonVisit";
            this.toolStripButtonVisit.Size = new System.Drawing.Size(94, 22);
            this.toolStripButtonVisit.Text = "Visit GTL Rank";
            this.toolStripButtonVisit.Click += new System.EventHandler(this.toolStripButtonVisit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::Brarelor.Properties.Resources.DeleteHS;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(53, 22);
            this.toolStripButton1.Text = "Close";
            this.toolStripButton1.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.labelMessage);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.flowLayoutPanel);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(832, 549);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(832, 574);
            this.toolStripContainer1.TabIndex = 4;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // labelMessage
            // 
            this.labelMessage.BackColor = System.Drawing.Color.Lavender;
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMessage.Location = new System.Drawing.Point(0, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(832, 549);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "label1";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelMessage.Visible = false;
            // 
            // backgroundWorkerReferenceTimes
            // 
            this.backgroundWorkerReferenceTimes.WorkerSupportsCancellation = true;
            this.backgroundWorkerReferenceTimes.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerReferenceTimes_DoWork);
            this.backgroundWorkerReferenceTimes.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerReferenceTimes_RunWorkerCompleted);
            // 
            // backgroundWorkerCheckCareer
            // 
            this.backgroundWorkerCheckCareer.WorkerSupportsCancellation = true;
            this.backgroundWorkerCheckCareer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckCareer_DoWork);
            this.backgroundWorkerCheckCareer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckCareer_RunWorkerCompleted);
            // 
            // FormFixCareer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(832, 574);
            this.Controls.Add(this.toolStripContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(460, 150);
            this.Name = "FormFixCareer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GT Legends Career File";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
