/*
 * Shows a window that compares the user's best lap on each of a fixed set of tracks with a
 * reference time for the selected car or class, and sums the differences into a handicap.
 * Selecting cars in listBoxCars or loading a career file reruns Generate. Generate calls
 * GetClassHandicap, which picks each track's best time from the log records of the drivers named
 * in the options and from the career file, then fills the list view and the total. Closing only
 * hides the form, so the loaded career file and the selection survive between showings.
 */
namespace Brarelor
{
    using Brarelor.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class FormGtlRankHandicap : Form
    {
        /// <summary>
        /// Short track names, looked up once in the constructor. Their order fixes the row order,
        /// and their count is how many tracks need a time before a total is shown.
        /// </summary>
        private string[] gtlTrackNames = new string[] {
            "Anderstorp", "Nanderstorp", "SAnderstorp", "Gpdijon", "Shdijon", "Idonington", "Ndonington", "Gphockenheim", "Nthockenheim", "Shhockenheim", "Imola", "Magny-cours", "Clmagny-cours", "Ntmagny-cours", "Imondello", "Fmondello", 
            "Nmondello", "Smondello", "Monza", "Jnmonza", "GpNuerburgring", "MbNuerburgring", "SpNuerburgring", "Spa", "Zolder"
         };
        private IContainer components;
        private ColumnHeader columnHeaderCar;
        private ColumnHeader columnHeaderDiff;
        private ColumnHeader columnHeaderReference;
        private ColumnHeader columnHeaderSource;
        private ColumnHeader columnHeaderTime;
        private ColumnHeader columnHeaderTrack;
        /// <summary>
        /// Stays null until a career file loads. While it is null, only log records count.
        /// </summary>
        private CareerFile career;
        private Track[] gtlTracks;
        private Label label1;
        private Label label2;
        internal ListBox listBoxCars;
        private ListView listViewHandicap;
        private Label labelHandicapValue;
        private MainForm parent;
        /// <summary>
        /// Indexed by track and car class to give the reference lap time.
        /// </summary>
        private GtlReferenceLaptimes reference;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonClose;
        private ToolStripButton toolStripButtonOpenCareer;
        private ToolStripButton toolStripButtonVisit;
        private ToolStripContainer toolStripContainer1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;

        internal FormGtlRankHandicap(MainForm parent)
        {
            this.parent = parent;
            // The controls must exist before Generate reads listBoxCars and writes
            // listViewHandicap.
            this.InitializeComponent();
          
            this.gtlTracks = new Track[this.gtlTrackNames.Length];
            for (int i = 0; i < this.gtlTrackNames.Length; i++)
            {
                this.gtlTracks[i] = TrackRepository.GetTrackByShortName(this.gtlTrackNames[i]);
            }
            this.reference = new GtlReferenceLaptimes();
            // listBoxCars has no items yet, so this first table is empty and the total reads "not
            // completed".
            this.Generate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FormGtlRankHandicap_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps the form from being disposed, so it can be shown again.
            e.Cancel = true;
            this.Hide();
        }

        private void Generate()
        {
            // handicap sums diff over every row. Rows without a time carry a diff of 0, so they
            // add nothing.
            double handicap = 0.0;
            int loadedTracks = 0;
            // fill result listview
            ListViewItem item;
            string time;
            string diff;
            string carName;

            List<HandicapItem> theHandicap = GetClassHandicap();
           
            ListView listView = this.listViewHandicap;
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (HandicapItem handicapItem in theHandicap)
            {
                item = new ListViewItem(handicapItem.track.name);
                // A time of 1 or less counts as missing, which covers the 0 set for tracks without
                // data. Only rows with a real time raise loadedTracks.
                time = handicapItem.time > 1 ? Lap.TimeDoubleToString(handicapItem.time) : "-";
                if (time != "-")
                {
                    loadedTracks++;
                }
                item.SubItems.Add(time);
                item.SubItems.Add(Lap.TimeDoubleToString(handicapItem.refTime));

                diff = handicapItem.time > 1 ? Lap.TimeDoubleToString(handicapItem.diff) : "-";
                handicap += handicapItem.diff;
                item.SubItems.Add(diff);
                // add car
                carName = handicapItem.car != null ? handicapItem.car.ToString() : "-";
                item.SubItems.Add(carName);
                // add source
                item.SubItems.Add(handicapItem.source);
                // coloring
                if (handicapItem.diff < 0)
                {
                    // A row faster than its reference gets a green tint and a slower one a salmon
                    // tint. A diff of exactly 0, including rows with no time, keeps the default
                    // background.
                    item.BackColor = Drawer.InterpolateColors(0, Color.LightGreen, 1, Color.White, 0.7);
                }
                else if (handicapItem.diff > 0)
                {
                    item.BackColor = Drawer.InterpolateColors(0, Color.DarkSalmon, 1, Color.White, 0.7);
                }
                // add to list
                listView.Items.Add(item);
            }
            // summary 
            if (loadedTracks < this.gtlTracks.Length)
            {
                labelHandicapValue.Text = "not completed";
            }
            else
            {
                // Shown only once every track has a time. Example: diffs of -1.2 and +3.55 with 0
                // everywhere else total 2.35, shown as "2.35", with at most three decimals and a
                // minus sign for a negative total.
                labelHandicapValue.Text = handicap.ToString("#.###");
            }

            foreach (ColumnHeader header in listView.Columns)
            {
                // A width of -2 sizes each column to fit both its header and its contents.
                header.Width = -2;
            }
            listView.EndUpdate();
        }

        private List<HandicapItem> GetClassHandicap()
        {
            // first get the car class
            List<HandicapItem> result = new List<HandicapItem>();

            // Each selected CarItem may stand for several cars, and all of them are pooled.
            List<Car> cars = new List<Car>();
            foreach (CarItem item in listBoxCars.SelectedItems)
            {
                cars.AddRange(item.cars);
            }
            if (cars.Count < 1)
            {
                return result; 
            }

            // The first car's class picks the reference times and the class-wide career search.
            string carClass = cars[0].carClass;
            // now get the dictionary for the specified car class
            List<Driver> drivers = new List<Driver>();
            // The options hold nicknames separated by ';'. Blank parts are skipped, and each nick
            // is resolved through the driver aliases, creating a Driver when none exists.
            foreach (string nick in DB.options.nicks.Split(';'))
            {
                if (nick.Trim() != "")
                {
                    drivers.Add(DB.championship.GetDriverByName(nick.Trim()));
                }
            }
            // Records come back keyed by track name. The first lap in each list is taken as the
            // best log time.
            Dictionary<string, List<Lap>> records = Logic.GetTrackRecords(cars, drivers, 1, RecordsGrouping.ByDriver);

            foreach (Track track in this.gtlTracks)
            {
                HandicapItem item = new HandicapItem();
                item.track = track;
                item.refTime = reference[track, carClass];
                CareerEntry bestCareerTime = null;
                if (career != null)
                {
                    // With a single car selected, that car's career best is used; with several,
                    // the best in the class.
                    if (cars.Count == 1)
                    {
                        bestCareerTime = career.GetFastestCarTime(track, cars[0]);
                    }
                    else
                    {
                        bestCareerTime = career.GetFastestClassTime(track, cars[0].carClass);
                    }
                }

                if (records.ContainsKey(track.name) && records[track.name].Count > 0)
                {
                    double bestLogTime = records[track.name][0].time;
                    if (bestCareerTime != null)
                    {
                        // Times within 0.001 of each other count as the same lap. Log 92.3405 and
                        // career 92.3410 differ by 0.0005, so the career time is kept and the
                        // source reads "Career & Logs".
                        if (Math.Abs(bestLogTime - bestCareerTime.time) < 0.001)
                        {
                            item.time = bestCareerTime.time;
                            item.source = "Career & Logs";
                        }
                        else if (bestLogTime < bestCareerTime.time)
                        {
                            item.time = bestLogTime;
                            item.source = "Logs";
                        }
                        else
                        {
                            item.time = bestCareerTime.time;
                            item.source = "Career";
                        }
                        // Whichever time wins, the car shown comes from the log record.
                        item.car = records[track.name][0].competitor.car;
                    }
                    else
                    {
                        item.time = bestLogTime;
                        item.source = "Logs";
                        item.car = records[track.name][0].competitor.car;
                    }
                    // A positive diff means slower than the reference.
                    item.diff = item.time - item.refTime;
                    result.Add(item);
                }
                else if (bestCareerTime != null)
                {
                    item.time = bestCareerTime.time;
                    item.source = "Career";
                    item.diff = item.time - item.refTime;
                    item.car = bestCareerTime.car;
                    result.Add(item);
                }
                else
                {
                    // A track with no data still yields a row, so the result holds one item per
                    // track whenever any car is selected.
                    item.time = 0;
                    item.source = "";
                    item.diff = 0;
                    item.car = null;
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds and lays out the controls and wires the close, career, visit and selection
        /// handlers. The total label sits at the same position as the "Handicap:" label.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FormGtlRankHandicap));
            this.listViewHandicap = new ListView();
            this.columnHeaderTrack = new ColumnHeader();
            this.columnHeaderTime = new ColumnHeader();
            this.columnHeaderReference = new ColumnHeader();
            this.columnHeaderDiff = new ColumnHeader();
            this.columnHeaderCar = new ColumnHeader();
            this.columnHeaderSource = new ColumnHeader();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonOpenCareer = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonVisit = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButtonClose = new ToolStripButton();
            this.toolStripContainer1 = new ToolStripContainer();
            this.listBoxCars = new ListBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.labelHandicapValue = new Label();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            base.SuspendLayout();
            this.listViewHandicap.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderTrack, this.columnHeaderTime, this.columnHeaderReference, this.columnHeaderDiff, this.columnHeaderCar, this.columnHeaderSource});
            this.listViewHandicap.FullRowSelect = true;
            this.listViewHandicap.GridLines = true;
            this.listViewHandicap.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listViewHandicap.Location = new Point(0xcd, 0x38);
            this.listViewHandicap.Name = "listViewHandicap";
            this.listViewHandicap.Size = new Size(0x237, 430);
            this.listViewHandicap.TabIndex = 0;
            this.listViewHandicap.UseCompatibleStateImageBehavior = false;
            this.listViewHandicap.View = View.Details;
            this.columnHeaderTrack.Text = "Track";
            this.columnHeaderTrack.Width = 0x2b;
            this.columnHeaderTime.Text = "Time";
            this.columnHeaderTime.Width = 0x26;
            this.columnHeaderReference.Text = "Reference";
            this.columnHeaderReference.Width = 70;
            this.columnHeaderDiff.Text = "Diff";
            this.columnHeaderCar.Text = "Car";
            this.columnHeaderSource.Text = "Source";
            this.toolStrip1.Dock = DockStyle.None;
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonOpenCareer, this.toolStripSeparator1, this.toolStripButtonVisit, this.toolStripSeparator2, this.toolStripButtonClose});
            this.toolStrip1.Location = new Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(270, 0x19);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "Close";
            this.toolStripButtonOpenCareer.Image = (Image) manager.GetObject("toolStripButtonOpenCareer.Image");
            this.toolStripButtonOpenCareer.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonOpenCareer.Name = "toolStripButtonOpenCareer";
            this.toolStripButtonOpenCareer.Size = new Size(0x6c, 0x16);
            this.toolStripButtonOpenCareer.Text = "Open Career File";
            this.toolStripButtonOpenCareer.Click += new EventHandler(this.toolStripButtonOpenCareer_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 0x19);
            this.toolStripButtonVisit.Image = (Image) manager.GetObject("toolStripButtonVisit.Image");
            this.toolStripButtonVisit.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonVisit.Name = "toolStripButtonVisit";
            this.toolStripButtonVisit.Size = new Size(0x5e, 0x16);
            this.toolStripButtonVisit.Text = "Visit GTL Rank";
            this.toolStripButtonVisit.Click += new EventHandler(this.toolStripButtonVisit_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 0x19);
            this.toolStripButtonClose.Image = (Image) Resources.DeleteHS;
            this.toolStripButtonClose.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Size = new Size(0x35, 0x16);
            this.toolStripButtonClose.Text = "Close";
            this.toolStripButtonClose.Click += new EventHandler(this.toolStripButtonClose_Click);
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.listBoxCars);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.label2);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.listViewHandicap);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.label1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.labelHandicapValue);
            this.toolStripContainer1.ContentPanel.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this.toolStripContainer1.ContentPanel.Size = new Size(0x310, 0x1f2);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new Size(0x310, 0x20b);
            this.toolStripContainer1.TabIndex = 3;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            this.listBoxCars.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listBoxCars.BackColor = Color.AliceBlue;
            this.listBoxCars.IntegralHeight = false;
            this.listBoxCars.Location = new Point(12, 0x19);
            this.listBoxCars.Name = "listBoxCars";
            this.listBoxCars.Size = new Size(0xb0, 0x1cd);
            this.listBoxCars.TabIndex = 8;
            this.listBoxCars.SelectedIndexChanged += new EventHandler(this.listBoxCars_SelectedIndexChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x51, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Select car/class";
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this.label1.Location = new Point(0xcd, 0x19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(80, 0x13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Handicap:";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.labelHandicapValue.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this.labelHandicapValue.Location = new Point(0xcd, 0x19);
            this.labelHandicapValue.Name = "labelHandicapValue";
            this.labelHandicapValue.Size = new Size(0x237, 0x17);
            this.labelHandicapValue.TabIndex = 10;
            this.labelHandicapValue.Text = "not completed";
            this.labelHandicapValue.TextAlign = ContentAlignment.MiddleCenter;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Honeydew;
            base.ClientSize = new Size(0x310, 0x20b);
            base.Controls.Add(this.toolStripContainer1);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            this.MaximizeBox = false;
            base.Name = "FormGtlRankHandicap";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "GT Legends Handicaps";
            base.FormClosing += new FormClosingEventHandler(this.FormGtlRankHandicap_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Every change of selection recomputes the whole table.
        /// </summary>
        private void listBoxCars_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Generate();
        }

        private void toolStripButtonClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void toolStripButtonOpenCareer_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.DefaultExt = "blt";
            dialog.Filter = "Career files (*.blt)|*.blt|All files (*.*)|*.*";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // If reading or parsing throws, career keeps its previous value and the exception
                // is discarded without a message.
                try
                {
                    string fileContents = File.ReadAllText(dialog.FileName);
                    this.career = new CareerFile(fileContents);
                    this.Generate();
                }
                catch
                {
                }
            }
        }

        private void toolStripButtonVisit_Click(object sender, EventArgs e)
        {
            // Opens the rank site with the system's default handler for web addresses.
            Process.Start("http://gtl.gplrank.info");
        }

        /// <summary>
        /// One table row: the track, its reference time, the best time found with its car and
        /// source, and that time minus the reference.
        /// </summary>
        private class HandicapItem
        {
            public double diff;
            public Car car;
            public string source;
            public double refTime;
            public double time;
            public Track track;
        }
    }
}
