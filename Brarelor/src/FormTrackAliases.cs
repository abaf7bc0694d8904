/*
 * Edits the table in DB.championship.trackAliases that maps a real track name to its list of
 * aliases. The left ListView shows one row per track with its alias count. buttonRight (labelled
 * Edit) moves a track's entry out of both the list and the dictionary into the right-hand editor,
 * which is made of textBoxRealName and the alias ListBox. buttonLeft (labelled Apply) writes the
 * editor back as a new dictionary entry. Text-change and selection handlers keep each button's
 * Enabled state in step with the editor contents. The OK button saves the dictionary through
 * SaveAliases.
 */
namespace Brarelor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class FormTrackAliases : Form
    {
        private Label label4;
        private Button buttonCancel;
        private Label label1;
        private Button buttonRemove;
        private Button buttonEdit;
        private Button buttonAdd;
        private TextBox textBoxAlias;
        private ListBox listBoxAliasesList;
        private ListView listView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label label2;
        private Container components;
        private Button buttonRight;
        private Button buttonLeft;
        private TextBox textBoxRealName;
        private Label label5;
        private Label label3;

        internal FormTrackAliases()
        {
            this.InitializeComponent();
            this.listView.Items.Clear();
            // Each dictionary key becomes one row, and the ListView's ascending Sorting orders the
            // rows alphabetically whatever order the dictionary yields.
            foreach (string str in DB.championship.trackAliases.Keys)
            {
                this.AddCarToList(str);
            }
        }

        /// <summary>
        /// The name must be a key of trackAliases, or the indexer throws KeyNotFoundException; the
        /// second column is the alias count.
        /// </summary>
        private void AddCarToList(string name)
        {
            ListViewItem item = new ListViewItem(name);
            item.SubItems.Add(DB.championship.trackAliases[name].Count.ToString());
            this.listView.Items.Add(item);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Contains compares strings case-sensitively, so "Monza" and "monza" can both be
            // listed. The Sorted ListBox places the new alias in alphabetical position.
            if (!this.listBoxAliasesList.Items.Contains(this.textBoxAlias.Text))
            {
                this.listBoxAliasesList.Items.Add(this.textBoxAlias.Text);
            }
            this.textBoxAlias.Focus();
            this.textBoxAlias.SelectAll();
            this.buttonLeft.Enabled = (this.textBoxRealName.Text.Length > 0) & (this.listBoxAliasesList.Items.Count > 0);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // This button is labelled OK despite its name. The dictionary is persisted first, then
            // the dialog closes with OK, replacing the Cancel result set in the designer.
            DB.championship.SaveAliases();
            base.DialogResult = DialogResult.OK;
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            this.textBoxAlias.Text = this.listBoxAliasesList.SelectedItems[0] as string;
            this.listBoxAliasesList.Items.Remove(this.listBoxAliasesList.SelectedItems[0]);
            this.textBoxAlias.Focus();
            this.buttonAdd.Enabled = true;
            this.buttonLeft.Enabled = (this.textBoxRealName.Text.Length > 0) & (this.listBoxAliasesList.Items.Count > 0);
        }

        private void buttonLeft_Click(object sender, EventArgs e)
        {
            string key = this.textBoxRealName.Text;
            ListViewItem item = null;
            // The search is case-sensitive, so an existing row with exactly this name is replaced
            // rather than duplicated.
            foreach (ListViewItem item2 in this.listView.Items)
            {
                if (item2.Text == key)
                {
                    item = item2;
                    break;
                }
            }
            if (item != null)
            {
                this.listView.Items.Remove(item);
            }
            // Removing the key first lets Add succeed; Dictionary.Add throws ArgumentException on
            // an existing key.
            if (DB.championship.trackAliases.ContainsKey(key))
            {
                DB.championship.trackAliases.Remove(key);
            }
            // The aliases are copied into a new List in the ListBox's sorted order.
            string[] array = new string[this.listBoxAliasesList.Items.Count];
            this.listBoxAliasesList.Items.CopyTo(array, 0);
            DB.championship.trackAliases.Add(key, new List<string>(array));
            item = new ListViewItem(key);
            item.SubItems.Add(array.Length.ToString());
            this.listView.Items.Add(item);
            // Clearing the name fires textBoxRealName_TextChanged, which disables Apply until a
            // new name is typed.
            this.textBoxRealName.Text = "";
            this.textBoxAlias.Text = "";
            this.listBoxAliasesList.Items.Clear();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // The selection is copied into an array first, because removing items changes
            // SelectedItems while it would be enumerated.
            string[] array = new string[this.listBoxAliasesList.SelectedItems.Count];
            this.listBoxAliasesList.SelectedItems.CopyTo(array, 0);
            foreach (string item in array)
            {
                this.listBoxAliasesList.Items.Remove(item);
            }
            this.buttonLeft.Enabled = (this.textBoxRealName.Text.Length > 0) & (this.listBoxAliasesList.Items.Count > 0);
        }

        private void buttonRight_Click(object sender, EventArgs e)
        {
            // Until Apply re-adds it, this track is absent from both the ListView and
            // trackAliases, so OK at that point saves without it.
            string text = this.listView.SelectedItems[0].Text;
            this.listView.Items.Remove(this.listView.SelectedItems[0]);
            this.textBoxRealName.Text = text;
            this.textBoxAlias.Text = "";
            this.listBoxAliasesList.Items.Clear();
            this.listBoxAliasesList.Items.AddRange(DB.championship.trackAliases[text].ToArray());
            DB.championship.trackAliases.Remove(text);
            this.buttonLeft.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Add, Edit, Remove, buttonRight and buttonLeft all start disabled and are enabled only by
        /// the handlers below. The alias ListBox is sorted and multi-select, while the track
        /// ListView allows one selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new Button();
            this.label4 = new Label();
            this.label1 = new Label();
            this.buttonRemove = new Button();
            this.buttonEdit = new Button();
            this.buttonAdd = new Button();
            this.textBoxAlias = new TextBox();
            this.listBoxAliasesList = new ListBox();
            this.listView = new ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonRight = new System.Windows.Forms.Button();
            this.buttonLeft = new System.Windows.Forms.Button();
            this.textBoxRealName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatStyle = FlatStyle.System;
            this.buttonCancel.Location = new Point(410, 406);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(128, 32);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "OK";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label4.BorderStyle = BorderStyle.Fixed3D;
            this.label4.FlatStyle = FlatStyle.System;
            this.label4.Location = new Point(12, 395);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x20e, 2);
            this.label4.TabIndex = 6;
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x145, 0x33);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x1d, 13);
            this.label1.TabIndex = 0x21;
            this.label1.Text = "Alias";
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new Point(0x1d7, 0x5d);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(0x43, 0x17);
            this.buttonRemove.TabIndex = 7;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            this.buttonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonEdit.Enabled = false;
            this.buttonEdit.Location = new Point(0x18e, 0x5d);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new Size(0x43, 0x17);
            this.buttonEdit.TabIndex = 6;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
            this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonAdd.Enabled = false;
            this.buttonAdd.Location = new Point(0x145, 0x5d);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(0x43, 0x17);
            this.buttonAdd.TabIndex = 5;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            this.textBoxAlias.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.textBoxAlias.Location = new Point(0x145, 0x43);
            this.textBoxAlias.Name = "textBoxAlias";
            this.textBoxAlias.Size = new Size(0xd5, 0x15);
            this.textBoxAlias.TabIndex = 4;
            this.textBoxAlias.Enter += new EventHandler(this.textBoxAlias_Enter);
            this.textBoxAlias.TextChanged += new EventHandler(this.textBoxAlias_TextChanged);
            this.listBoxAliasesList.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.listBoxAliasesList.FormattingEnabled = true;
            this.listBoxAliasesList.IntegralHeight = false;
            this.listBoxAliasesList.Location = new Point(0x145, 0x7a);
            this.listBoxAliasesList.Name = "listBoxAliasesList";
            this.listBoxAliasesList.SelectionMode = SelectionMode.MultiExtended;
            this.listBoxAliasesList.Size = new Size(0xd5, 0xfc);
            this.listBoxAliasesList.Sorted = true;
            this.listBoxAliasesList.TabIndex = 8;
            this.listBoxAliasesList.DoubleClick += new EventHandler(this.listBoxAliasesList_DoubleClick);
            this.listBoxAliasesList.SelectedIndexChanged += new EventHandler(this.listBoxAliasesList_SelectedIndexChanged);
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(12, 28);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(251, 346);
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.DoubleClick += new System.EventHandler(this.listViewDriversList_DoubleClick);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listViewDriversList_SelectedIndexChanged);
            this.columnHeader1.Text = "Track";
            this.columnHeader1.Width = 193;
            this.columnHeader2.Text = "Aliases";
            this.columnHeader2.Width = 50;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 13);
            this.label2.TabIndex = 36;
            this.label2.Text = "Active track aliases";
            this.buttonRight.Enabled = false;
            this.buttonRight.Location = new System.Drawing.Point(269, 142);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(50, 77);
            this.buttonRight.TabIndex = 1;
            this.buttonRight.Text = "Edit";
            this.buttonRight.UseVisualStyleBackColor = true;
            this.buttonRight.Click += new System.EventHandler(this.buttonRight_Click);
            this.buttonLeft.Enabled = false;
            this.buttonLeft.Location = new System.Drawing.Point(269, 225);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new System.Drawing.Size(50, 77);
            this.buttonLeft.TabIndex = 2;
            this.buttonLeft.Text = "Apply";
            this.buttonLeft.UseVisualStyleBackColor = true;
            this.buttonLeft.Click += new System.EventHandler(this.buttonLeft_Click);
            this.textBoxRealName.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.textBoxRealName.Location = new System.Drawing.Point(325, 28);
            this.textBoxRealName.Name = "textBoxRealName";
            this.textBoxRealName.Size = new System.Drawing.Size(213, 21);
            this.textBoxRealName.TabIndex = 3;
            this.textBoxRealName.Enter += new System.EventHandler(this.textBoxRealName_Enter);
            this.textBoxRealName.TextChanged += new System.EventHandler(this.textBoxRealName_TextChanged);
            this.label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x145, 12);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x60, 13);
            this.label3.TabIndex = 0x21;
            this.label3.Text = "Real tracks's name";
            this.label5.ForeColor = Color.DarkRed;
            this.label5.Location = new Point(12, 406);
            this.label5.Name = "label5";
            this.label5.Size = new Size(312, 32);
            this.label5.TabIndex = 0x26;
            this.label5.Text = "If you change some aliases, please re-import your log files for changes to take effect";
            base.AutoScaleBaseSize = new Size(5, 14);
            base.ClientSize = new Size(550, 450);
            base.ControlBox = false;
            base.Controls.Add(this.label5);
            base.Controls.Add(this.textBoxRealName);
            base.Controls.Add(this.buttonLeft);
            base.Controls.Add(this.buttonRight);
            base.Controls.Add(this.listView);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.textBoxAlias);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.buttonRemove);
            base.Controls.Add(this.buttonEdit);
            base.Controls.Add(this.buttonAdd);
            base.Controls.Add(this.listBoxAliasesList);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.buttonCancel);
            base.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "FormTrackAliases";
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Track aliases";
            base.Layout += new LayoutEventHandler(this.Options_Layout);
            base.Load += new EventHandler(this.Options_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// buttonEdit_Click reads SelectedItems[0], so it is only called when something is
        /// selected.
        /// </summary>
        private void listBoxAliasesList_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBoxAliasesList.SelectedItems.Count > 0)
            {
                this.buttonEdit_Click(sender, new EventArgs());
            }
        }

        private void listBoxAliasesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.buttonEdit.Enabled = this.listBoxAliasesList.SelectedItems.Count > 0;
            this.buttonRemove.Enabled = this.listBoxAliasesList.SelectedItems.Count > 0;
        }

        /// <summary>
        /// buttonRight_Click reads SelectedItems[0], so it is only called when a row is selected.
        /// </summary>
        private void listViewDriversList_DoubleClick(object sender, EventArgs e)
        {
            if (this.listView.SelectedItems.Count > 0)
            {
                this.buttonRight_Click(sender, new EventArgs());
            }
        }

        private void listViewDriversList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.buttonRight.Enabled = this.listView.SelectedItems.Count > 0;
        }

        private void Options_Layout(object sender, LayoutEventArgs e)
        {
        }

        private void Options_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Selecting all on entry means typing replaces the previous alias.
        /// </summary>
        private void textBoxAlias_Enter(object sender, EventArgs e)
        {
            this.textBoxAlias.SelectAll();
        }

        private void textBoxAlias_TextChanged(object sender, EventArgs e)
        {
            // An alias must be non-empty, not already listed, and differ from the real name; all
            // three comparisons are case-sensitive.
            this.buttonAdd.Enabled = ((this.textBoxAlias.Text.Length > 0) & !this.listBoxAliasesList.Items.Contains(this.textBoxAlias.Text)) & (this.textBoxRealName.Text != this.textBoxAlias.Text);
        }

        private void textBoxRealName_Enter(object sender, EventArgs e)
        {
            this.textBoxRealName.SelectAll();
        }

        private void textBoxRealName_TextChanged(object sender, EventArgs e)
        {
            this.buttonLeft.Enabled = (this.textBoxRealName.Text.Length > 0) & (this.listBoxAliasesList.Items.Count > 0);
        }
    }
}
