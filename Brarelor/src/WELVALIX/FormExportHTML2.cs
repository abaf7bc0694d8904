/*
 * Shows a settings and preview window for an HTML report built from a GrandPrixReport. The
 * constructor loads saved export options from DB.options into the controls and builds autocomplete
 * lists of track and country names. After that, change, leave and check-state handlers write each
 * edit back to DB.options. Save and Preview share one click handler that picks a destination
 * folder, expanding subfolder placeholders from the race start for Save. GenerateReport then
 * copies the current control values into an HTMLGeneratorContext, runs WebReport2 and loads the
 * resulting index page into the embedded browser. Resolution boxes are normalised to "W x H" by a
 * validator and parsed into a Size that falls back to 800 x 300.
 */
namespace Brarelor.WELVALIX
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Brarelor.WELVALIX.DataTypes;

    /// <summary>
    /// Settings window for the web report export. Every control writes its value straight back into
    /// DB.options as soon as it changes, so the choices persist whether or not a report is ever
    /// generated.
    /// </summary>
    internal class FormExportHTML2 : Form
    {
        /// <summary>
        /// The race data passed to the constructor. It feeds the subfolder placeholders, the
        /// starting track and country text, and the generator context, and is never reassigned.
        /// </summary>
        private readonly GrandPrixReport report;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripContainer toolStripContainer2;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButtonPreview;
        private ToolStripSeparator toolStripSeparator1;
        private Panel panel1;
        /// <summary>
        /// Loads the generated index page after each Save or Preview.
        /// </summary>
        private MyWebBrowser webBrowserPreview;
        private Label labelPreview;
        private ToolStripButton toolStripButtonSave;
        private Label labelWidth;
        private GroupBox groupBox6;
        private ComboBox comboBoxResolutionPositions;
        private Label label7;
        private GroupBox groupBox1;
        private CheckBox checkBoxShowCarNumbers;
        private FlowLayoutPanel flowLayoutPanel1;
        private ComboBox comboBoxResolutionGapsGraph;
        private Label label9;
        /// <summary>
        /// GetLegendWidth parses this box's text and keeps the stored width when the text is not an
        /// integer.
        /// </summary>
        private MaskedTextBox maskedTextBoxLegendWidth;
        private Label label10;
        private ComboBox comboBoxResolutionRaceGraph;
        private Label label11;
        /// <summary>
        /// Shown only by Save. Its SelectedPath is seeded from lastWebReport2ExportPath before each
        /// use.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog1;
        private GroupBox groupBox5;
        /// <summary>
        /// Holds the pattern with % placeholders, which is expanded only in the Save branch.
        /// </summary>
        private TextBox textBoxSubfolderName;
        private Label label1;
        private CheckBox checkBoxCreateSubfolder;
        /// <summary>
        /// This box and textBox1 are borderless read-only lists of the placeholder names. No code
        /// reads them.
        /// </summary>
        private TextBox textBox2;
        private TextBox textBoxReplay;
        private TextBox textBox1;
        private CheckBox checkBoxReplay;
        private Label label2;
        private CheckBox checkBoxShowQualDiff;
        private CheckBox checkBoxShowRaceDiff;
        private CheckBox checkBoxShowPenalty;
        private CheckBox checkBoxShowBallast;
        private CheckBox checkBoxShowClass;
        private CheckBox checkBoxShowTeam;
        private Label label3;
        /// <summary>
        /// A DropDownList with six entries, so its index can be stored and restored directly.
        /// </summary>
        private ComboBox comboBoxMaxGap;
        private GroupBox groupBox2;
        /// <summary>
        /// The country box and the track box below have no change handlers. Their text reaches the
        /// report through the context but is never written to DB.options.
        /// </summary>
        private TextBox textBoxCountry;
        private TextBox textBoxTrackName;
        private Label label5;
        private Label label4;
        /// <summary>
        /// InitializeComponent here never assigns this, so Dispose skips it while it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Needs a report whose grandPrix.track is set, because the constructor reads its name and
        /// countryName.
        /// </summary>
        internal FormExportHTML2(GrandPrixReport report)
        {
            // Must run first: the fields below are null until the designer code creates them. Its
            // event handlers are already wired, so each assignment below also fires its handler
            // and writes the same value back to DB.options.
            this.InitializeComponent();

            this.report = report;
            this.checkBoxShowCarNumbers.Checked = DB.options.exportShowCarNumbers;
            this.maskedTextBoxLegendWidth.Text = DB.options.exportLegendWidth.ToString();
            // The stored size is shown in the same "W x H" form as the list items, so a saved 800
            // by 400 reads "800 x 400".
            this.comboBoxResolutionRaceGraph.Text = DB.options.exportRaceLapsGraphResolution.Width + " x " + DB.options.exportRaceLapsGraphResolution.Height;
            this.comboBoxResolutionGapsGraph.Text = DB.options.exportGapsGraphResolution.Width + " x " + DB.options.exportGapsGraphResolution.Height;
            this.comboBoxResolutionPositions.Text = DB.options.exportPositionsGraphResolution.Width + " x " + DB.options.exportPositionsGraphResolution.Height;
            this.checkBoxCreateSubfolder.Checked = DB.options.exportCreateSubfolder;
            this.textBoxSubfolderName.Text = DB.options.exportSubfolderName;
            this.checkBoxReplay.Checked = DB.options.exportAddReplayLink;
            this.textBoxReplay.Text = DB.options.exportReplayLink;
            this.checkBoxShowClass.Checked = DB.options.exportShowCarClass;
            this.checkBoxShowRaceDiff.Checked = DB.options.exportShowRaceDiff;
            this.checkBoxShowQualDiff.Checked = DB.options.exportShowQualDiff;

            // The three-state boxes map Show to Checked, Hide to Unchecked and any other value to
            // Indeterminate, shown with an "(auto)" label. The matching CheckStateChanged handlers
            // use the same mapping in reverse.
            switch (DB.options.exportShowBallast)
            {
                case ShowColumn.Show:
                    this.checkBoxShowBallast.CheckState = CheckState.Checked;
                    this.checkBoxShowBallast.Text = "Show ballast column";
                    break;
                // The boxes start Unchecked, so for Hide no CheckStateChanged event fires. The
                // label must therefore be set here as well as in the handler.
                case ShowColumn.Hide:
                    this.checkBoxShowBallast.CheckState = CheckState.Unchecked;
                    this.checkBoxShowBallast.Text = "Show ballast column";
                    break;
                default:
                    this.checkBoxShowBallast.CheckState = CheckState.Indeterminate;
                    this.checkBoxShowBallast.Text = "Show ballast column (auto)";
                    break;
            }

            switch (DB.options.exportShowPenalty)
            {
                case ShowColumn.Show:
                    this.checkBoxShowPenalty.CheckState = CheckState.Checked;
                    this.checkBoxShowPenalty.Text = "Show penalty column";
                    break;
                case ShowColumn.Hide:
                    this.checkBoxShowPenalty.CheckState = CheckState.Unchecked;
                    this.checkBoxShowPenalty.Text = "Show penalty column";
                    break;
                default:
                    this.checkBoxShowPenalty.CheckState = CheckState.Indeterminate;
                    this.checkBoxShowPenalty.Text = "Show penalty column (auto)";
                    break;
            }

            switch (DB.options.exportShowTeam)
            {
                case ShowColumn.Show:
                    this.checkBoxShowTeam.CheckState = CheckState.Checked;
                    this.checkBoxShowTeam.Text = "Show team column";
                    break;
                case ShowColumn.Hide:
                    this.checkBoxShowTeam.CheckState = CheckState.Unchecked;
                    this.checkBoxShowTeam.Text = "Show team column";
                    break;
                default:
                    this.checkBoxShowTeam.CheckState = CheckState.Indeterminate;
                    this.checkBoxShowTeam.Text = "Show team column (auto)";
                    break;
            }

            // Clamp before assigning SelectedIndex. An index past the six list entries would
            // throw, so a stored value of 9 becomes 5.
            if (DB.options.maxVisibleGap >= this.comboBoxMaxGap.Items.Count)
            {
                // The corrected index is written back at once. The assignment below then fires
                // SelectedIndexChanged, which stores the same value again.
                DB.options.maxVisibleGap = this.comboBoxMaxGap.Items.Count - 1;
            }

            this.comboBoxMaxGap.SelectedIndex = DB.options.maxVisibleGap;

            // Every known track name goes into the suggestion source. The box still accepts any
            // typed text.
            var tracks = new System.Collections.Generic.List<string>();
            foreach (Track item in TrackRepository.tracks)
            {
                tracks.Add(item.name);
            }
            var myTrack = new AutoCompleteStringCollection();
            myTrack.AddRange(tracks.ToArray());
            this.textBoxTrackName.AutoCompleteCustomSource = myTrack;
            // The starting text comes from the report itself. An edit here applies to this export
            // only.
            this.textBoxTrackName.Text = report.grandPrix.track.name;

            // Builds the country suggestions the same way the track suggestions are built.
            var countries = new System.Collections.Generic.List<string>();
            foreach (CountryInfo item in CountryRepository.Items)
            {
                countries.Add(item.Name);
            }
            var myCountry = new AutoCompleteStringCollection();
            myCountry.AddRange(countries.ToArray());
            this.textBoxCountry.AutoCompleteCustomSource = myCountry;
            this.textBoxCountry.Text = report.grandPrix.track.countryName;

            // SizeChanged does not fire for the panel's initial size, so the width label is filled
            // in by hand once.
            this.panel1_SizeChanged(this.panel1, EventArgs.Empty);
        }

        /// <summary>
        /// Closes without generating anything. The option edits were already written by the
        /// handlers.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shared by Save and Preview and told apart by sender. Preview always renders to the fixed
        /// HTMLReport folder under the root directory and ignores the subfolder option.
        /// </summary>
        private void ToolStripButtonGenerate_Click(object sender, EventArgs e)
        {
            // An empty stored path skips the seeding, and the dialog opens at its default folder.
            if (DB.options.lastWebReport2ExportPath != "")
            {
                // A remembered folder that no longer exists is skipped, so the dialog opens at its
                // default location.
                if (Directory.Exists(DB.options.lastWebReport2ExportPath))
                {
                    this.folderBrowserDialog1.SelectedPath = DB.options.lastWebReport2ExportPath;
                }
            }

            if (sender == this.toolStripButtonPreview)
            {
                // The seeding above has no effect on this branch, because the folder dialog is not
                // shown.
                this.GenerateReport(DB.rootDirectory + "\\HTMLReport");
            }
            else
            {
                // Cancelling the dialog generates nothing and leaves the remembered path
                // unchanged.
                if (this.folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen base folder is remembered before the subfolder name is added, so
                    // the dialog next opens at the base.
                    DB.options.lastWebReport2ExportPath = this.folderBrowserDialog1.SelectedPath;
                    var folder = this.folderBrowserDialog1.SelectedPath;
                    // Without the subfolder option, the report goes straight into the chosen
                    // folder.
                    if (this.checkBoxCreateSubfolder.Checked)
                    {
                        // Lowercasing first means placeholders match in any case, but the date
                        // values themselves have no zero padding. A race starting in March at 9
                        // o'clock gives "3" and "9", not "03" and "09".
                        string tempFolder = this.textBoxSubfolderName.Text.ToLower();
                        // The final Replace applies to the whole name, not just the track, so
                        // every space becomes an underscore. For example "my race %track" becomes
                        // "my_race_" followed by the track text.
                        tempFolder = tempFolder.Replace("%year", this.report.grandPrix.race.start.Year.ToString()).
                            Replace("%month", this.report.grandPrix.race.start.Month.ToString()).
                            Replace("%day", this.report.grandPrix.race.start.Day.ToString()).
                            Replace("%hour", this.report.grandPrix.race.start.Hour.ToString()).
                            Replace("%minute", this.report.grandPrix.race.start.Minute.ToString()).
                            Replace("%second", this.report.grandPrix.race.start.Second.ToString()).
                            Replace("%simulator", this.report.grandPrix.game.Replace(" ", "")).
                            Replace("%track", this.report.grandPrix.track.ToString()).Replace(" ", "_");
                        // Only the pattern is lowercased, not the values put into it. With base
                        // C:\Reports, pattern "%Hour-%track", start hour 9 and a track whose
                        // ToString gives "Big Oval", the folder becomes C:\Reports\9-Big_Oval. In
                        // the next statement, a path starting with a double separator keeps that
                        // network prefix while later doubles collapse.
                        folder += "\\" + tempFolder;
                    }
                    // Collapses doubled separators. This covers a selected folder that already
                    // ends in a separator, such as a drive root, before "\" and the subfolder name
                    // are added.
                    this.GenerateReport(folder.StartsWith(@"\\") ? @"\" + folder.Substring(1).Replace(@"\\", @"\") : folder.Replace(@"\\", @"\"));
                }
            }
        }

        /// <summary>
        /// Builds the generator context from the current control values rather than from
        /// DB.options, then points the preview browser at the generated index page. The folder must
        /// be an absolute path for the Uri to be valid.
        /// </summary>
        private void GenerateReport(string folder)
        {
            // Only these values travel in the context. The column, subfolder and replay choices
            // are held in DB.options by the handlers.
            var c = new HTMLGeneratorContext
            {
                report = this.report,
                folder = folder,
                legendWidth = this.GetLegendWidth(),
                positionsPictureSize = this.GetSizeFromString(this.comboBoxResolutionPositions.Text),
                gapsPictureSize = this.GetSizeFromString(this.comboBoxResolutionGapsGraph.Text),
                raceLaptimesSize = this.GetSizeFromString(this.comboBoxResolutionRaceGraph.Text),
                pages = ExportReportPage.All,
                showCarNumbers = this.checkBoxShowCarNumbers.Checked,
                trackName = this.textBoxTrackName.Text,
                countryName = this.textBoxCountry.Text
            };

            var generator = new WebReport2(c);
            generator.Generate();

            // Save also reloads the preview, so the browser shows the copy just written to the
            // chosen folder.
            this.webBrowserPreview.Url = new Uri(folder + "\\index.html");
        }

        /// <summary>
        /// Runs on leaving any of the three resolution boxes. Cancelling keeps focus in the box
        /// until the text holds two numbers. A chosen list item takes priority over typed text.
        /// </summary>
        private void comboBoxResolution_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The cast holds because only the three resolution combo boxes subscribe to this
            // handler.
            var dd = (ComboBox)sender;
            string text = dd.Text;
            if (dd.SelectedItem != null)
            {
                text = dd.SelectedItem.ToString();
            }

            // The two digit groups can be split by any non-digit run. "1024x768", "1024 by 768"
            // and "1024 x 768" all normalise to "1024 x 768".
            var re = new Regex(@"(\d+)\D+(\d+)");
            // Text with a single digit group, such as "1024", fails the match, so focus stays in
            // the box.
            Match match = re.Match(text);
            e.Cancel = !match.Success;

            if (match.Success)
            {
                int a = int.Parse(match.Result("${1}"));
                int b = int.Parse(match.Result("${2}"));
                // Leading zeros disappear through the int round trip, so "0800x0400" becomes "800
                // x 400".
                dd.Text = string.Format("{0} x {1}", a, b);
            }
        }

        /// <summary>
        /// Writes the preview panel's current pixel width into the label that spans above it. It
        /// runs on every resize and once from the constructor.
        /// </summary>
        private void panel1_SizeChanged(object sender, EventArgs e)
        {
            this.labelWidth.Text = string.Format("<-------- Width = {0}pixels --------->", this.panel1.Width);
        }

        /// <summary>
        /// Uses the same pattern as the validator. When nothing matches, Match.Result throws and
        /// the catch falls back to 800 x 300, so this method never fails.
        /// </summary>
        private Size GetSizeFromString(string s)
        {
            var result = new Size();
            var re = new Regex(@"(\d+)\D+(\d+)");
            Match match = re.Match(s);

            try
            {
                // Only the first two digit groups count, so "1024 x 768 x 32" gives 1024 by 768.
                result.Width = int.Parse(match.Result("${1}"));
                result.Height = int.Parse(match.Result("${2}"));
            }
            catch
            {
                // The catch also covers a digit run too large for int. For example, "99999999999 x
                // 400" also gives 800 x 300.
                result.Width = 800;
                result.Height = 300;
            }

            return result;
        }

        private void checkBoxShowCarNumbers_CheckedChanged(object sender, EventArgs e)
        {
            // Fires during construction as well, when the saved value differs from the designer
            // default.
            DB.options.exportShowCarNumbers = this.checkBoxShowCarNumbers.Checked;
        }

        /// <summary>
        /// Stores the parsed width each time focus leaves the box.
        /// </summary>
        private void maskedTextBoxLegendWidth_Leave(object sender, EventArgs e)
        {
            DB.options.exportLegendWidth = this.GetLegendWidth();
        }

        /// <summary>
        /// Falls back to the saved width when the text is not an integer, for example when the box
        /// is empty. Clearing the box therefore keeps the last good value.
        /// </summary>
        private int GetLegendWidth()
        {
            int width;
            return int.TryParse(this.maskedTextBoxLegendWidth.Text, out width) ? width : DB.options.exportLegendWidth;
        }

        /// <summary>
        /// Leave fires before Validating, so this stores the text as typed. The shared pattern
        /// extracts the same numbers as the validator, and bad text falls back to 800 x 300.
        /// </summary>
        private void comboBoxRaceGraph_Leave(object sender, EventArgs e)
        {
            DB.options.exportRaceLapsGraphResolution = this.GetSizeFromString(this.comboBoxResolutionRaceGraph.Text);
        }

        private void comboBoxResolutionGaps_Leave(object sender, EventArgs e)
        {
            // Same as the race graph handler. It stores the parsed size, or the 800 x 300
            // fallback, when focus leaves.
            DB.options.exportGapsGraphResolution = this.GetSizeFromString(this.comboBoxResolutionGapsGraph.Text);
        }

        private void comboBoxResolutionPositions_Leave(object sender, EventArgs e)
        {
            // Stores the positions graph size the same way as the other two resolution handlers.
            DB.options.exportPositionsGraphResolution = this.GetSizeFromString(this.comboBoxResolutionPositions.Text);
        }

        private void textBoxSubfolderName_TextChanged(object sender, EventArgs e)
        {
            // Stores the raw pattern on each keystroke. Placeholders are expanded only when a
            // report is saved.
            DB.options.exportSubfolderName = this.textBoxSubfolderName.Text;
        }

        private void checkBoxCreateSubfolder_CheckedChanged(object sender, EventArgs e)
        {
            // Only the Save branch reads the box itself. Preview ignores this setting.
            DB.options.exportCreateSubfolder = this.checkBoxCreateSubfolder.Checked;
        }

        private void checkBoxReplay_CheckedChanged(object sender, EventArgs e)
        {
            DB.options.exportAddReplayLink = this.checkBoxReplay.Checked;
        }

        private void textBoxReplay_TextChanged(object sender, EventArgs e)
        {
            // Stored on every keystroke, with no check of the text's form.
            DB.options.exportReplayLink = this.textBoxReplay.Text;
        }

        private void checkBoxShowClass_CheckedChanged(object sender, EventArgs e)
        {
            // This box and the two that follow are two-state boxes that store a plain bool, unlike
            // the three-state column boxes.
            DB.options.exportShowCarClass = ((CheckBox)sender).Checked;
        }

        private void checkBoxShowRaceDiff_CheckedChanged(object sender, EventArgs e)
        {
            DB.options.exportShowRaceDiff = ((CheckBox)sender).Checked;
        }

        private void checkBoxShowQualDiff_CheckedChanged(object sender, EventArgs e)
        {
            DB.options.exportShowQualDiff = ((CheckBox)sender).Checked;
        }

        /// <summary>
        /// Handles CheckStateChanged rather than CheckedChanged because moving between Checked and
        /// Indeterminate does not change Checked. Without this, the auto state would never be
        /// stored.
        /// </summary>
        private void checkBoxShowBallast_CheckedChanged(object sender, EventArgs e)
        {
            // The default branch catches Indeterminate, the only CheckState left after Checked and
            // Unchecked.
            switch (((CheckBox)sender).CheckState)
            {
                case CheckState.Checked:
                    DB.options.exportShowBallast = ShowColumn.Show;
                    this.checkBoxShowBallast.Text = "Show ballast column";
                    break;
                case CheckState.Unchecked:
                    DB.options.exportShowBallast = ShowColumn.Hide;
                    this.checkBoxShowBallast.Text = "Show ballast column";
                    break;
                default:
                    DB.options.exportShowBallast = ShowColumn.Auto;
                    this.checkBoxShowBallast.Text = "Show ballast column (auto)";
                    break;
            }
        }

        /// <summary>
        /// Wired to CheckStateChanged, like the ballast box, and uses the same three-way mapping.
        /// </summary>
        private void checkBoxShowPenalty_CheckedChanged(object sender, EventArgs e)
        {
            switch (((CheckBox)sender).CheckState)
            {
                case CheckState.Checked:
                    DB.options.exportShowPenalty = ShowColumn.Show;
                    this.checkBoxShowPenalty.Text = "Show penalty column";
                    break;
                case CheckState.Unchecked:
                    DB.options.exportShowPenalty = ShowColumn.Hide;
                    this.checkBoxShowPenalty.Text = "Show penalty column";
                    break;
                default:
                    DB.options.exportShowPenalty = ShowColumn.Auto;
                    this.checkBoxShowPenalty.Text = "Show penalty column (auto)";
                    break;
            }
        }

        /// <summary>
        /// The index is stored directly. 0 means show all, and n means n laps, matching the list
        /// order.
        /// </summary>
        private void comboBoxMaxGap_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also fires when the constructor sets the index, storing the clamped value again.
            DB.options.maxVisibleGap = this.comboBoxMaxGap.SelectedIndex;
        }

        /// <summary>
        /// Handles the team box's CheckStateChanged with the same mapping as the ballast and
        /// penalty handlers.
        /// </summary>
        private void checkBoxTeam_CheckStateChanged(object sender, EventArgs e)
        {
            switch (((CheckBox)sender).CheckState)
            {
                case CheckState.Checked:
                    DB.options.exportShowTeam = ShowColumn.Show;
                    this.checkBoxShowTeam.Text = "Show team column";
                    break;
                case CheckState.Unchecked:
                    DB.options.exportShowTeam = ShowColumn.Hide;
                    this.checkBoxShowTeam.Text = "Show team column";
                    break;
                default:
                    DB.options.exportShowTeam = ShowColumn.Auto;
                    this.checkBoxShowTeam.Text = "Show team column (auto)";
                    break;
            }
        }

        /// <summary>
        /// Disposes the designer component container when called with disposing true, then lets the
        /// base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, lays out and wires every control, and must run before any field is used. Save
        /// and Preview both point at ToolStripButtonGenerate_Click. The three column boxes are
        /// ThreeState and use CheckStateChanged. Each resolution combo wires both Validating and
        /// Leave and accepts typed text, while the max-gap combo is a fixed DropDownList.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormExportHTML2));
            this.toolStripContainer1 = new ToolStripContainer();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButtonSave = new ToolStripButton();
            this.toolStripButtonPreview = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripContainer2 = new ToolStripContainer();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.groupBox5 = new GroupBox();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.textBoxSubfolderName = new TextBox();
            this.textBoxReplay = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.checkBoxReplay = new CheckBox();
            this.checkBoxCreateSubfolder = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.checkBoxShowPenalty = new CheckBox();
            this.checkBoxShowQualDiff = new CheckBox();
            this.checkBoxShowBallast = new CheckBox();
            this.checkBoxShowRaceDiff = new CheckBox();
            this.checkBoxShowTeam = new CheckBox();
            this.checkBoxShowClass = new CheckBox();
            this.checkBoxShowCarNumbers = new CheckBox();
            this.groupBox6 = new GroupBox();
            this.comboBoxResolutionPositions = new ComboBox();
            this.maskedTextBoxLegendWidth = new MaskedTextBox();
            this.comboBoxMaxGap = new ComboBox();
            this.comboBoxResolutionGapsGraph = new ComboBox();
            this.label3 = new Label();
            this.label9 = new Label();
            this.label10 = new Label();
            this.comboBoxResolutionRaceGraph = new ComboBox();
            this.label11 = new Label();
            this.label7 = new Label();
            this.groupBox2 = new GroupBox();
            this.textBoxCountry = new TextBox();
            this.textBoxTrackName = new TextBox();
            this.label5 = new Label();
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.webBrowserPreview = new MyWebBrowser();
            this.labelPreview = new Label();
            this.labelWidth = new Label();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer2.ContentPanel.SuspendLayout();
            this.toolStripContainer2.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            // toolStripContainer1
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.Size = new Size(995, 546);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new Size(995, 571);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";

            // toolStrip1
            this.toolStrip1.Dock = DockStyle.None;
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[]
            {
                this.toolStripButtonSave,
                this.toolStripButtonPreview,
                this.toolStripSeparator1,
                this.toolStripButton1
            });
            this.toolStrip1.Location = new Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(272, 25);
            this.toolStrip1.TabIndex = 0;

            // toolStripButtonSave
            this.toolStripButtonSave.Image = (Image)resources.GetObject("toolStripButtonSave.Image");
            this.toolStripButtonSave.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new Size(89, 22);
            this.toolStripButtonSave.Text = "Save Report";
            this.toolStripButtonSave.Click += new EventHandler(this.ToolStripButtonGenerate_Click);

            // toolStripButtonPreview
            this.toolStripButtonPreview.Image = (Image)resources.GetObject("toolStripButtonPreview.Image");
            this.toolStripButtonPreview.ImageTransparentColor = SystemColors.ControlText;
            this.toolStripButtonPreview.Name = "toolStripButtonPreview";
            this.toolStripButtonPreview.Size = new Size(118, 22);
            this.toolStripButtonPreview.Text = "Generate Preview";
            this.toolStripButtonPreview.Click += new EventHandler(this.ToolStripButtonGenerate_Click);

            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);

            // toolStripButton1
            this.toolStripButton1.Image = (Image)resources.GetObject("toolStripButton1.Image");
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(56, 22);
            this.toolStripButton1.Text = "Close";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);

            // toolStripContainer2
            this.toolStripContainer2.BottomToolStripPanelVisible = false;
            this.toolStripContainer2.ContentPanel.Controls.Add(this.flowLayoutPanel1);
            this.toolStripContainer2.ContentPanel.Controls.Add(this.panel1);
            this.toolStripContainer2.ContentPanel.Controls.Add(this.labelPreview);
            this.toolStripContainer2.ContentPanel.Controls.Add(this.labelWidth);
            this.toolStripContainer2.ContentPanel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.toolStripContainer2.ContentPanel.Size = new Size(995, 546);
            this.toolStripContainer2.Dock = DockStyle.Fill;
            this.toolStripContainer2.LeftToolStripPanelVisible = false;
            this.toolStripContainer2.Location = new Point(0, 0);
            this.toolStripContainer2.Name = "toolStripContainer2";
            this.toolStripContainer2.RightToolStripPanelVisible = false;
            this.toolStripContainer2.Size = new Size(995, 571);
            this.toolStripContainer2.TabIndex = 0;
            this.toolStripContainer2.Text = "toolStripContainer2";
            this.toolStripContainer2.TopToolStripPanel.Controls.Add(this.toolStrip1);

            // flowLayoutPanel1
            this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.groupBox5);
            this.flowLayoutPanel1.Controls.Add(this.groupBox1);
            this.flowLayoutPanel1.Controls.Add(this.groupBox6);
            this.flowLayoutPanel1.Controls.Add(this.groupBox2);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(12, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(971, 227);
            this.flowLayoutPanel1.TabIndex = 0;

            // groupBox5
            this.groupBox5.Controls.Add(this.textBox1);
            this.groupBox5.Controls.Add(this.textBox2);
            this.groupBox5.Controls.Add(this.textBoxSubfolderName);
            this.groupBox5.Controls.Add(this.textBoxReplay);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.checkBoxReplay);
            this.groupBox5.Controls.Add(this.checkBoxCreateSubfolder);
            this.groupBox5.Location = new Point(3, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(200, 217);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "General";

            // textBox1
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Location = new Point(98, 138);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(96, 60);
            this.textBox1.TabIndex = 3;
            this.textBox1.Text = "%minute\r\n%second\r\n%simulator\r\n%track";

            // textBox2
            this.textBox2.BorderStyle = BorderStyle.None;
            this.textBox2.Location = new Point(3, 138);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new Size(89, 60);
            this.textBox2.TabIndex = 3;
            this.textBox2.Text = "%year\r\n%month\r\n%day\r\n%hour";

            // textBoxSubfolderName
            this.textBoxSubfolderName.Location = new Point(6, 114);
            this.textBoxSubfolderName.Name = "textBoxSubfolderName";
            this.textBoxSubfolderName.Size = new Size(188, 21);
            this.textBoxSubfolderName.TabIndex = 3;
            this.textBoxSubfolderName.Text = "%year.%month.%day-%hour.%minute-%sim-%track";
            this.textBoxSubfolderName.TextChanged += new EventHandler(this.textBoxSubfolderName_TextChanged);

            // textBoxReplay
            this.textBoxReplay.Location = new Point(6, 51);
            this.textBoxReplay.Name = "textBoxReplay";
            this.textBoxReplay.Size = new Size(187, 21);
            this.textBoxReplay.TabIndex = 1;
            this.textBoxReplay.Text = "http://";
            this.textBoxReplay.TextChanged += new EventHandler(this.textBoxReplay_TextChanged);

            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 34);
            this.label2.Name = "label2";
            this.label2.Size = new Size(62, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Replay link:";

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 98);
            this.label1.Name = "label1";
            this.label1.Size = new Size(86, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Subfolder name:";

            // checkBoxReplay
            this.checkBoxReplay.AutoSize = true;
            this.checkBoxReplay.Location = new Point(6, 16);
            this.checkBoxReplay.Name = "checkBoxReplay";
            this.checkBoxReplay.Size = new Size(96, 17);
            this.checkBoxReplay.TabIndex = 0;
            this.checkBoxReplay.Text = "Add replay link";
            this.checkBoxReplay.UseVisualStyleBackColor = true;
            this.checkBoxReplay.CheckedChanged += new EventHandler(this.checkBoxReplay_CheckedChanged);

            // checkBoxCreateSubfolder
            this.checkBoxCreateSubfolder.AutoSize = true;
            this.checkBoxCreateSubfolder.Location = new Point(6, 78);
            this.checkBoxCreateSubfolder.Name = "checkBoxCreateSubfolder";
            this.checkBoxCreateSubfolder.Size = new Size(110, 17);
            this.checkBoxCreateSubfolder.TabIndex = 2;
            this.checkBoxCreateSubfolder.Text = "Create  subfolder";
            this.checkBoxCreateSubfolder.UseVisualStyleBackColor = true;
            this.checkBoxCreateSubfolder.CheckedChanged += new EventHandler(this.checkBoxCreateSubfolder_CheckedChanged);

            // groupBox1
            this.groupBox1.Controls.Add(this.checkBoxShowPenalty);
            this.groupBox1.Controls.Add(this.checkBoxShowQualDiff);
            this.groupBox1.Controls.Add(this.checkBoxShowBallast);
            this.groupBox1.Controls.Add(this.checkBoxShowRaceDiff);
            this.groupBox1.Controls.Add(this.checkBoxShowTeam);
            this.groupBox1.Controls.Add(this.checkBoxShowClass);
            this.groupBox1.Controls.Add(this.checkBoxShowCarNumbers);
            this.groupBox1.Location = new Point(209, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(238, 217);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Summary";

            // checkBoxShowPenalty
            this.checkBoxShowPenalty.AutoSize = true;
            this.checkBoxShowPenalty.Location = new Point(5, 154);
            this.checkBoxShowPenalty.Name = "checkBoxShowPenalty";
            this.checkBoxShowPenalty.Size = new Size(127, 17);
            this.checkBoxShowPenalty.TabIndex = 1;
            this.checkBoxShowPenalty.Text = "Show penalty column";
            this.checkBoxShowPenalty.TextAlign = ContentAlignment.TopCenter;
            this.checkBoxShowPenalty.ThreeState = true;
            this.checkBoxShowPenalty.UseVisualStyleBackColor = true;
            this.checkBoxShowPenalty.CheckStateChanged += new EventHandler(this.checkBoxShowPenalty_CheckedChanged);

            // checkBoxShowQualDiff
            this.checkBoxShowQualDiff.AutoSize = true;
            this.checkBoxShowQualDiff.Location = new Point(6, 108);
            this.checkBoxShowQualDiff.Name = "checkBoxShowQualDiff";
            this.checkBoxShowQualDiff.Size = new Size(223, 17);
            this.checkBoxShowQualDiff.TabIndex = 1;
            this.checkBoxShowQualDiff.Text = "Show qualification time difference column";
            this.checkBoxShowQualDiff.TextAlign = ContentAlignment.TopCenter;
            this.checkBoxShowQualDiff.UseVisualStyleBackColor = true;
            this.checkBoxShowQualDiff.CheckedChanged += new EventHandler(this.checkBoxShowQualDiff_CheckedChanged);

            // checkBoxShowBallast
            this.checkBoxShowBallast.AutoSize = true;
            this.checkBoxShowBallast.Location = new Point(6, 131);
            this.checkBoxShowBallast.Name = "checkBoxShowBallast";
            this.checkBoxShowBallast.Size = new Size(122, 17);
            this.checkBoxShowBallast.TabIndex = 1;
            this.checkBoxShowBallast.Text = "Show ballast column";
            this.checkBoxShowBallast.ThreeState = true;
            this.checkBoxShowBallast.UseVisualStyleBackColor = true;
            this.checkBoxShowBallast.CheckStateChanged += new EventHandler(this.checkBoxShowBallast_CheckedChanged);

            // checkBoxShowRaceDiff
            this.checkBoxShowRaceDiff.AutoSize = true;
            this.checkBoxShowRaceDiff.Location = new Point(5, 85);
            this.checkBoxShowRaceDiff.Name = "checkBoxShowRaceDiff";
            this.checkBoxShowRaceDiff.Size = new Size(187, 17);
            this.checkBoxShowRaceDiff.TabIndex = 1;
            this.checkBoxShowRaceDiff.Text = "Show race time difference column";
            this.checkBoxShowRaceDiff.UseVisualStyleBackColor = true;
            this.checkBoxShowRaceDiff.CheckedChanged += new EventHandler(this.checkBoxShowRaceDiff_CheckedChanged);

            // checkBoxShowTeam
            this.checkBoxShowTeam.AutoSize = true;
            this.checkBoxShowTeam.Location = new Point(5, 39);
            this.checkBoxShowTeam.Name = "checkBoxShowTeam";
            this.checkBoxShowTeam.Size = new Size(115, 17);
            this.checkBoxShowTeam.TabIndex = 0;
            this.checkBoxShowTeam.Text = "Show team column";
            this.checkBoxShowTeam.ThreeState = true;
            this.checkBoxShowTeam.UseVisualStyleBackColor = true;
            this.checkBoxShowTeam.CheckStateChanged += new EventHandler(this.checkBoxTeam_CheckStateChanged);

            // checkBoxShowClass
            this.checkBoxShowClass.AutoSize = true;
            this.checkBoxShowClass.Location = new Point(5, 62);
            this.checkBoxShowClass.Name = "checkBoxShowClass";
            this.checkBoxShowClass.Size = new Size(132, 17);
            this.checkBoxShowClass.TabIndex = 0;
            this.checkBoxShowClass.Text = "Show car class column";
            this.checkBoxShowClass.UseVisualStyleBackColor = true;
            this.checkBoxShowClass.CheckedChanged += new EventHandler(this.checkBoxShowClass_CheckedChanged);

            // checkBoxShowCarNumbers
            this.checkBoxShowCarNumbers.AutoSize = true;
            this.checkBoxShowCarNumbers.Location = new Point(5, 16);
            this.checkBoxShowCarNumbers.Name = "checkBoxShowCarNumbers";
            this.checkBoxShowCarNumbers.Size = new Size(114, 17);
            this.checkBoxShowCarNumbers.TabIndex = 0;
            this.checkBoxShowCarNumbers.Text = "Show car numbers";
            this.checkBoxShowCarNumbers.UseVisualStyleBackColor = true;
            this.checkBoxShowCarNumbers.CheckedChanged += new EventHandler(this.checkBoxShowCarNumbers_CheckedChanged);

            // groupBox6
            this.groupBox6.Controls.Add(this.comboBoxResolutionPositions);
            this.groupBox6.Controls.Add(this.maskedTextBoxLegendWidth);
            this.groupBox6.Controls.Add(this.comboBoxMaxGap);
            this.groupBox6.Controls.Add(this.comboBoxResolutionGapsGraph);
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.label9);
            this.groupBox6.Controls.Add(this.label10);
            this.groupBox6.Controls.Add(this.comboBoxResolutionRaceGraph);
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Controls.Add(this.label7);
            this.groupBox6.Location = new Point(453, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(268, 148);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Graphs";

            // comboBoxResolutionPositions
            this.comboBoxResolutionPositions.FormattingEnabled = true;
            this.comboBoxResolutionPositions.Items.AddRange(new object[]
            {
                "400 x 200",
                "600 x 300",
                "800 x 400",
                "1000 x 500",
                "1200 x 600"
            });
            this.comboBoxResolutionPositions.Location = new Point(6, 114);
            this.comboBoxResolutionPositions.Name = "comboBoxResolutionPositions";
            this.comboBoxResolutionPositions.Size = new Size(121, 21);
            this.comboBoxResolutionPositions.TabIndex = 3;
            this.comboBoxResolutionPositions.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxResolution_Validating);
            this.comboBoxResolutionPositions.Leave += new EventHandler(this.comboBoxResolutionPositions_Leave);

            // maskedTextBoxLegendWidth
            this.maskedTextBoxLegendWidth.Culture = new System.Globalization.CultureInfo("");
            this.maskedTextBoxLegendWidth.HidePromptOnLeave = true;
            this.maskedTextBoxLegendWidth.Location = new Point(6, 34);
            this.maskedTextBoxLegendWidth.Mask = "##00";
            this.maskedTextBoxLegendWidth.Name = "maskedTextBoxLegendWidth";
            this.maskedTextBoxLegendWidth.Size = new Size(121, 21);
            this.maskedTextBoxLegendWidth.TabIndex = 0;
            this.maskedTextBoxLegendWidth.Leave += new EventHandler(this.maskedTextBoxLegendWidth_Leave);

            // comboBoxMaxGap
            this.comboBoxMaxGap.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMaxGap.FormattingEnabled = true;
            this.comboBoxMaxGap.Items.AddRange(new object[]
            {
                "show all",
                "1 lap",
                "2 laps",
                "3 laps",
                "4 laps",
                "5 laps"
            });
            this.comboBoxMaxGap.Location = new Point(142, 75);
            this.comboBoxMaxGap.Name = "comboBoxMaxGap";
            this.comboBoxMaxGap.Size = new Size(121, 21);
            this.comboBoxMaxGap.TabIndex = 2;
            this.comboBoxMaxGap.SelectedIndexChanged += new EventHandler(this.comboBoxMaxGap_SelectedIndexChanged);

            // comboBoxResolutionGapsGraph
            this.comboBoxResolutionGapsGraph.FormattingEnabled = true;
            this.comboBoxResolutionGapsGraph.Items.AddRange(new object[]
            {
                "400 x 600",
                "600 x 900",
                "800 x 1200",
                "1000 x 1500",
                "1200 x 2000"
            });
            this.comboBoxResolutionGapsGraph.Location = new Point(142, 35);
            this.comboBoxResolutionGapsGraph.Name = "comboBoxResolutionGapsGraph";
            this.comboBoxResolutionGapsGraph.Size = new Size(121, 21);
            this.comboBoxResolutionGapsGraph.TabIndex = 2;
            this.comboBoxResolutionGapsGraph.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxResolution_Validating);
            this.comboBoxResolutionGapsGraph.Leave += new EventHandler(this.comboBoxResolutionGaps_Leave);

            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new Point(139, 60);
            this.label3.Name = "label3";
            this.label3.Size = new Size(104, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Maximum visible gap";

            // label9
            this.label9.AutoSize = true;
            this.label9.Location = new Point(139, 18);
            this.label9.Name = "label9";
            this.label9.Size = new Size(81, 13);
            this.label9.TabIndex = 8;
            this.label9.Text = "Gaps resolution";

            // label10
            this.label10.AutoSize = true;
            this.label10.Location = new Point(3, 18);
            this.label10.Name = "label10";
            this.label10.Size = new Size(71, 13);
            this.label10.TabIndex = 8;
            this.label10.Text = "Legend width";

            // comboBoxResolutionRaceGraph
            this.comboBoxResolutionRaceGraph.FormattingEnabled = true;
            this.comboBoxResolutionRaceGraph.Items.AddRange(new object[]
            {
                "400 x 200",
                "600 x 300",
                "800 x 400",
                "1000 x 500",
                "1200 x 600"
            });
            this.comboBoxResolutionRaceGraph.Location = new Point(6, 74);
            this.comboBoxResolutionRaceGraph.Name = "comboBoxResolutionRaceGraph";
            this.comboBoxResolutionRaceGraph.Size = new Size(121, 21);
            this.comboBoxResolutionRaceGraph.TabIndex = 1;
            this.comboBoxResolutionRaceGraph.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxResolution_Validating);
            this.comboBoxResolutionRaceGraph.Leave += new EventHandler(this.comboBoxRaceGraph_Leave);

            // label11
            this.label11.AutoSize = true;
            this.label11.Location = new Point(3, 98);
            this.label11.Name = "label11";
            this.label11.Size = new Size(99, 13);
            this.label11.TabIndex = 8;
            this.label11.Text = "Positions resolution";

            // label7
            this.label7.AutoSize = true;
            this.label7.Location = new Point(3, 58);
            this.label7.Name = "label7";
            this.label7.Size = new Size(123, 13);
            this.label7.TabIndex = 8;
            this.label7.Text = "Race laptimes resolution";

            // groupBox2
            this.groupBox2.Controls.Add(this.textBoxCountry);
            this.groupBox2.Controls.Add(this.textBoxTrackName);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new Point(453, 157);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(268, 63);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Track information";

            // textBoxCountry
            this.textBoxCountry.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.textBoxCountry.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.textBoxCountry.Location = new Point(142, 36);
            this.textBoxCountry.Name = "textBoxCountry";
            this.textBoxCountry.Size = new Size(120, 21);
            this.textBoxCountry.TabIndex = 1;

            // textBoxTrackName
            this.textBoxTrackName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.textBoxTrackName.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.textBoxTrackName.Location = new Point(7, 36);
            this.textBoxTrackName.Name = "textBoxTrackName";
            this.textBoxTrackName.Size = new Size(129, 21);
            this.textBoxTrackName.TabIndex = 0;

            // label5
            this.label5.AutoSize = true;
            this.label5.Location = new Point(139, 20);
            this.label5.Name = "label5";
            this.label5.Size = new Size(46, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Country";

            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new Point(6, 20);
            this.label4.Name = "label4";
            this.label4.Size = new Size(34, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Name";

            // panel1
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.webBrowserPreview);
            this.panel1.Location = new Point(12, 251);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(971, 283);
            this.panel1.TabIndex = 6;
            this.panel1.SizeChanged += new EventHandler(this.panel1_SizeChanged);

            // webBrowserPreview
            this.webBrowserPreview.Dock = DockStyle.Fill;
            this.webBrowserPreview.Location = new Point(0, 0);
            this.webBrowserPreview.MinimumSize = new Size(20, 20);
            this.webBrowserPreview.Name = "webBrowserPreview";
            this.webBrowserPreview.Size = new Size(969, 281);
            this.webBrowserPreview.TabIndex = 0;

            // labelPreview
            this.labelPreview.AutoSize = true;
            this.labelPreview.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.labelPreview.Location = new Point(12, 234);
            this.labelPreview.Name = "labelPreview";
            this.labelPreview.Size = new Size(50, 14);
            this.labelPreview.TabIndex = 2;
            this.labelPreview.Text = "Preview";

            // labelWidth
            this.labelWidth.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelWidth.Location = new Point(15, 234);
            this.labelWidth.Name = "labelWidth";
            this.labelWidth.Size = new Size(967, 14);
            this.labelWidth.TabIndex = 9;
            this.labelWidth.Text = "<->";
            this.labelWidth.TextAlign = ContentAlignment.MiddleCenter;

            // FormExportHTML2
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(995, 571);
            this.Controls.Add(this.toolStripContainer2);
            this.Controls.Add(this.toolStripContainer1);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(800, 375);
            this.Name = "FormExportHTML2";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "WebReport 2 Generator";
            this.WindowState = FormWindowState.Maximized;
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer2.ContentPanel.ResumeLayout(false);
            this.toolStripContainer2.ContentPanel.PerformLayout();
            this.toolStripContainer2.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer2.TopToolStripPanel.PerformLayout();
            this.toolStripContainer2.ResumeLayout(false);
            this.toolStripContainer2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
