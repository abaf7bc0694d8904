/*
 * Checks a career text against lap records and reference lap times, then lets the user fix it and
 * save a corrected copy. A first background worker creates or refreshes the reference lap times.
 * When it completes, it starts a second worker that splits the text into [PLAYERTRACKSTAT]
 * sections and flags each one by comparing it with lap counts and records computed for the
 * configured nicknames. The completion handler shows the flagged items as CareerItem controls,
 * which Autofix and Save As then act on. The workers must run in that order, because the check
 * reads referenceTimes; Refresh reruns the same chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using ICSharpCode.SharpZipLib.Zip;

using Brarelor.Properties;

namespace Brarelor {
    public class FormFixCareer : Form {
        /// <summary>
        /// Text before the first section marker, set by the check worker and written first on save.
        /// </summary>
        private string careerStartText;
        /// <summary>
        /// Kept so that a refresh can run the check again on the same input.
        /// </summary>
        private readonly String careerText;
        /// <summary>
        /// Every checked item in discovery order, unsorted; the save handler iterates this list
        /// while the display uses a sorted copy, so saved order and shown order can differ.
        /// </summary>
        private readonly List<CareerItemData> sectionsData;
        /// <summary>
        /// Created by the first reference-worker run and refreshed in place on later runs.
        /// </summary>
        private GtlReferenceLaptimes referenceTimes;
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel;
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
        /// Sets the height to three quarters of the primary monitor, then starts the chain with
        /// false, meaning create reference times rather than refresh them.
        /// </summary>
        public FormFixCareer(String career) {
            InitializeComponent();

            this.careerText = career;
            Size = new Size(Size.Width, SystemInformation.PrimaryMonitorSize.Height * 3 / 4);
            this.sectionsData = new List<CareerItemData>();
            labelMessage.Text = "Loading reference laptimes ...";
            labelMessage.Visible = true;
            backgroundWorkerReferenceTimes.RunWorkerAsync(false);
        }

        /// <summary>
        /// Builds a case-insensitive multiline pattern with the parameter inserted unescaped,
        /// strips \r so $ matches at each \n, and returns the first matching line's value, e.g.
        /// "BestLapTime=92.5" gives "92.5"; returns "" when no line matches.
        /// </summary>
        private String ExtractValue(String parameter, String section) {
            Regex regex = new Regex(@"^\s*" + parameter + @"\s*=\s*(?<value>.*)\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = regex.Match(section.Replace("\r", ""));

            if (match.Success) {
                return match.Result("${value}");
            } else {
                return "";
            }
        }

        /// <summary>
        /// The line is found in a \r-stripped copy, but the plain string Replace runs on the
        /// original section, so every occurrence of that line text changes; e.g. "TotalNumLaps=12"
        /// with "15" becomes "TotalNumLaps=15". Returns the section unchanged when no line matches.
        /// </summary>
        private String ReplaceValue(String parameter, String newValue, String section) {
            Regex regex = new Regex(@"^\s*(?<line>" + parameter + @"\s*=\s*(?<value>.*))\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = regex.Match(section.Replace("\r", ""));

            if (match.Success) {
                String oldValue = match.Result("${value}");
                String line = match.Result("${line}");
                String newLine = line.Replace(oldValue, newValue);
                return section.Replace(line, newLine);
            } else {
                return section;
            }
        }

        /// <summary>
        /// Wired to Save As. Writes the trimmed header, then each item that has section text,
        /// re-adding the marker that Split removed and overwriting laps and best time with the
        /// item's values.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e) {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.FileName = "career_fixed.blt";
            saveFileDialog.DefaultExt = "blt";
            saveFileDialog.Filter = "Career files (*.blt)|*.blt|All files (*.*)|*.*";
            if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                StreamWriter streamWriter = new StreamWriter(saveFileDialog.FileName);
                streamWriter.Write(careerStartText.TrimEnd() + "\r\n");
                foreach (CareerItemData sectionData in sectionsData) {
                    if (sectionData.text != null) {
                        streamWriter.Write("[PLAYERTRACKSTAT]\r\n");
                        String newSection = ReplaceValue("TotalNumLaps", sectionData.laps.ToString(), sectionData.text);
                        // Six decimals with commas turned into periods keeps a period in the file
                        // whatever the culture, e.g. 92.5 becomes "92.500000".
                        newSection = ReplaceValue("BestLapTime", sectionData.laptime.ToString("0.000000").Replace(",", "."), newSection);
                        // Restores the spaced car name that the check replaced with an underscore
                        // for the car lookup.
                        newSection = newSection.Replace("CHEVROLET_CORVETTE", "CHEVROLET CORVETTE");
                        newSection = newSection.Trim();
                        streamWriter.Write(newSection + "\r\n");
                    }
                }
                streamWriter.Close();
                Close();
            }
        }

        /// <summary>
        /// Wired to Close; asks a running reference worker to cancel before closing the form.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) {
            if (backgroundWorkerReferenceTimes.IsBusy) {
                backgroundWorkerReferenceTimes.CancelAsync();
            }
            Close();
        }

        /// <summary>
        /// Confirms with No as the default, then calls AutoFix on each panel control; the cast
        /// holds because the completion handler adds only CareerItem controls. Disabling the button
        /// allows one autofix per check.
        /// </summary>
        private void toolStripButtonAutoFix_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Are you really sure you want to autofix all suspicious entries in your career file?", Settings.Default.FullName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                foreach (CareerItem teatPitItem in flowLayoutPanel.Controls) {
                    teatPitItem.AutoFix();
                }
                toolStripButtonAutoFix.Enabled = false;
            }
        }

        /// <summary>
        /// The argument chooses between refreshing the existing reference times (true) and
        /// constructing new ones (false), both off the UI thread.
        /// </summary>
        private void backgroundWorkerReferenceTimes_DoWork(object sender, DoWorkEventArgs e) {
            if ((bool)e.Argument) {
                this.referenceTimes.Refresh(true);
            } else {
                this.referenceTimes = new GtlReferenceLaptimes();
            }
        }

        private void backgroundWorkerReferenceTimes_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // A failed refresh that leaves earlier times in place still continues; only
            // cancellation, or an error with no times loaded, stops the chain here.
            if (e.Cancelled || (e.Error != null && referenceTimes == null)) {
                labelMessage.Text = "Reference laptimes could not be loaded.";
                labelMessage.Visible = true;
                return;
            }
            labelMessage.Text = "Checking the career file ...";
            backgroundWorkerCheckCareer.RunWorkerAsync(careerText);
        }

        private void backgroundWorkerCheckCareer_DoWork(object sender, DoWorkEventArgs e) {
            String careerText = e.Argument as String;
            Car corvette = DB.championship.GetCarByShortName("Chevrolet Corvette");

            List<CareerItemData> result = new List<CareerItemData>();
            // Split drops the markers and empty entries; element 0 is taken as the header, so text
            // that starts directly with a marker has its first section used as the header.
            String[] sections = careerText.Split(new String[] { "[PLAYERTRACKSTAT]" }, StringSplitOptions.RemoveEmptyEntries);

            // Empty input yields an empty result and leaves careerStartText unchanged.
            if (sections.Length == 0) {
                e.Result = result;
                return;
            }
            careerStartText = sections[0];

            List<Driver> drivers = new List<Driver>();
            // Nicknames are a semicolon list; blank entries are skipped.
            foreach (string nick in DB.options.nicks.Split(';')) {
                if (nick.Trim() != "") {
                    Driver driver = DB.championship.GetDriverByName(nick.Trim());
                    drivers.Add(driver);
                }
            }

            // Records for the configured drivers, grouped by car and keyed by track name text.
            Dictionary<string, List<Lap>> gtlTimes = Logic.GetTrackRecords(DB.championship.carItems, drivers, 0, RecordsGrouping.ByCar);
            Dictionary<Track, List<Lap>> personalTimes = new Dictionary<Track, List<Lap>>();

            // Turns track names into Track objects by matching ToString against every known track;
            // the first match wins, and names with no match are dropped.
            foreach (string trackName in gtlTimes.Keys) {
                bool found = false;
                foreach (TrackItem trackItem in DB.trackList) {
                    foreach (Track track in trackItem.tracks) {
                        if (track.ToString() == trackName) {
                            personalTimes.Add(track, gtlTimes[trackName]);
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        break;
                    }
                }
            }

            // Starts at 1 to skip the header.
            for (int i = 1; i < sections.Length; i++) {
                CareerItemData sectionData = new CareerItemData();
                sectionData.text = sections[i];

                String trackName = ExtractValue("TrackName", sections[i]);
                // Unknown track names are added to the repository so each section has a track.
                sectionData.track = TrackRepository.GetTrackByShortName(trackName);
                if (sectionData.track == null) {
                    sectionData.track = TrackRepository.AddNewTrack(trackName, -1);
                }

                String carName = ExtractValue("CarDescription", sections[i]);
                // The car lookup expects the underscore form; the save handler writes the spaced
                // form back.
                if (carName.ToUpper() == "CHEVROLET CORVETTE") {
                    carName = "CHEVROLET_CORVETTE";
                }
                sectionData.car = DB.championship.GetCarByName(carName, carName, "");

                String lapsStr = ExtractValue("TotalNumLaps", sections[i]);
                int lapsValue;
                // Missing or unparsable lap counts become 0.
                if (Int32.TryParse(lapsStr, out lapsValue)) {
                    sectionData.laps = lapsValue;
                } else {
                    sectionData.laps = 0;
                }

                // Swaps the period for the current culture's separator so TryParse succeeds in
                // comma cultures, e.g. "92.5" becomes "92,5"; failures become 0.0.
                String laptimeStr = ExtractValue("BestLapTime", sections[i]).Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                double laptimeValue;
                if (Double.TryParse(laptimeStr, out laptimeValue)) {
                    sectionData.laptime = laptimeValue;
                } else {
                    sectionData.laptime = 0.0;
                }

                // Computed laps are the sum over all configured drivers for this car and track.
                int numLaps = 0;
                foreach (Driver driver in drivers) {
                    numLaps += Statistics.GetLapsNumber(driver, sectionData.car, sectionData.track, DB.championship);
                }
                sectionData.calcLaps = numLaps;

                sectionData.referenceLaptime = referenceTimes[sectionData.track, sectionData.car.carClass];

                // With no records on this track, only the reference check applies: e.g. with a
                // reference of 90.0, a best time of 84.9 is marked for removal and 85.0 stays
                // normal.
                if (!personalTimes.ContainsKey(sectionData.track)) {
                    if (sectionData.laptime < sectionData.referenceLaptime - 5.0) {
                        sectionData.flag = CareerItemFlag.ItemToBeRemoved;
                    } else {
                        sectionData.flag = CareerItemFlag.NormalItem;
                    }
                } else {
                    List<Lap> personalLaps = personalTimes[sectionData.track];
                    Lap personalLap = null;
                    foreach (Lap lap in personalLaps) {
                        if (lap.competitor.car == sectionData.car) {
                            personalLap = lap;
                            break;
                        }
                    }

                    // For an underscore-named section, also looks for a record of the car looked
                    // up by short name and switches the item's car to it when one is found.
                    Lap personalLapCorvette = null;
                    if (carName.ToUpper() == "CHEVROLET_CORVETTE") {
                        foreach (Lap lap in personalLaps) {
                            if (lap.competitor.car == corvette) {
                                personalLapCorvette = lap;
                                sectionData.car = corvette;
                                break;
                            }
                        }
                    }

                    // Prefers the short-name car's record when both exist and it is faster, or
                    // when only it exists, recomputing the lap count for the item's car in those
                    // cases.
                    if (personalLap != null && personalLapCorvette != null) {
                        if (personalLap.time > personalLapCorvette.time) {
                            numLaps = 0;
                            foreach (Driver driver in drivers) {
                                numLaps += Statistics.GetLapsNumber(driver, sectionData.car, sectionData.track, DB.championship);
                            }
                            sectionData.calcLaps = numLaps;
                            personalLap = personalLapCorvette;
                        }
                    } else if(personalLap == null) {
                        numLaps = 0;
                        foreach (Driver driver in drivers) {
                            numLaps += Statistics.GetLapsNumber(driver, sectionData.car, sectionData.track, DB.championship);
                        }
                        sectionData.calcLaps = numLaps;
                        personalLap = personalLapCorvette;
                    }

                    if (personalLap != null) {
                        // Removing the matched record leaves only unmatched records, which later
                        // become items to add.
                        personalLaps.Remove(personalLap);
                        if (sectionData.laptime < sectionData.referenceLaptime - 5.0) {
                            sectionData.flag = CareerItemFlag.ItemToBeRemoved;
                        } else {
                            // The expected file time is the record plus 0.000499; a file time less
                            // than 0.00005 above that, or any lower time, is accepted as is. E.g.
                            // record 92.5 gives 92.500499; a file time of 92.5005 is accepted,
                            // while 92.6 keeps 92.500499 and is flagged wrong.
                            sectionData.calcLaptime = personalLap.time + 0.000499;
                            if (sectionData.laptime - sectionData.calcLaptime < 0.00005) {
                                sectionData.calcLaptime = sectionData.laptime;
                            }
                            // Normal only if the times match, the time is not more than 5 seconds
                            // under the reference (with a 0.0000001 tolerance), and the file lap
                            // count is at least the computed count.
                            if (sectionData.laptime == sectionData.calcLaptime && sectionData.laptime - sectionData.referenceLaptime + 5.0000001 >= 0.0 && sectionData.laps >= sectionData.calcLaps) {
                                sectionData.flag = CareerItemFlag.NormalItem;
                            } else {
                                sectionData.flag = CareerItemFlag.WrongItem;
                            }
                            personalLaps.Remove(personalLap);
                        }
                    } else {
                        // No record for this car on a track that has records: only the reference
                        // check applies.
                        if (sectionData.laptime < sectionData.referenceLaptime - 5.0) {
                            sectionData.flag = CareerItemFlag.ItemToBeRemoved;
                        } else {
                            sectionData.flag = CareerItemFlag.NormalItem;
                        }
                    }
                }
                
                // Added to the unsorted list used for saving and to the result that is sorted for
                // display.
                sectionsData.Add(sectionData);
                result.Add(sectionData);
            }

            // Each record left unmatched becomes an item to add, with zero file values, computed
            // laps, the record plus 0.000499, and a CRLF section body in textToAdd.
            foreach (Track extraTrack in personalTimes.Keys) {
                foreach (Lap lap in personalTimes[extraTrack]) {
                    CareerItemData sectionData = new CareerItemData();
                    sectionData.track = extraTrack;
                    sectionData.car = lap.competitor.car;
                    sectionData.flag = CareerItemFlag.ItemToBeAdded;
                    sectionData.laps = 0;
                    sectionData.laptime = 0.0;
                    int numLaps = 0;
                    foreach (Driver driver in drivers) {
                        numLaps += Statistics.GetLapsNumber(driver, sectionData.car, sectionData.track, DB.championship);
                    }
                    sectionData.calcLaps = numLaps;
                    sectionData.calcLaptime = lap.time + 0.000499;
                    sectionData.textToAdd = "TrackName=" + extraTrack.shortName.ToUpper() + "\r\nTrackFile=" + extraTrack.trackFile.ToUpper() + "\r\nMode=0\r\n" +
                        "CarDescription=" + sectionData.car.shortName.ToUpper() + "\r\nTotalNumLaps=" + sectionData.calcLaps + "\r\n"+
                        "BestLapTime=" + sectionData.calcLaptime.ToString("0.000000");
                    // The car looked up by short name uses the fixed class key "GTC/TC76" for its
                    // reference time instead of its own class.
                    if (sectionData.car == corvette) {
                        sectionData.referenceLaptime = referenceTimes[extraTrack, "GTC/TC76"];
                    } else {
                        sectionData.referenceLaptime = referenceTimes[extraTrack, sectionData.car.carClass];
                    }
                    sectionsData.Add(sectionData);
                    result.Add(sectionData);
                }
            }
            
            // Ordering comes from CareerItemData's own comparison.
            result.Sort();
            e.Result = result;
        }

        /// <summary>
        /// Rebuilds the panel with one CareerItem per result and counts items that are not normal.
        /// Autofix is enabled only when that count is above zero, and the message label stays
        /// visible only when there is nothing to fix.
        /// </summary>
        private void backgroundWorkerCheckCareer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            int numErrors = 0;
            List<CareerItemData> result = e.Result as List<CareerItemData>;

            flowLayoutPanel.Visible = false;
            flowLayoutPanel.Controls.Clear();
            foreach (CareerItemData sectionData in result) {
                CareerItem item = new CareerItem(sectionData);
                if (sectionData.flag != CareerItemFlag.NormalItem) {
                    numErrors++;
                }
                flowLayoutPanel.Controls.Add(item);
            }
            toolStripButtonAutoFix.Enabled = numErrors > 0;
            toolStripButtonSaveAs.Enabled = true;
            toolStripButtonRefresh.Enabled = true;
            flowLayoutPanel.Visible = true;
            if (numErrors == 0) {
                labelMessage.Text = "All your career records seem to be correct.";
            } else {
                labelMessage.Visible = false;
            }
        }

        /// <summary>
        /// Clears sectionsData so the rerun does not append duplicates, disables Save As and
        /// Refresh until the check completes, and starts the chain with true to refresh the
        /// existing times.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e) {
            labelMessage.Text = "Refreshing reference laptimes ...";
            labelMessage.Visible = true;
            toolStripButtonRefresh.Enabled = false;
            toolStripButtonSaveAs.Enabled = false;
            sectionsData.Clear();
            backgroundWorkerReferenceTimes.RunWorkerAsync(true);
        }

        /// <summary>
        /// Opens the ranking site through the shell's default handler.
        /// </summary>
        private void toolStripButtonVisit_Click(object sender, EventArgs e) {
            System.Diagnostics.Process.Start("http://gtl.gplrank.info");
        }

        /// <summary>
        /// Disposes designer-created components only when called from Dispose().
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: Save As, Autofix and Refresh start disabled and are enabled by the
        /// check completion handler. Save As is wired to buttonOK_Click and Close to
        /// buttonCancel_Click, and both workers accept cancellation requests.
        /// </summary>
        private void InitializeComponent() {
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
    }
}
