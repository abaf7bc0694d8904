/*
 * Shows, for the cars or class picked in the list on the left, a best lap on each listed track
 * next to a reference lap time, and sums the differences into one handicap value. Changing the
 * selection or loading a career file calls Generate, which asks GetClassHandicap for one
 * HandicapItem per track and rebuilds the table from them. Each best time comes from log records
 * for the selected cars and the drivers named in the options, or from the loaded career file,
 * whichever is faster. Closing only hides the form, so the loaded career and the selection persist
 * between showings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Brarelor.WELVALIX
{   
    public class FormGtlRankHandicap : Form
    {
        /// <summary>
        /// Null until a career file is opened; while it is null, only log records supply times.
        /// </summary>
        private CareerFile career;
        /// <summary>
        /// Resolved once in the constructor from gtlTrackNames, in the same order, which is also
        /// the row order of the table.
        /// </summary>
        private readonly Track[] gtlTracks;
        private MainForm parent;
        /// <summary>
        /// Indexed by track and car class to give each row's reference time.
        /// </summary>
        private readonly GtlReferenceLaptimes reference;
        private ListView listViewHandicap;
        private ColumnHeader columnHeaderTrack;
        private ColumnHeader columnHeaderTime;
        private ColumnHeader columnHeaderReference;
        private ColumnHeader columnHeaderDiff;
        private ToolStrip toolStrip1;
        private ToolStripContainer toolStripContainer1;
        private ToolStripButton toolStripButtonClose;
        private Label label2;
        internal ListBox listBoxCars;
        private ColumnHeader columnHeaderCar;
        private ColumnHeader columnHeaderSource;
        private ToolStripButton toolStripButtonVisit;
        private ToolStripButton toolStripButtonOpenCareer;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private Label labelHandicapValue;
        private Label label1;
        /// <summary>
        /// Short names looked up through TrackRepository; the total counts as complete only when
        /// every one of these tracks has a time.
        /// </summary>
        readonly string[] gtlTrackNames = { "Anderstorp", "Nanderstorp", "SAnderstorp", "Gpdijon", "Shdijon", "Idonington",
		    "Ndonington", "Gphockenheim", "Nthockenheim", "Shhockenheim", "Imola", "Magny-cours", "Clmagny-cours", "Ntmagny-cours",
		    "Imondello", "Fmondello", "Nmondello", "Smondello", "Monza", "Jnmonza", "GpNuerburgring", "MbNuerburgring",
		    "SpNuerburgring", "Spa", "Zolder" };
        private IContainer components = null;

        internal FormGtlRankHandicap(MainForm parent)
        {
            this.parent = parent;
            this.InitializeComponent();

            this.gtlTracks = new Track[this.gtlTrackNames.Length];
            for (int i = 0; i < this.gtlTrackNames.Length; i++)
            {
                this.gtlTracks[i] = TrackRepository.GetTrackByShortName(this.gtlTrackNames[i]);
            }


            this.reference = new GtlReferenceLaptimes();

            // The car list created by InitializeComponent has no items yet, so this first pass
            // leaves the table empty and the total reads "not completed".
            this.Generate();
        }

        /// <summary>
        /// Rebuilds every row from scratch and recomputes the total. Only rows with a time above 1
        /// count towards n. Rows without a record have diff 0, so they add nothing to the sum, but
        /// they leave n short of the track count and the total shows "not completed".
        /// </summary>
        void Generate()
        {
            double handicap = 0;
            int n = 0;
            List<HandicapItem> items = this.GetClassHandicap();

            ListView view = this.listViewHandicap;

            view.BeginUpdate();
            view.Items.Clear();

            foreach (var item in items)
            {
                ListViewItem viewItem = new ListViewItem(item.track.name);

                string time = item.time > 1 ? Lap.TimeDoubleToString(item.time) : "-";
                if (time != "-") n++;
                viewItem.SubItems.Add(time);

                viewItem.SubItems.Add(Lap.TimeDoubleToString(item.refTime));

                string diff = item.time > 1 ? Lap.TimeDoubleToString(item.diff) : "-";
                handicap += item.diff;
                viewItem.SubItems.Add(diff);

                string car = item.car != null ? item.car.ToString() : "-";
                viewItem.SubItems.Add(car);

                viewItem.SubItems.Add(item.source);

                // A negative diff (faster than reference) tints the row green and a positive one
                // tints it salmon; zero, which includes rows without a time, keeps the default
                // background.
                if (item.diff < 0)
                {
                    viewItem.BackColor = Drawer.InterpolateColors(0, Color.LightGreen, 1, Color.White, 0.7);
                }
                else if (item.diff > 0)
                {
                    viewItem.BackColor = Drawer.InterpolateColors(0, Color.DarkSalmon, 1, Color.White, 0.7);
                }

                view.Items.Add(viewItem);
            }

            if (n < this.gtlTracks.Length)
            {
                this.labelHandicapValue.Text = "not completed";
            }
            else
            {
                // Example: diffs of -0.4, 0.25 and 0.1 sum to -0.05, shown as "-.05" because the
                // format has no required digit before the point.
                this.labelHandicapValue.Text = handicap.ToString("#.###");
            }

            foreach (ColumnHeader column in view.Columns)
            {
                // A width of -2 sizes each column to fit both its header and its contents.
                column.Width = -2;
            }

            view.EndUpdate();
        }

        /// <summary>
        /// Builds one item per track in gtlTracks order, or returns an empty list when no car is
        /// selected. The class of the first selected car picks the reference times, so a mixed
        /// selection is measured against that class.
        /// </summary>
        List<HandicapItem> GetClassHandicap()
        {
            List<HandicapItem> items = new List<HandicapItem>();


            List<Car> cars = new List<Car>();
            foreach (CarItem carItem in this.listBoxCars.SelectedItems)
            {
                cars.AddRange(carItem.cars);
            }

            if (cars.Count < 1) return items;

            string carClass = cars[0].carClass;


            List<Driver> drivers = new List<Driver>();
            // Driver names come from a semicolon-separated option; blank entries are skipped and
            // each name is trimmed before lookup.
            foreach (var driverName in DB.options.nicks.Split(';'))
            {
                if (driverName.Trim() != "")
                    drivers.Add(DB.championship.GetDriverByName(driverName.Trim()));
            }

            //select track records from logs
            var allRecords = Logic.GetTrackRecords(cars, drivers, 1, RecordsGrouping.ByDriver);

            foreach (var track in this.gtlTracks)
            {
                HandicapItem item = new HandicapItem();
                item.track = track;
                item.refTime = this.reference[track, carClass];

                //get track record from career
                CareerEntry careerRecord = null;
                if (this.career != null)
                {
                    // With one car, the career best for that car is used; with several, the career
                    // best across the first car's class.
                    if (cars.Count == 1)
                    {
                        careerRecord = this.career.GetFastestCarTime(track, cars[0]);
                    }
                    else
                    {
                        careerRecord = this.career.GetFastestClassTime(track, cars[0].carClass);
                    }
                }


                // The first log record for the track is taken as the log best. When both sources
                // exist, near-equal times keep the career time with the source "Career & Logs";
                // otherwise the smaller time wins. Example: logs 92.300 and career 92.3004 give
                // "Career & Logs", while logs 91.8 and career 92.1 give "Logs". In this branch the
                // car shown is always the log record's car.
                if (allRecords.ContainsKey(track.name))
                {
                    if (allRecords[track.name].Count > 0)
                    {
                        double logRecordTime = allRecords[track.name][0].time;
                        if (careerRecord != null)
                        {
                            if (Math.Abs(logRecordTime - careerRecord.time) < 0.001) //less than 1ms difference
                            {
                                item.time = careerRecord.time;
                                item.source = "Career & Logs";
                            }
                            else if (logRecordTime < careerRecord.time)
                            {
                                item.time = logRecordTime;
                                item.source = "Logs";
                            }
                            else
                            {
                                item.time = careerRecord.time;
                                item.source = "Career";
                            }
                            item.car = allRecords[track.name][0].competitor.car;

                        }
                        else
                        {
                            item.time = logRecordTime;
                            item.source = "Logs";
                            item.car = allRecords[track.name][0].competitor.car;
                        }

                        item.diff = item.time - item.refTime;
                        items.Add(item);

                        // Skips the career-only fallback below, which would otherwise add a second
                        // item for this track.
                        continue;
                    }
                }

                //no record found in logs, get the record from career
                if (careerRecord != null)
                {
                    item.time = careerRecord.time;
                    item.source = "Career";
                    item.diff = item.time - item.refTime;
                    item.car = careerRecord.car;
                    items.Add(item);
                }
                else
                {
                    // With no record in either source, time 0 makes Generate show "-" and not
                    // count the track, and diff 0 leaves the total unchanged.
                    item.time = 0;
                    item.source = "";
                    item.diff = 0;
                    item.car = null;
                    items.Add(item);
                }
            }

            return items;
        }
        private void toolStripButtonClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
        /// <summary>
        /// Cancelling the close and hiding keeps this instance, with its loaded career and
        /// selection, for reuse.
        /// </summary>
        private void FormGtlRankHandicap_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        private void listBoxCars_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every selection change rebuilds the whole table.
            this.Generate();
        }

        private void toolStripButtonVisit_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://gtl.gplrank.info");
        }

        private void toolStripButtonOpenCareer_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.DefaultExt = "blt";
            ofd.Filter = "Career files (*.blt)|*.blt|All files (*.*)|*.*";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Any exception from reading or parsing the file is ignored. If CareerFile throws,
                // the previously loaded career stays in use and the table is not rebuilt.
                try
                {
                    string text = File.ReadAllText(ofd.FileName);
                    this.career = new CareerFile(text);
                    this.Generate();
                }
                catch
                {

                }
            }

        }

        #region --- Windows Form Designer generated code ---
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the car list on the left, the handicap caption and total above the table on the
        /// right, and the toolbar across the top.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGtlRankHandicap));

            this.listViewHandicap = new System.Windows.Forms.ListView();
            this.columnHeaderTrack = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderReference = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDiff = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCar = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSource = new System.Windows.Forms.ColumnHeader();

            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonOpenCareer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonVisit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();

            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.listBoxCars = new System.Windows.Forms.ListBox();

            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelHandicapValue = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewHandicap
            // 
            this.listViewHandicap.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTrack,
            this.columnHeaderTime,
            this.columnHeaderReference,
            this.columnHeaderDiff,
            this.columnHeaderCar,
            this.columnHeaderSource});
            this.listViewHandicap.FullRowSelect = true;
            this.listViewHandicap.GridLines = true;
            this.listViewHandicap.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewHandicap.Location = new System.Drawing.Point(205, 56);
            this.listViewHandicap.Name = "listViewHandicap";
            this.listViewHandicap.Size = new System.Drawing.Size(567, 430);
            this.listViewHandicap.TabIndex = 0;
            this.listViewHandicap.UseCompatibleStateImageBehavior = false;
            this.listViewHandicap.View = System.Windows.Forms.View.Details;
            this.columnHeaderTrack.Text = "Track";
            this.columnHeaderTrack.Width = 43;
            this.columnHeaderTime.Text = "Time";
            this.columnHeaderTime.Width = 38;
            this.columnHeaderReference.Text = "Reference";
            this.columnHeaderReference.Width = 70;
            this.columnHeaderDiff.Text = "Diff";
            this.columnHeaderCar.Text = "Car";
            this.columnHeaderSource.Text = "Source";

            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOpenCareer,
            this.toolStripSeparator1,
            this.toolStripButtonVisit,
            this.toolStripSeparator2,
            this.toolStripButtonClose});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(270, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "Close";

            this.toolStripButtonOpenCareer.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonOpenCareer.Image")));
            this.toolStripButtonOpenCareer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonOpenCareer.Name = "toolStripButtonOpenCareer";
            this.toolStripButtonOpenCareer.Size = new System.Drawing.Size(108, 22);
            this.toolStripButtonOpenCareer.Text = "Open Career File";
            this.toolStripButtonOpenCareer.Click += new System.EventHandler(this.toolStripButtonOpenCareer_Click);

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);

            this.toolStripButtonVisit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonVisit.Image")));
            this.toolStripButtonVisit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonVisit.Name = "toolStripButtonVisit";
            this.toolStripButtonVisit.Size = new System.Drawing.Size(94, 22);
            this.toolStripButtonVisit.Text = "Visit GTL Rank";
            this.toolStripButtonVisit.Click += new System.EventHandler(this.toolStripButtonVisit_Click);

            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);

            this.toolStripButtonClose.Image = global::Brarelor.Properties.Resources.DeleteHS;
            this.toolStripButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Size = new System.Drawing.Size(53, 22);
            this.toolStripButtonClose.Text = "Close";
            this.toolStripButtonClose.Click += new System.EventHandler(this.toolStripButtonClose_Click);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.listBoxCars);

            this.toolStripContainer1.ContentPanel.Controls.Add(this.label2);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.listViewHandicap);

            this.toolStripContainer1.ContentPanel.Controls.Add(this.label1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.labelHandicapValue);

            this.toolStripContainer1.ContentPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(784, 498);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(784, 523);
            this.toolStripContainer1.TabIndex = 3;
            this.toolStripContainer1.Text = "toolStripContainer1";

            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // listBoxCars
            // 
            this.listBoxCars.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxCars.BackColor = System.Drawing.Color.AliceBlue;
            this.listBoxCars.IntegralHeight = false;
            this.listBoxCars.Location = new System.Drawing.Point(12, 25);
            this.listBoxCars.Name = "listBoxCars";
            this.listBoxCars.Size = new System.Drawing.Size(176, 461);
            this.listBoxCars.TabIndex = 8;
            this.listBoxCars.SelectedIndexChanged += new System.EventHandler(this.listBoxCars_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Select car/class";

            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(205, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 19);
            this.label1.TabIndex = 10;
            this.label1.Text = "Handicap:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.labelHandicapValue.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelHandicapValue.Location = new System.Drawing.Point(205, 25);
            this.labelHandicapValue.Name = "labelHandicapValue";
            this.labelHandicapValue.Size = new System.Drawing.Size(567, 23);
            this.labelHandicapValue.TabIndex = 10;
            this.labelHandicapValue.Text = "not completed";
            this.labelHandicapValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormGtlRankHandicap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Honeydew;
            this.ClientSize = new System.Drawing.Size(784, 523);
            this.Controls.Add(this.toolStripContainer1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormGtlRankHandicap";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GT Legends Handicaps";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormGtlRankHandicap_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }

    /// <summary>
    /// One table row: time is 0 when no record was found, and diff is time minus refTime, so a
    /// negative diff means faster than the reference. The car is null for tracks with no record.
    /// </summary>
    class HandicapItem
    {
        internal Track track;
        internal double time;
        internal string source;
        internal double refTime;
        internal double diff;
        internal Car car;
    }
}
