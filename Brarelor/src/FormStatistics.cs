/*
 * Builds racing statistics for a chosen period, set of tracks, cars and drivers and a simulator
 * filter. It shows one table row per driver, per track and driver, or per car and driver, and can
 * export the table to a semicolon-separated file. CalculateStatistics reads the filter controls
 * and DB.options.statisticsPeriod, creates a Statistics object for each row and stores it in the
 * row's Tag. The context menu, double-click and ViewEvents later read that Tag to regroup the
 * table or to push the row's filters into the main window. The grouping field is written only by
 * the combo box handler, which the constructor fires before any calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using Brarelor.WELVALIX;
namespace Brarelor
{
    /// <summary>
    /// Kept alive between uses: closing only hides it, so its selections and its last table stay in
    /// place until the next calculation.
    /// </summary>
    class FormStatistics : Form
    {
        /// <summary>
        /// The owner window whose filter controls ViewEvents writes into; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// Mirrors the grouping combo box. It is read by CheckSelectedDriversNumber and by the
        /// header-text switch in CalculateStatistics.
        /// </summary>
        private GroupStatisticsBy grouping;
        /// <summary>
        /// Starts true to match the expanded filter panel and the designer's "Hide filters" button
        /// text; each toggle flips both together.
        /// </summary>
        private bool filtersVisible = true;

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripContainer toolStripContainer1;
        private ToolStripButton toolStripButton1;
        private SplitContainer splitContainer1;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Declared internal so code elsewhere in the assembly can reach these lists; this class
        /// only reads and changes their selections, and never adds items.
        /// </summary>
        internal ListBox listBoxCars;
        internal ListBox listBoxDrivers;
        private GroupBox groupBox1;
        private RadioButton radioButtonUntil;
        private RadioButton radioButtonSince;
        private RadioButton radioButtonLastMonth;
        private RadioButton radioButtonLastWeek;
        private RadioButton radioButtonToday;
        private DateTimePicker dateTimePickerUntil;
        private DateTimePicker dateTimePickerSince;
        private RadioButton radioButtonPeriod;
        private RadioButton radioButtonAllData;
        private ToolStripButton toolStripButton2;
        private ToolStripSeparator toolStripSeparator1;
        private Label label11;
        private Label label13;
        private Label label3;
        private ComboBox comboBoxGroup;
        private Label label4;
        internal ListBox listBoxTracks;
        internal ComboBox comboBoxFilterSim;
        private ToolStripButton toolStripButtonCalculate;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader18;
        private ColumnHeader columnHeader12;
        private ColumnHeader columnHeader27;
        private ColumnHeader columnHeader34;
        private ColumnHeader columnHeader36;
        private ColumnHeader columnHeader35;
        private ColumnHeader columnHeader37;
        private ColumnHeader columnHeader16;
        private ColumnHeader columnHeader28;
        private ColumnHeader columnHeader30;
        private ColumnHeader columnHeader29;
        private ColumnHeader columnHeader32;
        private ColumnHeader columnHeader33;
        private ColumnHeader columnHeader17;
        private ColumnHeader columnHeader26;
        private ColumnHeader columnHeader31;
        private ColumnHeader columnHeader20;
        private Label labelWarning;
        private Label label6;
        private ToolStripSeparator toolStripSeparator2;
        private ContextMenuStrip contextMenuStripStatistics;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem byCarToolStripMenuItem;
        private ToolStripMenuItem byTrackToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        /// <summary>
        /// Each row's Tag holds the Statistics object it was built from, and the context-menu
        /// handlers rely on that.
        /// </summary>
        internal ListView listViewStatistics;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripMenuItem cSVfileToolStripMenuItem;
        private ToolStripMenuItem microsoftExcelToolStripMenuItem;

        public FormStatistics(MainForm parent)
        {
            mainForm = parent;

            // Must run first, because every later line touches controls it creates.
            InitializeComponent();

            // Clears the designer's string items and fills the list with enum values, because the
            // code casts SelectedItem to GroupStatisticsBy. Setting SelectedIndex also fires the
            // handler that sets grouping.
            comboBoxGroup.Items.Clear();
            comboBoxGroup.Items.Add(GroupStatisticsBy.Driver);
            comboBoxGroup.Items.Add(GroupStatisticsBy.Track);
            comboBoxGroup.Items.Add(GroupStatisticsBy.Car);
            comboBoxGroup.SelectedIndex = 0;

            // Both pickers start at midnight today, so Since, Until and Period give today's date
            // until the user picks another.
            dateTimePickerSince.Value = DateTime.Today;
            dateTimePickerUntil.Value = DateTime.Today;

            // Setting Checked from code does not raise Click, so radioButtonTime_CheckedChanged
            // does not run here. That is why the picker states are set below by hand. A saved
            // value that matches no case leaves the designer's default, All data, checked.
            switch (DB.options.statisticsPeriod)
            {
                case StatisticsPeriod.All:
                    radioButtonAllData.Checked = true;
                    break;

                case StatisticsPeriod.Today:
                    radioButtonToday.Checked = true;
                    break;

                case StatisticsPeriod.LastWeek:
                    radioButtonLastWeek.Checked = true;
                    break;

                case StatisticsPeriod.LastMonth:
                    radioButtonLastMonth.Checked = true;
                    break;

                case StatisticsPeriod.Since:
                    radioButtonSince.Checked = true;
                    break;

                case StatisticsPeriod.Until:
                    radioButtonUntil.Checked = true;
                    break;

                case StatisticsPeriod.Period:
                    radioButtonPeriod.Checked = true;
                    break;
            }

            // The Since picker is used by Since and Period, and the Until picker by Until and
            // Period. For example, Since enables only the first, and All data disables both.
            dateTimePickerSince.Enabled = radioButtonSince.Checked | radioButtonPeriod.Checked;
            dateTimePickerUntil.Enabled = radioButtonUntil.Checked | radioButtonPeriod.Checked;
        }


        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            filtersVisible = !filtersVisible;
            // Collapsing the fixed-width filter panel gives the table the full window width.
            splitContainer1.Panel1Collapsed = !filtersVisible;
            
            // The button text names the action the next click will take.
            toolStripButton2.Text = filtersVisible ? "Hide filters" : "Show filters";
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Hides rather than closes, the same as the window's own close box.
            Hide();
        }

        private void FormStatistics_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled and the form only hidden, as the Close button does, so the
            // main window keeps one instance.
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Handles Click on every period radio button. It saves the chosen period into the options
        /// and enables each date picker only for the periods that use it.
        /// </summary>
        private void radioButtonTime_CheckedChanged(object sender, EventArgs e)
        {
            // The radio buttons share one group box, so at most one is checked. The chain finds it
            // and saves it at once, so the next CalculateStatistics and the next constructor both
            // use it.
            if (radioButtonAllData.Checked)
                DB.options.statisticsPeriod = StatisticsPeriod.All;
            else if (radioButtonToday.Checked)
                DB.options.statisticsPeriod = StatisticsPeriod.Today;
            else if (radioButtonLastWeek.Checked)
                DB.options.statisticsPeriod = StatisticsPeriod.LastWeek;
            else if (radioButtonLastMonth.Checked)
                DB.options.statisticsPeriod = StatisticsPeriod.LastMonth;
            else if (radioButtonSince.Checked)
                DB.options.statisticsPeriod = StatisticsPeriod.Since;
            else if (radioButtonUntil.Checked)
                DB.options.statisticsPeriod = StatisticsPeriod.Until;
            else if (radioButtonPeriod.Checked)
                DB.options.statisticsPeriod = StatisticsPeriod.Period;
            else
                throw new Exception("Unknown time period - '" + DB.options.statisticsPeriod + "'");

            // The same enabling rule as in the constructor, reapplied after each change.
            dateTimePickerSince.Enabled = radioButtonSince.Checked | radioButtonPeriod.Checked;
            dateTimePickerUntil.Enabled = radioButtonUntil.Checked | radioButtonPeriod.Checked;
        }

        private void toolStripButtonCalculate_Click(object sender, EventArgs e)
        {
            CalculateStatistics();
        }

        /// <summary>
        /// Selecting the anyDriver entry stands for every non-bot driver in the championship.
        /// Otherwise the selected entries are returned exactly as chosen, bots included.
        /// </summary>
        private List<Driver> GetSelectedDrivers()
        {
            // Always a new list, so the caller can sort it without touching the list box.
            List<Driver> drivers = new List<Driver>();
            
            // If anyDriver is selected, any other selected drivers are ignored. Selecting
            // anyDriver together with two named drivers gives every non-bot driver in the
            // championship.
            if (listBoxDrivers.SelectedItems.Contains(Driver.anyDriver))
            {
                foreach (Driver d in DB.championship.driverItems)
                    if (d.humanity != Humanity.Bot)
                        drivers.Add(d);
            }
            else
            {
                // With nothing selected the result is empty, and CalculateStatistics then produces
                // an empty table.
                foreach (Driver d in listBoxDrivers.SelectedItems)
                    drivers.Add(d);
            }

            return drivers;
        }

        /// <summary>
        /// Turns the saved period into a since/until pair and expands the selected car and track
        /// items into single cars and tracks. It creates one Statistics per driver, or per driver
        /// and track, or per driver and car, and keeps only those with at least one Grand Prix. It
        /// then rebuilds the table from the kept objects. The Calculate button, both regrouping
        /// menu items and other code in the assembly call it.
        /// </summary>
        internal void CalculateStatistics()
        {
            DateTime since, until;
            // Read once, so every bound in this call shares the same midnight.
            DateTime today = DateTime.Today;

            switch (DB.options.statisticsPeriod)
            {
                case StatisticsPeriod.All:
                    // All-data and Until periods start at 1970-01-01, used as a lower bound before
                    // any recorded event.
                    since = new DateTime(1970, 1, 1);
                    until = today;
                    break;

                // Since and until are both midnight today. Whether that covers the whole day
                // depends on how Statistics compares the dates.
                case StatisticsPeriod.Today:
                    since = today;
                    until = today;
                    break;

                case StatisticsPeriod.LastWeek:
                    // Last week and last 30 days count back whole days from midnight today. From a
                    // Today of the 20th, for example, Last week starts on the 13th.
                    since = today.Subtract(new TimeSpan(7, 0, 0, 0));
                    until = today;
                    break;

                case StatisticsPeriod.LastMonth:
                    since = today.Subtract(new TimeSpan(30, 0, 0, 0));
                    until = today;
                    break;

                // The picker value is used as it stands, including any time of day it carries.
                case StatisticsPeriod.Since:
                    since = dateTimePickerSince.Value;
                    until = today;
                    break;

                case StatisticsPeriod.Until:
                    since = new DateTime(1970, 1, 1);
                    until = dateTimePickerUntil.Value;
                    break;

                case StatisticsPeriod.Period:
                    since = dateTimePickerSince.Value;
                    until = dateTimePickerUntil.Value;
                    break;

                default:
                    throw new Exception("Unknown time period - '" + DB.options.statisticsPeriod.ToString() + "'");
            }


            // A car found in two selected items is added twice. In car grouping that car is then
            // processed twice under the same key, which gives the driver two rows for it.
            List<Car> cars = new List<Car>();
            foreach (CarItem carItem in listBoxCars.SelectedItems)
            {
                cars.AddRange(carItem.cars);
            }
            // The sorted order is the order in which groups and drivers are processed below.
            cars.Sort();

            List<Track> tracks = new List<Track>();
            foreach (TrackItem trackItem in listBoxTracks.SelectedItems)
            {
                tracks.AddRange(trackItem.tracks);
            }
            tracks.Sort();

            // In track and car grouping, CheckSelectedDriversNumber normally keeps this to one
            // driver, because Calculate is disabled otherwise.
            List<Driver> drivers = GetSelectedDrivers();
            drivers.Sort();

            // Maps each row label to its statistics. In driver grouping the key is the driver's
            // name, so two selected drivers with the same name make Add throw. In track and car
            // grouping one key collects one row per driver with results.
            Dictionary<string, List<Statistics>> grouppedStats = new Dictionary<string, List<Statistics>>();
            // The cast works because the constructor replaced the designer's string items with
            // enum values.
            switch ((GroupStatisticsBy)(comboBoxGroup.SelectedItem))
            {
                case GroupStatisticsBy.Driver:

                    foreach (Driver d in drivers)
                    {
                        // Bots reach this point only when picked by name. They are skipped in
                        // driver grouping, but track and car grouping do not check for them.
                        if (d.humanity != Humanity.Bot)
                        {
                            // The displayed text of the simulator filter is passed on, not its
                            // selected object.
                            Statistics s = new Statistics(DB.championship, d, tracks, cars, since, until, comboBoxFilterSim.Text);

                            // Rows with no races in range are dropped, which keeps the percentage
                            // divisions below from ever dividing by zero.
                            if (s.totalGrandsPrix >= 1)
                            {
                                grouppedStats.Add(d.name, new List<Statistics>());
                                // The grouping is stamped on each object, so the context menu and
                                // ViewEvents can tell what kind of row they are handling.
                                s.grouping = GroupStatisticsBy.Driver;

                                grouppedStats[d.name].Add(s);
                            }
                        }
                    }
                    // Enables only the context-menu regroupings that still make sense. A table
                    // already grouped by track cannot be regrouped by track, and a table grouped
                    // by car cannot be regrouped by car.
                    byCarToolStripMenuItem.Enabled = true;
                    byTrackToolStripMenuItem.Enabled = true;
                    break;


                // Each track gets its own single-item track list, while the full car list stays,
                // so each row covers one driver on one track.
                case GroupStatisticsBy.Track:

                    foreach (Track t in tracks)
                    {
                        // Groups are keyed by the track's text, so two tracks with the same text
                        // share one group.
                        string groupName = t.ToString();
                        List<Track> tr = new List<Track>();
                        tr.Add(t);

                        foreach (Driver d in drivers)
                        {
                            Statistics s = new Statistics(DB.championship, d, tr, cars, since, until, comboBoxFilterSim.Text);

                            if (s.totalGrandsPrix >= 1)
                            {
                                if (!grouppedStats.ContainsKey(groupName))
                                    grouppedStats.Add(groupName, new List<Statistics>());

                                s.grouping = GroupStatisticsBy.Track;
                                // Records the exact track, so FindTrackItem can later locate it in
                                // a list box.
                                s.Track = t;

                                grouppedStats[groupName].Add(s);
                            }
                        }
                    }
                    byCarToolStripMenuItem.Enabled = true;
                    byTrackToolStripMenuItem.Enabled = false;
                    break;


                case GroupStatisticsBy.Car:

                    // The same scheme with the roles swapped: one car per row and all selected
                    // tracks.
                    foreach (Car c in cars)
                    {
                        string groupName = c.name;
                        List<Car> ca = new List<Car>();
                        ca.Add(c);

                        foreach (Driver d in drivers)
                        {
                            Statistics s = new Statistics(DB.championship, d, tracks, ca, since, until, comboBoxFilterSim.Text);

                            if (s.totalGrandsPrix >= 1)
                            {
                                if (!grouppedStats.ContainsKey(groupName))
                                    grouppedStats.Add(groupName, new List<Statistics>());
                               
                                s.grouping = GroupStatisticsBy.Car;
                                // Records the exact car for FindCarItem.
                                s.car = c;

                                grouppedStats[groupName].Add(s);
                            }
                        }
                    }

                    byCarToolStripMenuItem.Enabled = false;
                    byTrackToolStripMenuItem.Enabled = true;
                    break;
                default:
                    throw new Exception("Unknown grouping parameter - '" + ((GroupStatisticsBy)(comboBoxGroup.SelectedItem)).ToString() + "'");
            }


            // Suppresses redrawing until EndUpdate, so clearing and refilling the table shows only
            // once.
            listViewStatistics.BeginUpdate();
            // Old rows go before the header and the rows are rebuilt.
            listViewStatistics.Items.Clear();

            // Uses the grouping field, which follows the combo box's SelectedIndexChanged, rather
            // than the value read at the start of this method. The two stay in step only while
            // that handler keeps running on every change of selection.
            switch (grouping)
            {
                case GroupStatisticsBy.Driver:
                    listViewStatistics.Columns[0].Text = "Driver";
                    break;

                case GroupStatisticsBy.Track:
                    listViewStatistics.Columns[0].Text = "Track";
                    break;

                case GroupStatisticsBy.Car:
                    listViewStatistics.Columns[0].Text = "Car";
                    break;
            }


            // The capacity is only a starting size; the list grows when there are more rows than
            // drivers.
            List<ListViewItem> items = new List<ListViewItem>(drivers.Count);

            // Copies the culture's number format and then forces a space as group separator and
            // "." as decimal separator, so every figure in the table reads the same on any locale.
            // The CSV export depends on "." being the decimal mark here, because it swaps "." back
            // to the current culture's separator when writing.
            NumberFormatInfo numberFormat = Application.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
            numberFormat.NumberGroupSeparator = " ";
            numberFormat.NumberGroupSizes = new int[] { 3 };
            numberFormat.NumberDecimalSeparator = ".";

            // Each key can hold several rows: one per driver in track or car grouping, and exactly
            // one in driver grouping.
            foreach (string itemName in grouppedStats.Keys)
            {
                foreach (Statistics s in grouppedStats[itemName])
                {
                    // A count of zero shows "-" instead of "0.00%". The division is safe because
                    // only rows with totalGrandsPrix of at least 1 reach this point. For example,
                    // 3 wins in 8 races gives "37.50%".
                    string winsPercent = s.totalWins == 0 ? "-" : ((double)s.totalWins / s.totalGrandsPrix).ToString("0.00%", numberFormat);
                    // A zero count shows "-" in both the count column and its percentage column.
                    string totalTop5 = s.totalTop5 == 0 ? "-" : s.totalTop5.ToString();
                    string top5Percent = s.totalTop5 == 0 ? "-" : ((double)s.totalTop5 / s.totalGrandsPrix).ToString("0.00%", numberFormat);
                    string totalTop10 = s.totalTop10 == 0 ? "-" : s.totalTop10.ToString();
                    string top10Percent = s.totalTop10 == 0 ? "-" : ((double)s.totalTop10 / s.totalGrandsPrix).ToString("0.00%", numberFormat);
                    string polesPercent = s.totalPoles == 0 ? "-" : ((double)s.totalPoles / s.totalGrandsPrix).ToString("0.00%", numberFormat);
                    // 200 is the value that marks a best position never set, shown as "-". A real
                    // position of 200 would show as "-" too.
                    string bestQualification = s.bestQualificationPosition == 200 ? "-" : s.bestQualificationPosition.ToString();
                    string bestResult = s.bestFinishPosition == 200 ? "-" : s.bestFinishPosition.ToString();
                    // Unlike the other rates, this one shows "0.00%" for zero DNFs, because it
                    // tests the race count and not the DNF count. For example, 0 DNFs in 8 races
                    // gives "0.00%".
                    string DNFsPercent = s.totalGrandsPrix == 0 ? "-" : ((double)s.DNFs / s.totalGrandsPrix).ToString("0.00%", numberFormat);

                    // The order must match the designer's column order, twenty entries from the
                    // name to the DNF rate. The distance is divided by 1000 for the km column with
                    // one decimal, so 12345 shows as "12.3". An average of 0 shows "-".
                    string[] itemArray = new string[]
                    {
                        itemName,
                        s.totalGrandsPrix.ToString(),
                        s.totalLaps.ToString(),
                        string.Format(numberFormat, "{0:0.0}", s.distanceTraveled / 1000.0),
                        s.totalWins.ToString(),
                        winsPercent,
                        totalTop5,
                        top5Percent,
                        totalTop10,
                        top10Percent,
                        s.totalPoles.ToString(),
                        polesPercent,
                        bestQualification,
                        bestResult,
                        s.averageQualificationPosition == 0 ? "-" : s.averageQualificationPosition.ToString("0.00", numberFormat),
                        s.averageFinishPosition == 0 ? "-" : s.averageFinishPosition.ToString("0.00", numberFormat),
                        s.totalFastestLaps.ToString(),
                        s.totalOvertakes.ToString(),
                        s.DNFs.ToString(),
                        DNFsPercent
                    };

                    ListViewItem item = new ListViewItem(itemArray);
                    // Keeps the source object so the context menu, double-click and ViewEvents can
                    // reach the row's driver, track, car and grouping.
                    item.Tag = s;
                    items.Add(item);
                }
            }

            // A single AddRange inserts the whole batch at once.
            listViewStatistics.Items.AddRange(items.ToArray());

            // Widths are reset after filling, so they fit the new header text and values.
            foreach (ColumnHeader ch in listViewStatistics.Columns)
            {
                // A width of -2 sizes each column to fit both its header and its contents.
                ch.Width = -2;
            }

            listViewStatistics.EndUpdate();
        }

        private void comboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also raised by the constructor and by the regrouping menu items, so grouping follows
            // every change, whether by code or by the user.
            grouping = (GroupStatisticsBy)(comboBoxGroup.SelectedItem);
            // Changing the grouping can make the current driver selection too large or acceptable
            // again.
            CheckSelectedDriversNumber();
        }

        /// <summary>
        /// Uses GetSelectedDrivers, so selecting anyDriver counts every non-bot driver. With more
        /// than one of them, track and car grouping are blocked.
        /// </summary>
        private void CheckSelectedDriversNumber()
        {
            // Track and car grouping gives one row per driver per group, so it is limited to a
            // single driver. With more than one driver selected, calculating is disabled and the
            // warning is shown.
            if ((grouping != GroupStatisticsBy.Driver) && (GetSelectedDrivers().Count > 1))
            {
                labelWarning.Visible = true;
                toolStripButtonCalculate.Enabled = false;
            }
            else
            {
                labelWarning.Visible = false;
                toolStripButtonCalculate.Enabled = true;
            }
        }

        private void FormStatistics_Shown(object sender, EventArgs e)
        {
            // Shown is raised the first time the form is displayed, so the check runs once against
            // whatever drivers are selected then.
            CheckSelectedDriversNumber();
        }

        private void listBoxStatDrivers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rechecks on every change of driver selection, including changes made from code by
            // the regrouping handlers.
            CheckSelectedDriversNumber();
        }

        /// <summary>
        /// The list's Tag marks that a sorter has been set. Each later click builds a new Sorter
        /// from the previous one, so it can carry the earlier sort state forward.
        /// </summary>
        private void listViewStatistics_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (((ListView)sender).Tag == null)
            {
                ((ListView)sender).ListViewItemSorter = new Sorter(e.Column);
                ((ListView)sender).Tag = ((ListView)sender).ListViewItemSorter;
            }
            else
            {
                ((ListView)sender).ListViewItemSorter = new Sorter(e.Column, (Sorter)((ListView)sender).ListViewItemSorter);
            }
        }

        private void contextMenuStripStatistics_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The context menu only opens for exactly one selected row, because its handlers read
            // SelectedItems[0] without checking.
            e.Cancel = (listViewStatistics.SelectedItems.Count != 1);
        }

        /// <summary>
        /// Narrows the filters to the row's driver, and to its track when the row came from track
        /// grouping. It then regroups by car. Setting the combo box fires SelectedIndexChanged,
        /// which updates grouping before the new calculation runs.
        /// </summary>
        private void byCarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opening guarantees exactly one selected row, and every row's Tag holds a Statistics,
            // so no null check is made here.
            Statistics s = listViewStatistics.SelectedItems[0].Tag as Statistics;
            Driver driver = s.driver;

            listBoxDrivers.SelectedItems.Clear();
            // After the clear, this selects only the row's driver. The change fires
            // listBoxStatDrivers_SelectedIndexChanged, which hides the warning and enables
            // Calculate for a single driver.
            listBoxDrivers.SelectedItem = driver;

            if (s.grouping == GroupStatisticsBy.Track)
            {
                listBoxTracks.SelectedItems.Clear();
                // Chooses the narrowest item holding the track. The previous car filter is kept.
                listBoxTracks.SelectedItem = FindTrackItem(s.Track, listBoxTracks.Items);
            }

            comboBoxGroup.SelectedItem = GroupStatisticsBy.Car;
            // Runs directly, without going through the Calculate button.
            CalculateStatistics();
        }

        private void byTrackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The mirror of byCarToolStripMenuItem_Click: it narrows to the row's driver, and to
            // its car when the row came from car grouping, then regroups by track.
            Statistics s = listViewStatistics.SelectedItems[0].Tag as Statistics;
            Driver driver = s.driver;

            listBoxDrivers.SelectedItems.Clear();
            listBoxDrivers.SelectedItem = driver;

            if (s.grouping == GroupStatisticsBy.Car)
            {
                listBoxCars.SelectedItems.Clear();
                listBoxCars.SelectedItem = FindCarItem(s.car, listBoxCars.Items);
            }

            comboBoxGroup.SelectedItem = GroupStatisticsBy.Track;
            CalculateStatistics();
        }

        private void viewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewEvents();
        }

        /// <summary>
        /// Sends the row's filters to the main window's event list and brings that window forward.
        /// The main window's date filter is switched off, so the period chosen here is not carried
        /// over.
        /// </summary>
        private void ViewEvents()
        {
            // Reads the selected row's Tag; the callers allow only one selected row.
            Statistics s = listViewStatistics.SelectedItems[0].Tag as Statistics;
            Driver driver = s.driver;

            mainForm.checkBoxDate.Checked = false;

            // Copies the selected object itself, so the main window's list must hold that same
            // object for the selection to take.
            mainForm.comboBoxFilterSim.SelectedItem = comboBoxFilterSim.SelectedItem;

            // Clears all three lists first, so nothing from the main window's earlier filter
            // remains.
            mainForm.listBoxDrivers.SelectedItems.Clear();
            mainForm.listBoxCars.SelectedItems.Clear();
            mainForm.listBoxTracks.SelectedItems.Clear();

            // The grouped dimension is narrowed to the row's own track or car, and the other lists
            // copy this form's selection. Driver grouping copies both track and car selections.
            switch (s.grouping)
            {
                case GroupStatisticsBy.Driver:
                    CopySelection(listBoxTracks, mainForm.listBoxTracks);
                    CopySelection(listBoxCars, mainForm.listBoxCars);
                    mainForm.listBoxDrivers.SelectedItem = driver;
                    break;

                case GroupStatisticsBy.Track:
                    mainForm.listBoxTracks.SelectedItem = FindTrackItem(s.Track, mainForm.listBoxTracks.Items);
                    CopySelection(listBoxCars, mainForm.listBoxCars);
                    mainForm.listBoxDrivers.SelectedItem = driver;
                    break;

                case GroupStatisticsBy.Car:
                    CopySelection(listBoxTracks, mainForm.listBoxTracks);
                    mainForm.listBoxCars.SelectedItem = FindCarItem(s.car, mainForm.listBoxCars.Items);
                    mainForm.listBoxDrivers.SelectedItem = driver;
                    break;
            }

            // Brings the main window forward; this form stays open behind it.
            mainForm.Activate();
        }

        /// <summary>
        /// Relies on the list boxes allowing multiple selection. Assigning SelectedItem one item at
        /// a time then adds to the selection instead of replacing it. The objects must also be
        /// present in the destination list.
        /// </summary>
        private void CopySelection(ListBox source, ListBox destination)
        {
            // Clearing first leaves the destination holding only the copied items. An empty source
            // leaves it empty.
            destination.SelectedItems.Clear();
            foreach (object o in source.SelectedItems)
                destination.SelectedItem = o;
        }

        /// <summary>
        /// Picks the smallest item that contains the track, so a selection matches the one entry
        /// most precisely. Returns null when no item contains the track.
        /// </summary>
        private TrackItem FindTrackItem(Track track, ICollection trackItems)
        {
            // The comparison is strictly greater, so among items of equal size the first one found
            // wins. An item with one track is chosen over an item with five that also holds the
            // track.
            TrackItem result = null;

            foreach (TrackItem item in trackItems)
            {
                if (item.tracks.Contains(track))
                {
                    if (result == null)
                        result = item;
                    else if (result.tracks.Count > item.tracks.Count)
                        result = item;
                }
            }

            return result;
        }

        /// <summary>
        /// Like FindTrackItem: picks the smallest item that contains the car, or returns null when
        /// none does.
        /// </summary>
        private CarItem FindCarItem(Car car, ICollection carItems)
        {
            // Uses the same strict comparison as FindTrackItem, so ties go to the first item
            // found.
            CarItem result = null;

            foreach (CarItem item in carItems)
            {
                if (item.cars.Contains(car))
                {
                    if (result == null)
                        result = item;
                    else if (result.cars.Count > item.cars.Count)
                        result = item;
                }
            }

            return result;
        }

        private void listViewStatistics_DoubleClick(object sender, EventArgs e)
        {
            // The table allows only one selected row, so this test only keeps out double-clicks
            // made with no row selected.
            if (listViewStatistics.SelectedItems.Count == 1)
                ViewEvents();
        }

        private void ExportToCSV(string filename, bool launchExcel)
        {
           // Writes every column header and every row of the list as it is shown, with ";" as the
           // field separator and a trailing ";" on each line. Nothing is quoted, so a ";" inside a
           // name adds an extra field in that row.
           StringBuilder stringBuilder =  new StringBuilder();

           // Header texts are taken from the columns, so the first header matches the current
           // grouping. Column and subitem order both follow column index, not any order the user
           // has dragged the headers into.
           foreach(ColumnHeader ch in listViewStatistics.Columns)
               stringBuilder.Append(ch.Text).Append(";");
           stringBuilder.Append("\r\n");

           // Rows are written in their current order in the table, including any column sort.
           foreach (ListViewItem line in listViewStatistics.Items)
           {
               // Converts the table's fixed "." back to the current culture's decimal separator so
               // a spreadsheet on a comma-decimal locale reads the figures as numbers. The swap
               // also hits any "." inside a name in the first column.
               foreach (ListViewItem.ListViewSubItem si in line.SubItems)
                   stringBuilder.Append(si.Text.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)).Append(";");
               stringBuilder.Append("\r\n");
           }

            // Any failure while writing the file or starting the spreadsheet program is swallowed,
            // so the user gets no message when the export does not happen.
            try
            {
                // Written in the system's default encoding; an existing file is overwritten.
                File.WriteAllText(filename, stringBuilder.ToString(), Encoding.Default);
                if (launchExcel)
                    Process.Start("excel", "\"" + filename + "\"");
            }
            catch
            {
            }
        }

        private void cSVfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.AddExtension = true;
            sd.DefaultExt = "csv";
            sd.FileName = "Statistics.csv";
            sd.Filter = "Comma-separated values (*.csv)|*.csv|All files|*.*";

            // The dialog is owned by this form, and only OK leads to an export.
            if (sd.ShowDialog(this) == DialogResult.OK)
                ExportToCSV(sd.FileName, false);
        }

        private void microsoftExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The spreadsheet export always writes to the same fixed path, overwriting the
            // previous export.
            ExportToCSV(DB.rootDirectory + "\\Statistics.csv", true);
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container, which owns the context menu, when called
            // from Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, lays out and wires every control. The period radio buttons are wired to Click,
        /// not CheckedChanged. The three filter lists allow multiple selection, which CopySelection
        /// relies on. The table allows one selected row. The combo box's string items set here are
        /// replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStatistics));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCalculate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label11 = new System.Windows.Forms.Label();
            this.listBoxTracks = new System.Windows.Forms.ListBox();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxFilterSim = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonPeriod = new System.Windows.Forms.RadioButton();
            this.dateTimePickerUntil = new System.Windows.Forms.DateTimePicker();
            this.radioButtonUntil = new System.Windows.Forms.RadioButton();
            this.radioButtonAllData = new System.Windows.Forms.RadioButton();
            this.dateTimePickerSince = new System.Windows.Forms.DateTimePicker();
            this.radioButtonSince = new System.Windows.Forms.RadioButton();
            this.radioButtonLastMonth = new System.Windows.Forms.RadioButton();
            this.radioButtonLastWeek = new System.Windows.Forms.RadioButton();
            this.radioButtonToday = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.listBoxCars = new System.Windows.Forms.ListBox();
            this.listBoxDrivers = new System.Windows.Forms.ListBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.listViewStatistics = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader27 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader34 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader36 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader35 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader37 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader28 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader30 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader29 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader32 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader33 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader26 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader31 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripStatistics = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.byCarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.byTrackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label6 = new System.Windows.Forms.Label();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.cSVfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.microsoftExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.contextMenuStripStatistics.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCalculate,
            this.toolStripDropDownButton2,
            this.toolStripSeparator2,
            this.toolStripButton2,
            this.toolStripSeparator1,
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(389, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonCalculate
            // 
            this.toolStripButtonCalculate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCalculate.Image")));
            this.toolStripButtonCalculate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCalculate.Name = "toolStripButtonCalculate";
            this.toolStripButtonCalculate.Size = new System.Drawing.Size(71, 22);
            this.toolStripButtonCalculate.Text = "Calculate";
            this.toolStripButtonCalculate.Click += new System.EventHandler(this.toolStripButtonCalculate_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(78, 22);
            this.toolStripButton2.Text = "Hide filters";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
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
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1012, 529);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(1012, 554);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.label11);
            this.splitContainer1.Panel1.Controls.Add(this.listBoxTracks);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxGroup);
            this.splitContainer1.Panel1.Controls.Add(this.label4);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxFilterSim);
            this.splitContainer1.Panel1.Controls.Add(this.label13);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.listBoxCars);
            this.splitContainer1.Panel1.Controls.Add(this.listBoxDrivers);
            this.splitContainer1.Panel1MinSize = 560;
            this.splitContainer1.Panel2.Controls.Add(this.labelWarning);
            this.splitContainer1.Panel2.Controls.Add(this.listViewStatistics);
            this.splitContainer1.Panel2.Controls.Add(this.label6);
            this.splitContainer1.Size = new System.Drawing.Size(1012, 529);
            this.splitContainer1.SplitterDistance = 560;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(12, 103);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(178, 18);
            this.label11.TabIndex = 12;
            this.label11.Text = "Filter by track(s)";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listBoxTracks
            // 
            this.listBoxTracks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxTracks.BackColor = System.Drawing.Color.Honeydew;
            this.listBoxTracks.IntegralHeight = false;
            this.listBoxTracks.Location = new System.Drawing.Point(12, 124);
            this.listBoxTracks.Name = "listBoxTracks";
            this.listBoxTracks.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxTracks.Size = new System.Drawing.Size(176, 393);
            this.listBoxTracks.TabIndex = 11;
            // 
            // comboBoxGroup
            // 
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxGroup.FormattingEnabled = true;
            this.comboBoxGroup.IntegralHeight = false;
            this.comboBoxGroup.Items.AddRange(new object[] {
            "Car",
            "Driver",
            "Track"});
            this.comboBoxGroup.Location = new System.Drawing.Point(376, 68);
            this.comboBoxGroup.Name = "comboBoxGroup";
            this.comboBoxGroup.Size = new System.Drawing.Size(176, 21);
            this.comboBoxGroup.TabIndex = 13;
            this.comboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroup_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(373, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(176, 16);
            this.label4.TabIndex = 14;
            this.label4.Text = "Group results by";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxFilterSim
            // 
            this.comboBoxFilterSim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilterSim.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxFilterSim.FormattingEnabled = true;
            this.comboBoxFilterSim.IntegralHeight = false;
            this.comboBoxFilterSim.Location = new System.Drawing.Point(376, 25);
            this.comboBoxFilterSim.Name = "comboBoxFilterSim";
            this.comboBoxFilterSim.Size = new System.Drawing.Size(176, 21);
            this.comboBoxFilterSim.Sorted = true;
            this.comboBoxFilterSim.TabIndex = 13;
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Location = new System.Drawing.Point(376, 6);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(176, 16);
            this.label13.TabIndex = 14;
            this.label13.Text = "Filter by brarelor";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.radioButtonPeriod);
            this.groupBox1.Controls.Add(this.dateTimePickerUntil);
            this.groupBox1.Controls.Add(this.radioButtonUntil);
            this.groupBox1.Controls.Add(this.radioButtonAllData);
            this.groupBox1.Controls.Add(this.dateTimePickerSince);
            this.groupBox1.Controls.Add(this.radioButtonSince);
            this.groupBox1.Controls.Add(this.radioButtonLastMonth);
            this.groupBox1.Controls.Add(this.radioButtonLastWeek);
            this.groupBox1.Controls.Add(this.radioButtonToday);
            this.groupBox1.Location = new System.Drawing.Point(12, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(355, 97);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time period";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(163, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 20);
            this.label3.TabIndex = 10;
            this.label3.Text = "-";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // radioButtonPeriod
            // 
            this.radioButtonPeriod.AutoSize = true;
            this.radioButtonPeriod.Location = new System.Drawing.Point(270, 19);
            this.radioButtonPeriod.Name = "radioButtonPeriod";
            this.radioButtonPeriod.Size = new System.Drawing.Size(70, 17);
            this.radioButtonPeriod.TabIndex = 1;
            this.radioButtonPeriod.Text = "Period ...";
            this.radioButtonPeriod.UseVisualStyleBackColor = true;
            this.radioButtonPeriod.Click += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // dateTimePickerUntil
            // 
            this.dateTimePickerUntil.Enabled = false;
            this.dateTimePickerUntil.Location = new System.Drawing.Point(196, 65);
            this.dateTimePickerUntil.Name = "dateTimePickerUntil";
            this.dateTimePickerUntil.Size = new System.Drawing.Size(151, 21);
            this.dateTimePickerUntil.TabIndex = 9;
            // 
            // radioButtonUntil
            // 
            this.radioButtonUntil.AutoSize = true;
            this.radioButtonUntil.Location = new System.Drawing.Point(185, 42);
            this.radioButtonUntil.Name = "radioButtonUntil";
            this.radioButtonUntil.Size = new System.Drawing.Size(61, 17);
            this.radioButtonUntil.TabIndex = 1;
            this.radioButtonUntil.Text = "Until ...";
            this.radioButtonUntil.UseVisualStyleBackColor = true;
            this.radioButtonUntil.Click += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // radioButtonAllData
            // 
            this.radioButtonAllData.AutoSize = true;
            this.radioButtonAllData.Checked = true;
            this.radioButtonAllData.Location = new System.Drawing.Point(6, 19);
            this.radioButtonAllData.Name = "radioButtonAllData";
            this.radioButtonAllData.Size = new System.Drawing.Size(61, 17);
            this.radioButtonAllData.TabIndex = 1;
            this.radioButtonAllData.TabStop = true;
            this.radioButtonAllData.Text = "All data";
            this.radioButtonAllData.UseVisualStyleBackColor = true;
            this.radioButtonAllData.Click += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // dateTimePickerSince
            // 
            this.dateTimePickerSince.Enabled = false;
            this.dateTimePickerSince.Location = new System.Drawing.Point(6, 65);
            this.dateTimePickerSince.Name = "dateTimePickerSince";
            this.dateTimePickerSince.Size = new System.Drawing.Size(151, 21);
            this.dateTimePickerSince.TabIndex = 8;
            // 
            // radioButtonSince
            // 
            this.radioButtonSince.AutoSize = true;
            this.radioButtonSince.Location = new System.Drawing.Point(184, 19);
            this.radioButtonSince.Name = "radioButtonSince";
            this.radioButtonSince.Size = new System.Drawing.Size(65, 17);
            this.radioButtonSince.TabIndex = 1;
            this.radioButtonSince.Text = "Since ...";
            this.radioButtonSince.UseVisualStyleBackColor = true;
            this.radioButtonSince.Click += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // radioButtonLastMonth
            // 
            this.radioButtonLastMonth.AutoSize = true;
            this.radioButtonLastMonth.Location = new System.Drawing.Point(88, 42);
            this.radioButtonLastMonth.Name = "radioButtonLastMonth";
            this.radioButtonLastMonth.Size = new System.Drawing.Size(86, 17);
            this.radioButtonLastMonth.TabIndex = 0;
            this.radioButtonLastMonth.Text = "Last 30 days";
            this.radioButtonLastMonth.UseVisualStyleBackColor = true;
            this.radioButtonLastMonth.Click += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // radioButtonLastWeek
            // 
            this.radioButtonLastWeek.AutoSize = true;
            this.radioButtonLastWeek.Location = new System.Drawing.Point(88, 19);
            this.radioButtonLastWeek.Name = "radioButtonLastWeek";
            this.radioButtonLastWeek.Size = new System.Drawing.Size(73, 17);
            this.radioButtonLastWeek.TabIndex = 0;
            this.radioButtonLastWeek.Text = "Last week";
            this.radioButtonLastWeek.UseVisualStyleBackColor = true;
            this.radioButtonLastWeek.Click += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // radioButtonToday
            // 
            this.radioButtonToday.AutoSize = true;
            this.radioButtonToday.Location = new System.Drawing.Point(6, 42);
            this.radioButtonToday.Name = "radioButtonToday";
            this.radioButtonToday.Size = new System.Drawing.Size(55, 17);
            this.radioButtonToday.TabIndex = 0;
            this.radioButtonToday.Text = "Today";
            this.radioButtonToday.UseVisualStyleBackColor = true;
            this.radioButtonToday.Click += new System.EventHandler(this.radioButtonTime_CheckedChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(194, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 18);
            this.label1.TabIndex = 7;
            this.label1.Text = "Filter by driver(s)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(378, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(176, 18);
            this.label2.TabIndex = 6;
            this.label2.Text = "Filter by car(s)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listBoxCars
            // 
            this.listBoxCars.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxCars.BackColor = System.Drawing.Color.AliceBlue;
            this.listBoxCars.FormattingEnabled = true;
            this.listBoxCars.IntegralHeight = false;
            this.listBoxCars.Location = new System.Drawing.Point(376, 123);
            this.listBoxCars.Name = "listBoxCars";
            this.listBoxCars.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxCars.Size = new System.Drawing.Size(176, 393);
            this.listBoxCars.TabIndex = 4;
            // 
            // listBoxDrivers
            // 
            this.listBoxDrivers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxDrivers.BackColor = System.Drawing.Color.SeaShell;
            this.listBoxDrivers.FormattingEnabled = true;
            this.listBoxDrivers.IntegralHeight = false;
            this.listBoxDrivers.Location = new System.Drawing.Point(194, 124);
            this.listBoxDrivers.Name = "listBoxDrivers";
            this.listBoxDrivers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxDrivers.Size = new System.Drawing.Size(176, 393);
            this.listBoxDrivers.TabIndex = 5;
            this.listBoxDrivers.SelectedIndexChanged += new System.EventHandler(this.listBoxStatDrivers_SelectedIndexChanged);
            // 
            // labelWarning
            // 
            this.labelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelWarning.BackColor = System.Drawing.Color.LightYellow;
            this.labelWarning.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelWarning.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelWarning.Location = new System.Drawing.Point(0, 0);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(447, 32);
            this.labelWarning.TabIndex = 5;
            this.labelWarning.Text = "You should select only one driver to see results grouped by car or track.";
            this.labelWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWarning.Visible = false;
            // 
            // listViewStatistics
            // 
            this.listViewStatistics.AllowColumnReorder = true;
            this.listViewStatistics.BackColor = System.Drawing.Color.MintCream;
            this.listViewStatistics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader18,
            this.columnHeader12,
            this.columnHeader27,
            this.columnHeader34,
            this.columnHeader36,
            this.columnHeader35,
            this.columnHeader37,
            this.columnHeader16,
            this.columnHeader28,
            this.columnHeader30,
            this.columnHeader29,
            this.columnHeader32,
            this.columnHeader33,
            this.columnHeader17,
            this.columnHeader20,
            this.columnHeader26,
            this.columnHeader31});
            this.listViewStatistics.ContextMenuStrip = this.contextMenuStripStatistics;
            this.listViewStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewStatistics.FullRowSelect = true;
            this.listViewStatistics.GridLines = true;
            this.listViewStatistics.HideSelection = false;
            this.listViewStatistics.Location = new System.Drawing.Point(0, 32);
            this.listViewStatistics.MultiSelect = false;
            this.listViewStatistics.Name = "listViewStatistics";
            this.listViewStatistics.Size = new System.Drawing.Size(447, 497);
            this.listViewStatistics.TabIndex = 4;
            this.listViewStatistics.UseCompatibleStateImageBehavior = false;
            this.listViewStatistics.View = System.Windows.Forms.View.Details;
            this.listViewStatistics.DoubleClick += new System.EventHandler(this.listViewStatistics_DoubleClick);
            this.listViewStatistics.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewStatistics_ColumnClick);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Driver";
            this.columnHeader5.Width = 146;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Races";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader6.Width = 71;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Total laps";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader7.Width = 68;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text = "Distance, km";
            this.columnHeader18.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader18.Width = 108;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Wins";
            this.columnHeader12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader12.Width = 45;
            // 
            // columnHeader27
            // 
            this.columnHeader27.Text = "Wins %";
            this.columnHeader27.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader34
            // 
            this.columnHeader34.Text = "Top5";
            this.columnHeader34.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader34.Width = 45;
            // 
            // columnHeader36
            // 
            this.columnHeader36.Text = "Top5 %";
            this.columnHeader36.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader35
            // 
            this.columnHeader35.Text = "Top10";
            this.columnHeader35.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader35.Width = 45;
            // 
            // columnHeader37
            // 
            this.columnHeader37.Text = "Top10 %";
            this.columnHeader37.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Poles";
            this.columnHeader16.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader16.Width = 49;
            // 
            // columnHeader28
            // 
            this.columnHeader28.Text = "Poles %";
            this.columnHeader28.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader30
            // 
            this.columnHeader30.Text = "Best start";
            this.columnHeader30.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader29
            // 
            this.columnHeader29.Text = "Best finish";
            this.columnHeader29.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader32
            // 
            this.columnHeader32.Text = "Average start";
            this.columnHeader32.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader33
            // 
            this.columnHeader33.Text = "Average finish";
            this.columnHeader33.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "Fastest laps";
            this.columnHeader17.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader20
            // 
            this.columnHeader20.Text = "Overtakes";
            // 
            // columnHeader26
            // 
            this.columnHeader26.Text = "DNF's";
            this.columnHeader26.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader31
            // 
            this.columnHeader31.Text = "DNF's %";
            this.columnHeader31.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // contextMenuStripStatistics
            // 
            this.contextMenuStripStatistics.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem,
            this.toolStripSeparator3,
            this.byCarToolStripMenuItem,
            this.byTrackToolStripMenuItem});
            this.contextMenuStripStatistics.Name = "contextMenuStripStatistics";
            this.contextMenuStripStatistics.Size = new System.Drawing.Size(188, 76);
            this.contextMenuStripStatistics.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripStatistics_Opening);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.viewToolStripMenuItem.Text = "View list of events";
            this.viewToolStripMenuItem.Click += new System.EventHandler(this.viewToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(184, 6);
            // 
            // byCarToolStripMenuItem
            // 
            this.byCarToolStripMenuItem.Name = "byCarToolStripMenuItem";
            this.byCarToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.byCarToolStripMenuItem.Text = "Group by car";
            this.byCarToolStripMenuItem.Click += new System.EventHandler(this.byCarToolStripMenuItem_Click);
            // 
            // byTrackToolStripMenuItem
            // 
            this.byTrackToolStripMenuItem.Name = "byTrackToolStripMenuItem";
            this.byTrackToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.byTrackToolStripMenuItem.Text = "Group by track";
            this.byTrackToolStripMenuItem.Click += new System.EventHandler(this.byTrackToolStripMenuItem_Click);
            // 
            // label6
            // 
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(447, 32);
            this.label6.TabIndex = 1;
            this.label6.Text = "Results";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cSVfileToolStripMenuItem,
            this.microsoftExcelToolStripMenuItem});
            this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
            this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new System.Drawing.Size(141, 22);
            this.toolStripDropDownButton2.Text = "Export statistics to ...";
            // 
            // cSVfileToolStripMenuItem
            // 
            this.cSVfileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cSVfileToolStripMenuItem.Image")));
            this.cSVfileToolStripMenuItem.Name = "cSVfileToolStripMenuItem";
            this.cSVfileToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.cSVfileToolStripMenuItem.Text = "CSV-file";
            this.cSVfileToolStripMenuItem.Click += new System.EventHandler(this.cSVfileToolStripMenuItem_Click);
            // 
            // microsoftExcelToolStripMenuItem
            // 
            this.microsoftExcelToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("microsoftExcelToolStripMenuItem.Image")));
            this.microsoftExcelToolStripMenuItem.Name = "microsoftExcelToolStripMenuItem";
            this.microsoftExcelToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.microsoftExcelToolStripMenuItem.Text = "Microsoft Excel";
            this.microsoftExcelToolStripMenuItem.Click += new System.EventHandler(this.microsoftExcelToolStripMenuItem_Click);
            // 
            // FormStatistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(1012, 554);
            this.Controls.Add(this.toolStripContainer1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(980, 430);
            this.Name = "FormStatistics";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Statistics";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.FormStatistics_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormStatistics_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.contextMenuStripStatistics.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
