namespace Brarelor.WELVALIX
{
    using System;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Settings window for WebReport1. Every control writes its value straight back into
    /// DB.options as soon as it changes, as FormExportHTML2 does, so the choices persist whether or
    /// not a report is ever generated.
    /// </summary>
    internal class FormExportHTML : Form
    {
        /// <summary>
        /// WebReport1 only looks for the words "Qual", "Race", "Last" and "Full" in the chosen
        /// text, in that order; "Unsorted" contains none of them. DB.options stores the index.
        /// </summary>
        private static readonly object[] sortItems = new object[]
        {
            "Qualification position",
            "Race position",
            "Last name",
            "Full name",
            "Unsorted"
        };

        /// <summary>
        /// WebReport1 looks for "Qual" and "Finish"; "None" shows the name without a number.
        /// </summary>
        private static readonly object[] driverNumberItems = new object[]
        {
            "Qualification position",
            "Finish position",
            "None"
        };

        private readonly GrandPrixReport report;
        private GroupBox groupBoxQualification;
        private Label labelQualColumns;
        private NumericUpDown numericUpDownQualColumns;
        private Label labelQualSort;
        private ComboBox comboBoxQualSort;
        private Label labelQualNumber;
        private ComboBox comboBoxQualNumber;
        private CheckBox checkBoxQualHighlight;
        private GroupBox groupBoxRace;
        private Label labelRaceColumns;
        private NumericUpDown numericUpDownRaceColumns;
        private Label labelRaceSort;
        private ComboBox comboBoxRaceSort;
        private Label labelRaceNumber;
        private ComboBox comboBoxRaceNumber;
        private CheckBox checkBoxRaceHighlight;
        private GroupBox groupBoxGraphs;
        private Label labelGapsColumns;
        private NumericUpDown numericUpDownGapsColumns;
        private Label labelLegendWidth;
        private NumericUpDown numericUpDownLegendWidth;
        private CheckBox checkBoxShowCarNumbers;
        private Label labelResolutionRaceGraph;
        private ComboBox comboBoxResolutionRaceGraph;
        private Label labelResolutionGapsGraph;
        private ComboBox comboBoxResolutionGapsGraph;
        private Label labelResolutionPositions;
        private ComboBox comboBoxResolutionPositions;
        private Button buttonSave;
        private Button buttonClose;
        private System.ComponentModel.IContainer components = null;

        internal FormExportHTML(GrandPrixReport report)
        {
            // Must run first: the fields below are null until the designer code creates them. Its
            // event handlers are already wired, so an assignment below that changes a control's
            // value also fires its handler and writes that value back to DB.options.
            this.InitializeComponent();

            this.report = report;
            SetValue(this.numericUpDownQualColumns, DB.options.exportQualificationColumnsCount);
            SetIndex(this.comboBoxQualSort, DB.options.exportQualificationSort);
            SetIndex(this.comboBoxQualNumber, DB.options.exportQualificationDriverNumber);
            this.checkBoxQualHighlight.Checked = DB.options.exportQualificationHighlightFastestLaps;

            SetValue(this.numericUpDownRaceColumns, DB.options.exportRaceColumnsCount);
            SetIndex(this.comboBoxRaceSort, DB.options.exportRaceSort);
            SetIndex(this.comboBoxRaceNumber, DB.options.exportRaceDriverNumber);
            this.checkBoxRaceHighlight.Checked = DB.options.exportRaceHighlightFastestLaps;

            SetValue(this.numericUpDownGapsColumns, DB.options.exportGapsColumnsCount);
            SetValue(this.numericUpDownLegendWidth, DB.options.exportLegendWidth);
            this.checkBoxShowCarNumbers.Checked = DB.options.exportShowCarNumbers;
            this.comboBoxResolutionRaceGraph.Text = DB.options.exportRaceLapsGraphResolution.Width + " x " + DB.options.exportRaceLapsGraphResolution.Height;
            this.comboBoxResolutionGapsGraph.Text = DB.options.exportGapsGraphResolution.Width + " x " + DB.options.exportGapsGraphResolution.Height;
            this.comboBoxResolutionPositions.Text = DB.options.exportPositionsGraphResolution.Width + " x " + DB.options.exportPositionsGraphResolution.Height;
        }

        /// <summary>
        /// Writes WebReport1 into the folder from the current control values rather than from
        /// DB.options. Every page WebReport1 knows is written; the positions page is the one that
        /// saves g_legend.png, which the graph pages link to.
        /// </summary>
        internal void Export(string folder)
        {
            var c = new HTMLGeneratorContext
            {
                report = this.report,
                folder = folder,
                pages = ExportReportPage.All,
                columnsNumberQual = (int)this.numericUpDownQualColumns.Value,
                sortDriversQual = sortItems[this.comboBoxQualSort.SelectedIndex].ToString(),
                driverNumberQual = driverNumberItems[this.comboBoxQualNumber.SelectedIndex].ToString(),
                highlightQualFastest = this.checkBoxQualHighlight.Checked,
                columnsNumberRace = (int)this.numericUpDownRaceColumns.Value,
                sortDriversRace = sortItems[this.comboBoxRaceSort.SelectedIndex].ToString(),
                driverNumberRace = driverNumberItems[this.comboBoxRaceNumber.SelectedIndex].ToString(),
                highlightRaceFastest = this.checkBoxRaceHighlight.Checked,
                columnsNumberGaps = (int)this.numericUpDownGapsColumns.Value,
                legendWidth = (int)this.numericUpDownLegendWidth.Value,
                raceLaptimesSize = GetSizeFromString(this.comboBoxResolutionRaceGraph.Text, DB.options.exportRaceLapsGraphResolution),
                gapsPictureSize = GetSizeFromString(this.comboBoxResolutionGapsGraph.Text, DB.options.exportGapsGraphResolution),
                positionsPictureSize = GetSizeFromString(this.comboBoxResolutionPositions.Text, DB.options.exportPositionsGraphResolution),
                showCarNumbers = this.checkBoxShowCarNumbers.Checked
            };

            new WebReport1(c).Generate();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Choose the folder for the web report";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Export(dialog.SelectedPath);
                }
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Stored counts may be out of range (0 for settings saved before the field existed), and
        /// NumericUpDown throws on those, so they are clamped.
        /// </summary>
        private static void SetValue(NumericUpDown box, int value)
        {
            box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        /// <summary>
        /// An index outside the list would throw, so it falls back to the first entry.
        /// </summary>
        private static void SetIndex(ComboBox box, int index)
        {
            box.SelectedIndex = index >= 0 && index < box.Items.Count ? index : 0;
        }

        /// <summary>
        /// Accepts any two digit groups split by a non-digit run, such as "800 x 400" or
        /// "800x400". Text that does not match, or has a zero side, gives the fallback size.
        /// </summary>
        private static Size GetSizeFromString(string s, Size fallback)
        {
            Match match = Regex.Match(s, @"(\d+)\D+(\d+)");
            int width, height;
            if (match.Success && int.TryParse(match.Groups[1].Value, out width) && int.TryParse(match.Groups[2].Value, out height)
                && width > 0 && height > 0)
            {
                return new Size(width, height);
            }

            return fallback;
        }

        private void numericUpDownQualColumns_ValueChanged(object sender, EventArgs e)
        {
            DB.options.exportQualificationColumnsCount = (int)this.numericUpDownQualColumns.Value;
        }

        private void comboBoxQualSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            DB.options.exportQualificationSort = this.comboBoxQualSort.SelectedIndex;
        }

        private void comboBoxQualNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            DB.options.exportQualificationDriverNumber = this.comboBoxQualNumber.SelectedIndex;
        }

        private void checkBoxQualHighlight_CheckedChanged(object sender, EventArgs e)
        {
            DB.options.exportQualificationHighlightFastestLaps = this.checkBoxQualHighlight.Checked;
        }

        private void numericUpDownRaceColumns_ValueChanged(object sender, EventArgs e)
        {
            DB.options.exportRaceColumnsCount = (int)this.numericUpDownRaceColumns.Value;
        }

        private void comboBoxRaceSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            DB.options.exportRaceSort = this.comboBoxRaceSort.SelectedIndex;
        }

        private void comboBoxRaceNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            DB.options.exportRaceDriverNumber = this.comboBoxRaceNumber.SelectedIndex;
        }

        private void checkBoxRaceHighlight_CheckedChanged(object sender, EventArgs e)
        {
            DB.options.exportRaceHighlightFastestLaps = this.checkBoxRaceHighlight.Checked;
        }

        private void numericUpDownGapsColumns_ValueChanged(object sender, EventArgs e)
        {
            DB.options.exportGapsColumnsCount = (int)this.numericUpDownGapsColumns.Value;
        }

        private void numericUpDownLegendWidth_ValueChanged(object sender, EventArgs e)
        {
            DB.options.exportLegendWidth = (int)this.numericUpDownLegendWidth.Value;
        }

        private void checkBoxShowCarNumbers_CheckedChanged(object sender, EventArgs e)
        {
            DB.options.exportShowCarNumbers = this.checkBoxShowCarNumbers.Checked;
        }

        /// <summary>
        /// Handles TextChanged rather than Leave, so a size typed just before pressing Save is
        /// stored too. Text that is not yet a size keeps the stored one.
        /// </summary>
        private void comboBoxResolutionRaceGraph_TextChanged(object sender, EventArgs e)
        {
            DB.options.exportRaceLapsGraphResolution = GetSizeFromString(this.comboBoxResolutionRaceGraph.Text, DB.options.exportRaceLapsGraphResolution);
        }

        private void comboBoxResolutionGapsGraph_TextChanged(object sender, EventArgs e)
        {
            DB.options.exportGapsGraphResolution = GetSizeFromString(this.comboBoxResolutionGapsGraph.Text, DB.options.exportGapsGraphResolution);
        }

        private void comboBoxResolutionPositions_TextChanged(object sender, EventArgs e)
        {
            DB.options.exportPositionsGraphResolution = GetSizeFromString(this.comboBoxResolutionPositions.Text, DB.options.exportPositionsGraphResolution);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBoxQualification = new GroupBox();
            this.labelQualColumns = new Label();
            this.numericUpDownQualColumns = new NumericUpDown();
            this.labelQualSort = new Label();
            this.comboBoxQualSort = new ComboBox();
            this.labelQualNumber = new Label();
            this.comboBoxQualNumber = new ComboBox();
            this.checkBoxQualHighlight = new CheckBox();
            this.groupBoxRace = new GroupBox();
            this.labelRaceColumns = new Label();
            this.numericUpDownRaceColumns = new NumericUpDown();
            this.labelRaceSort = new Label();
            this.comboBoxRaceSort = new ComboBox();
            this.labelRaceNumber = new Label();
            this.comboBoxRaceNumber = new ComboBox();
            this.checkBoxRaceHighlight = new CheckBox();
            this.groupBoxGraphs = new GroupBox();
            this.labelGapsColumns = new Label();
            this.numericUpDownGapsColumns = new NumericUpDown();
            this.labelLegendWidth = new Label();
            this.numericUpDownLegendWidth = new NumericUpDown();
            this.checkBoxShowCarNumbers = new CheckBox();
            this.labelResolutionRaceGraph = new Label();
            this.comboBoxResolutionRaceGraph = new ComboBox();
            this.labelResolutionGapsGraph = new Label();
            this.comboBoxResolutionGapsGraph = new ComboBox();
            this.labelResolutionPositions = new Label();
            this.comboBoxResolutionPositions = new ComboBox();
            this.buttonSave = new Button();
            this.buttonClose = new Button();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownQualColumns).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownRaceColumns).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownGapsColumns).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownLegendWidth).BeginInit();
            this.groupBoxQualification.SuspendLayout();
            this.groupBoxRace.SuspendLayout();
            this.groupBoxGraphs.SuspendLayout();
            this.SuspendLayout();

            // groupBoxQualification
            this.groupBoxQualification.Controls.Add(this.labelQualColumns);
            this.groupBoxQualification.Controls.Add(this.numericUpDownQualColumns);
            this.groupBoxQualification.Controls.Add(this.labelQualSort);
            this.groupBoxQualification.Controls.Add(this.comboBoxQualSort);
            this.groupBoxQualification.Controls.Add(this.labelQualNumber);
            this.groupBoxQualification.Controls.Add(this.comboBoxQualNumber);
            this.groupBoxQualification.Controls.Add(this.checkBoxQualHighlight);
            this.groupBoxQualification.Location = new Point(12, 12);
            this.groupBoxQualification.Name = "groupBoxQualification";
            this.groupBoxQualification.Size = new Size(260, 128);
            this.groupBoxQualification.TabIndex = 0;
            this.groupBoxQualification.TabStop = false;
            this.groupBoxQualification.Text = "Qualification laptimes table";

            // labelQualColumns
            this.labelQualColumns.AutoSize = true;
            this.labelQualColumns.Location = new Point(6, 22);
            this.labelQualColumns.Name = "labelQualColumns";
            this.labelQualColumns.Text = "Drivers per table";

            // numericUpDownQualColumns
            this.numericUpDownQualColumns.Location = new Point(120, 20);
            this.numericUpDownQualColumns.Minimum = 1;
            this.numericUpDownQualColumns.Maximum = 50;
            this.numericUpDownQualColumns.Name = "numericUpDownQualColumns";
            this.numericUpDownQualColumns.Size = new Size(134, 21);
            this.numericUpDownQualColumns.TabIndex = 0;
            this.numericUpDownQualColumns.Value = 1;
            this.numericUpDownQualColumns.ValueChanged += new EventHandler(this.numericUpDownQualColumns_ValueChanged);

            // labelQualSort
            this.labelQualSort.AutoSize = true;
            this.labelQualSort.Location = new Point(6, 49);
            this.labelQualSort.Name = "labelQualSort";
            this.labelQualSort.Text = "Sort drivers by";

            // comboBoxQualSort
            this.comboBoxQualSort.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxQualSort.FormattingEnabled = true;
            this.comboBoxQualSort.Items.AddRange(sortItems);
            this.comboBoxQualSort.Location = new Point(120, 47);
            this.comboBoxQualSort.Name = "comboBoxQualSort";
            this.comboBoxQualSort.Size = new Size(134, 21);
            this.comboBoxQualSort.TabIndex = 1;
            this.comboBoxQualSort.SelectedIndexChanged += new EventHandler(this.comboBoxQualSort_SelectedIndexChanged);

            // labelQualNumber
            this.labelQualNumber.AutoSize = true;
            this.labelQualNumber.Location = new Point(6, 76);
            this.labelQualNumber.Name = "labelQualNumber";
            this.labelQualNumber.Text = "Number after name";

            // comboBoxQualNumber
            this.comboBoxQualNumber.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxQualNumber.FormattingEnabled = true;
            this.comboBoxQualNumber.Items.AddRange(driverNumberItems);
            this.comboBoxQualNumber.Location = new Point(120, 74);
            this.comboBoxQualNumber.Name = "comboBoxQualNumber";
            this.comboBoxQualNumber.Size = new Size(134, 21);
            this.comboBoxQualNumber.TabIndex = 2;
            this.comboBoxQualNumber.SelectedIndexChanged += new EventHandler(this.comboBoxQualNumber_SelectedIndexChanged);

            // checkBoxQualHighlight
            this.checkBoxQualHighlight.AutoSize = true;
            this.checkBoxQualHighlight.Location = new Point(9, 102);
            this.checkBoxQualHighlight.Name = "checkBoxQualHighlight";
            this.checkBoxQualHighlight.TabIndex = 3;
            this.checkBoxQualHighlight.Text = "Highlight fastest laps";
            this.checkBoxQualHighlight.UseVisualStyleBackColor = true;
            this.checkBoxQualHighlight.CheckedChanged += new EventHandler(this.checkBoxQualHighlight_CheckedChanged);

            // groupBoxRace
            this.groupBoxRace.Controls.Add(this.labelRaceColumns);
            this.groupBoxRace.Controls.Add(this.numericUpDownRaceColumns);
            this.groupBoxRace.Controls.Add(this.labelRaceSort);
            this.groupBoxRace.Controls.Add(this.comboBoxRaceSort);
            this.groupBoxRace.Controls.Add(this.labelRaceNumber);
            this.groupBoxRace.Controls.Add(this.comboBoxRaceNumber);
            this.groupBoxRace.Controls.Add(this.checkBoxRaceHighlight);
            this.groupBoxRace.Location = new Point(278, 12);
            this.groupBoxRace.Name = "groupBoxRace";
            this.groupBoxRace.Size = new Size(260, 128);
            this.groupBoxRace.TabIndex = 1;
            this.groupBoxRace.TabStop = false;
            this.groupBoxRace.Text = "Race laptimes table";

            // labelRaceColumns
            this.labelRaceColumns.AutoSize = true;
            this.labelRaceColumns.Location = new Point(6, 22);
            this.labelRaceColumns.Name = "labelRaceColumns";
            this.labelRaceColumns.Text = "Drivers per table";

            // numericUpDownRaceColumns
            this.numericUpDownRaceColumns.Location = new Point(120, 20);
            this.numericUpDownRaceColumns.Minimum = 1;
            this.numericUpDownRaceColumns.Maximum = 50;
            this.numericUpDownRaceColumns.Name = "numericUpDownRaceColumns";
            this.numericUpDownRaceColumns.Size = new Size(134, 21);
            this.numericUpDownRaceColumns.TabIndex = 0;
            this.numericUpDownRaceColumns.Value = 1;
            this.numericUpDownRaceColumns.ValueChanged += new EventHandler(this.numericUpDownRaceColumns_ValueChanged);

            // labelRaceSort
            this.labelRaceSort.AutoSize = true;
            this.labelRaceSort.Location = new Point(6, 49);
            this.labelRaceSort.Name = "labelRaceSort";
            this.labelRaceSort.Text = "Sort drivers by";

            // comboBoxRaceSort
            this.comboBoxRaceSort.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxRaceSort.FormattingEnabled = true;
            this.comboBoxRaceSort.Items.AddRange(sortItems);
            this.comboBoxRaceSort.Location = new Point(120, 47);
            this.comboBoxRaceSort.Name = "comboBoxRaceSort";
            this.comboBoxRaceSort.Size = new Size(134, 21);
            this.comboBoxRaceSort.TabIndex = 1;
            this.comboBoxRaceSort.SelectedIndexChanged += new EventHandler(this.comboBoxRaceSort_SelectedIndexChanged);

            // labelRaceNumber
            this.labelRaceNumber.AutoSize = true;
            this.labelRaceNumber.Location = new Point(6, 76);
            this.labelRaceNumber.Name = "labelRaceNumber";
            this.labelRaceNumber.Text = "Number after name";

            // comboBoxRaceNumber
            this.comboBoxRaceNumber.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxRaceNumber.FormattingEnabled = true;
            this.comboBoxRaceNumber.Items.AddRange(driverNumberItems);
            this.comboBoxRaceNumber.Location = new Point(120, 74);
            this.comboBoxRaceNumber.Name = "comboBoxRaceNumber";
            this.comboBoxRaceNumber.Size = new Size(134, 21);
            this.comboBoxRaceNumber.TabIndex = 2;
            this.comboBoxRaceNumber.SelectedIndexChanged += new EventHandler(this.comboBoxRaceNumber_SelectedIndexChanged);

            // checkBoxRaceHighlight
            this.checkBoxRaceHighlight.AutoSize = true;
            this.checkBoxRaceHighlight.Location = new Point(9, 102);
            this.checkBoxRaceHighlight.Name = "checkBoxRaceHighlight";
            this.checkBoxRaceHighlight.TabIndex = 3;
            this.checkBoxRaceHighlight.Text = "Highlight fastest laps";
            this.checkBoxRaceHighlight.UseVisualStyleBackColor = true;
            this.checkBoxRaceHighlight.CheckedChanged += new EventHandler(this.checkBoxRaceHighlight_CheckedChanged);

            // groupBoxGraphs
            this.groupBoxGraphs.Controls.Add(this.labelGapsColumns);
            this.groupBoxGraphs.Controls.Add(this.numericUpDownGapsColumns);
            this.groupBoxGraphs.Controls.Add(this.labelLegendWidth);
            this.groupBoxGraphs.Controls.Add(this.numericUpDownLegendWidth);
            this.groupBoxGraphs.Controls.Add(this.checkBoxShowCarNumbers);
            this.groupBoxGraphs.Controls.Add(this.labelResolutionRaceGraph);
            this.groupBoxGraphs.Controls.Add(this.comboBoxResolutionRaceGraph);
            this.groupBoxGraphs.Controls.Add(this.labelResolutionGapsGraph);
            this.groupBoxGraphs.Controls.Add(this.comboBoxResolutionGapsGraph);
            this.groupBoxGraphs.Controls.Add(this.labelResolutionPositions);
            this.groupBoxGraphs.Controls.Add(this.comboBoxResolutionPositions);
            this.groupBoxGraphs.Location = new Point(12, 146);
            this.groupBoxGraphs.Name = "groupBoxGraphs";
            this.groupBoxGraphs.Size = new Size(526, 104);
            this.groupBoxGraphs.TabIndex = 2;
            this.groupBoxGraphs.TabStop = false;
            this.groupBoxGraphs.Text = "Gaps, graphs and info";

            // labelGapsColumns
            this.labelGapsColumns.AutoSize = true;
            this.labelGapsColumns.Location = new Point(6, 22);
            this.labelGapsColumns.Name = "labelGapsColumns";
            this.labelGapsColumns.Text = "Gaps table positions";

            // numericUpDownGapsColumns
            // Gap blocks overlap by one position, so a block needs at least two.
            this.numericUpDownGapsColumns.Location = new Point(120, 20);
            this.numericUpDownGapsColumns.Minimum = 2;
            this.numericUpDownGapsColumns.Maximum = 50;
            this.numericUpDownGapsColumns.Name = "numericUpDownGapsColumns";
            this.numericUpDownGapsColumns.Size = new Size(134, 21);
            this.numericUpDownGapsColumns.TabIndex = 0;
            this.numericUpDownGapsColumns.Value = 2;
            this.numericUpDownGapsColumns.ValueChanged += new EventHandler(this.numericUpDownGapsColumns_ValueChanged);

            // labelLegendWidth
            this.labelLegendWidth.AutoSize = true;
            this.labelLegendWidth.Location = new Point(6, 49);
            this.labelLegendWidth.Name = "labelLegendWidth";
            this.labelLegendWidth.Text = "Legend width";

            // numericUpDownLegendWidth
            this.numericUpDownLegendWidth.Increment = 50;
            this.numericUpDownLegendWidth.Location = new Point(120, 47);
            this.numericUpDownLegendWidth.Minimum = 100;
            this.numericUpDownLegendWidth.Maximum = 9999;
            this.numericUpDownLegendWidth.Name = "numericUpDownLegendWidth";
            this.numericUpDownLegendWidth.Size = new Size(134, 21);
            this.numericUpDownLegendWidth.TabIndex = 1;
            this.numericUpDownLegendWidth.Value = 100;
            this.numericUpDownLegendWidth.ValueChanged += new EventHandler(this.numericUpDownLegendWidth_ValueChanged);

            // checkBoxShowCarNumbers
            this.checkBoxShowCarNumbers.AutoSize = true;
            this.checkBoxShowCarNumbers.Location = new Point(9, 76);
            this.checkBoxShowCarNumbers.Name = "checkBoxShowCarNumbers";
            this.checkBoxShowCarNumbers.TabIndex = 2;
            this.checkBoxShowCarNumbers.Text = "Show car numbers";
            this.checkBoxShowCarNumbers.UseVisualStyleBackColor = true;
            this.checkBoxShowCarNumbers.CheckedChanged += new EventHandler(this.checkBoxShowCarNumbers_CheckedChanged);

            // labelResolutionRaceGraph
            this.labelResolutionRaceGraph.AutoSize = true;
            this.labelResolutionRaceGraph.Location = new Point(272, 22);
            this.labelResolutionRaceGraph.Name = "labelResolutionRaceGraph";
            this.labelResolutionRaceGraph.Text = "Race laptimes graph";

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
            this.comboBoxResolutionRaceGraph.Location = new Point(386, 20);
            this.comboBoxResolutionRaceGraph.Name = "comboBoxResolutionRaceGraph";
            this.comboBoxResolutionRaceGraph.Size = new Size(134, 21);
            this.comboBoxResolutionRaceGraph.TabIndex = 3;
            this.comboBoxResolutionRaceGraph.TextChanged += new EventHandler(this.comboBoxResolutionRaceGraph_TextChanged);

            // labelResolutionGapsGraph
            this.labelResolutionGapsGraph.AutoSize = true;
            this.labelResolutionGapsGraph.Location = new Point(272, 49);
            this.labelResolutionGapsGraph.Name = "labelResolutionGapsGraph";
            this.labelResolutionGapsGraph.Text = "Gaps graph";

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
            this.comboBoxResolutionGapsGraph.Location = new Point(386, 47);
            this.comboBoxResolutionGapsGraph.Name = "comboBoxResolutionGapsGraph";
            this.comboBoxResolutionGapsGraph.Size = new Size(134, 21);
            this.comboBoxResolutionGapsGraph.TabIndex = 4;
            this.comboBoxResolutionGapsGraph.TextChanged += new EventHandler(this.comboBoxResolutionGapsGraph_TextChanged);

            // labelResolutionPositions
            this.labelResolutionPositions.AutoSize = true;
            this.labelResolutionPositions.Location = new Point(272, 76);
            this.labelResolutionPositions.Name = "labelResolutionPositions";
            this.labelResolutionPositions.Text = "Positions graph";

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
            this.comboBoxResolutionPositions.Location = new Point(386, 74);
            this.comboBoxResolutionPositions.Name = "comboBoxResolutionPositions";
            this.comboBoxResolutionPositions.Size = new Size(134, 21);
            this.comboBoxResolutionPositions.TabIndex = 5;
            this.comboBoxResolutionPositions.TextChanged += new EventHandler(this.comboBoxResolutionPositions_TextChanged);

            // buttonSave
            this.buttonSave.Location = new Point(352, 260);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(100, 23);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "Save Report...";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);

            // buttonClose
            this.buttonClose.Location = new Point(458, 260);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(80, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);

            // FormExportHTML
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(550, 295);
            this.Controls.Add(this.groupBoxQualification);
            this.Controls.Add(this.groupBoxRace);
            this.Controls.Add(this.groupBoxGraphs);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormExportHTML";
            this.Text = "WebReport 1 Generator";
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownQualColumns).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownRaceColumns).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownGapsColumns).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownLegendWidth).EndInit();
            this.groupBoxQualification.ResumeLayout(false);
            this.groupBoxQualification.PerformLayout();
            this.groupBoxRace.ResumeLayout(false);
            this.groupBoxRace.PerformLayout();
            this.groupBoxGraphs.ResumeLayout(false);
            this.groupBoxGraphs.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
