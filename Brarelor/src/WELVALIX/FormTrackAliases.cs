using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Brarelor.WELVALIX;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Edits DB.championship.trackAliases, which maps a real track name to its list of aliases;
	/// changes are written to storage only by the OK button.
	/// </summary>
	class FormTrackAliases : Form
	{
		Button buttonAdd;
		Button buttonCancel;
		Button buttonEdit;
		Button buttonLeft;
		Button buttonRemove;
		Button buttonRight;
		ColumnHeader columnHeader1;
		ColumnHeader columnHeader2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		Label label1;
		Label label2;
		Label label3;
		Label label4;
		Label label5;
		ListBox listBoxAliasesList;
		ListView listView;
		TextBox textBoxAlias;
		TextBox textBoxRealName;
		private string editedName;
		private List<string> editedAliases;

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

		internal FormTrackAliases()
		{
			InitializeComponent();
			listView.Items.Clear();
			foreach (string trackName in DB.championship.trackAliases.Keys)
			{
				AddCarToList(trackName);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{ 
			buttonCancel = new System.Windows.Forms.Button();
			label4 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			buttonRemove = new System.Windows.Forms.Button();
			buttonEdit = new System.Windows.Forms.Button();
			buttonAdd = new System.Windows.Forms.Button();
			textBoxAlias = new System.Windows.Forms.TextBox();
			listBoxAliasesList = new System.Windows.Forms.ListBox();
			listView = new System.Windows.Forms.ListView();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			label2 = new System.Windows.Forms.Label();
			buttonRight = new System.Windows.Forms.Button();
			buttonLeft = new System.Windows.Forms.Button();
			textBoxRealName = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			buttonCancel.Location = new System.Drawing.Point(410, 406);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(128, 32);
			buttonCancel.TabIndex = 9;
			buttonCancel.Text = "OK";
			buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
			// 
			// label4
			// 
			label4.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			label4.Location = new System.Drawing.Point(12, 395);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(526, 2);
			label4.TabIndex = 6;
			// 
			// label1
			// 
			label1.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(325, 51);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(29, 13);
			label1.TabIndex = 33;
			label1.Text = "Alias";
			// 
			// buttonRemove
			// 
			buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			buttonRemove.Enabled = false;
			buttonRemove.Location = new System.Drawing.Point(471, 93);
			buttonRemove.Name = "buttonRemove";
			buttonRemove.Size = new System.Drawing.Size(67, 23);
			buttonRemove.TabIndex = 7;
			buttonRemove.Text = "Remove";
			buttonRemove.UseVisualStyleBackColor = true;
			buttonRemove.Click += new System.EventHandler(buttonRemove_Click);
			// 
			// buttonEdit
			// 
			buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			buttonEdit.Enabled = false;
			buttonEdit.Location = new System.Drawing.Point(398, 93);
			buttonEdit.Name = "buttonEdit";
			buttonEdit.Size = new System.Drawing.Size(67, 23);
			buttonEdit.TabIndex = 6;
			buttonEdit.Text = "Edit";
			buttonEdit.UseVisualStyleBackColor = true;
			buttonEdit.Click += new System.EventHandler(buttonEdit_Click);
			// 
			// buttonAdd
			// 
			buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			buttonAdd.Enabled = false;
			buttonAdd.Location = new System.Drawing.Point(325, 93);
			buttonAdd.Name = "buttonAdd";
			buttonAdd.Size = new System.Drawing.Size(67, 23);
			buttonAdd.TabIndex = 5;
			buttonAdd.Text = "Add";
			buttonAdd.UseVisualStyleBackColor = true;
			buttonAdd.Click += new System.EventHandler(buttonAdd_Click);
			// 
			// textBoxAlias
			// 
			textBoxAlias.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			textBoxAlias.Location = new System.Drawing.Point(325, 67);
			textBoxAlias.Name = "textBoxAlias";
			textBoxAlias.Size = new System.Drawing.Size(213, 21);
			textBoxAlias.TabIndex = 4;
			textBoxAlias.Enter += new System.EventHandler(textBoxAlias_Enter);
			textBoxAlias.TextChanged += new System.EventHandler(textBoxAlias_TextChanged);
			// 
			// listBoxAliasesList
			// 
			listBoxAliasesList.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			listBoxAliasesList.FormattingEnabled = true;
			listBoxAliasesList.IntegralHeight = false;
			listBoxAliasesList.Location = new System.Drawing.Point(325, 122);
			listBoxAliasesList.Name = "listBoxAliasesList";
			listBoxAliasesList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			listBoxAliasesList.Size = new System.Drawing.Size(213, 252);
			listBoxAliasesList.Sorted = true;
			listBoxAliasesList.TabIndex = 8;
			listBoxAliasesList.DoubleClick += new System.EventHandler(listBoxAliasesList_DoubleClick);
			listBoxAliasesList.SelectedIndexChanged += new System.EventHandler(listBoxAliasesList_SelectedIndexChanged);
			// 
			// listView
			// 
			listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2});
			listView.FullRowSelect = true;
			listView.GridLines = true;
			listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listView.HideSelection = false;
			listView.Location = new System.Drawing.Point(12, 28);
			listView.MultiSelect = false;
			listView.Name = "listView";
			listView.Size = new System.Drawing.Size(251, 346);
			listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			listView.TabIndex = 0;
			listView.UseCompatibleStateImageBehavior = false;
			listView.View = System.Windows.Forms.View.Details;
			listView.DoubleClick += new System.EventHandler(listViewDriversList_DoubleClick);
			listView.SelectedIndexChanged += new System.EventHandler(listViewDriversList_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Track";
			columnHeader1.Width = 193;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Aliases";
			columnHeader2.Width = 50;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 12);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(99, 13);
			label2.TabIndex = 36;
			label2.Text = "Active track aliases";
			// 
			// buttonRight
			// 
			buttonRight.Enabled = false;
			buttonRight.Location = new System.Drawing.Point(269, 142);
			buttonRight.Name = "buttonRight";
			buttonRight.Size = new System.Drawing.Size(50, 77);
			buttonRight.TabIndex = 1;
			buttonRight.Text = "Edit";
			buttonRight.UseVisualStyleBackColor = true;
			buttonRight.Click += new System.EventHandler(buttonRight_Click);
			// 
			// buttonLeft
			// 
			buttonLeft.Enabled = false;
			buttonLeft.Location = new System.Drawing.Point(269, 225);
			buttonLeft.Name = "buttonLeft";
			buttonLeft.Size = new System.Drawing.Size(50, 77);
			buttonLeft.TabIndex = 2;
			buttonLeft.Text = "Apply";
			buttonLeft.UseVisualStyleBackColor = true;
			buttonLeft.Click += new System.EventHandler(buttonLeft_Click);
			// 
			// textBoxRealName
			// 
			textBoxRealName.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			textBoxRealName.Location = new System.Drawing.Point(325, 28);
			textBoxRealName.Name = "textBoxRealName";
			textBoxRealName.Size = new System.Drawing.Size(213, 21);
			textBoxRealName.TabIndex = 3;
			textBoxRealName.Enter += new System.EventHandler(textBoxRealName_Enter);
			textBoxRealName.TextChanged += new System.EventHandler(textBoxRealName_TextChanged);
			// 
			// label3
			// 
			label3.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(325, 12);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(96, 13);
			label3.TabIndex = 33;
			label3.Text = "Real tracks\'s name";
			// 
			// label5
			// 
			label5.ForeColor = System.Drawing.Color.DarkRed;
			label5.Location = new System.Drawing.Point(12, 406);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(312, 32);
			label5.TabIndex = 38;
			label5.Text = "If you change some aliases, please re-import your log files for changes to take e" +
				"ffect";
			// 
			// FormTrackAliases
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			ClientSize = new System.Drawing.Size(550, 450);
			ControlBox = false;
			Controls.Add(label5);
			Controls.Add(textBoxRealName);
			Controls.Add(buttonLeft);
			Controls.Add(buttonRight);
			Controls.Add(listView);
			Controls.Add(label2);
			Controls.Add(textBoxAlias);
			Controls.Add(label3);
			Controls.Add(label1);
			Controls.Add(buttonRemove);
			Controls.Add(buttonEdit);
			Controls.Add(buttonAdd);
			Controls.Add(listBoxAliasesList);
			Controls.Add(label4);
			Controls.Add(buttonCancel);
			Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Name = "FormTrackAliases";
			ShowInTaskbar = false;
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Track aliases";
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			// Duplicates are skipped; the check is a case-sensitive string match, so "Monza" and
			// "monza" are both kept.
			if (!listBoxAliasesList.Items.Contains(textBoxAlias.Text))
			{
				listBoxAliasesList.Items.Add(textBoxAlias.Text);
			}
			textBoxAlias.Focus();
			textBoxAlias.SelectAll();
			// Apply needs a real name and at least one alias; the same rule is recomputed after
			// every change to either.
			buttonLeft.Enabled = textBoxRealName.Text.Length > 0 & listBoxAliasesList.Items.Count > 0;
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			string[] items = new string[listBoxAliasesList.SelectedItems.Count];
			listBoxAliasesList.SelectedItems.CopyTo(items, 0);
			foreach (string item in items)
			{
				listBoxAliasesList.Items.Remove(item);
			}
			buttonLeft.Enabled = textBoxRealName.Text.Length > 0 & listBoxAliasesList.Items.Count > 0;
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			// Moves only the first selected alias back into the text box for editing; Add puts it
			// back.
			textBoxAlias.Text = listBoxAliasesList.SelectedItems[0] as string;
			listBoxAliasesList.Items.Remove(listBoxAliasesList.SelectedItems[0]);
			textBoxAlias.Focus();
			buttonAdd.Enabled = true;
			buttonLeft.Enabled = textBoxRealName.Text.Length > 0 & listBoxAliasesList.Items.Count > 0;
		}

		private void textBoxAlias_TextChanged(object sender, EventArgs e)
		{
			// Add is enabled only for a non-empty alias that is not already listed and differs
			// from the real name.
			buttonAdd.Enabled = textBoxAlias.Text.Length > 0 & !(listBoxAliasesList.Items.Contains(textBoxAlias.Text)) & textBoxRealName.Text != textBoxAlias.Text;
		}

		private void listBoxAliasesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonEdit.Enabled = listBoxAliasesList.SelectedItems.Count > 0;
			buttonRemove.Enabled = listBoxAliasesList.SelectedItems.Count > 0;
		}

		private void AddCarToList(string name)
		{
			ListViewItem li = new ListViewItem(name);
			// The name must be a key of trackAliases, or the lookup throws KeyNotFoundException.
			li.SubItems.Add(DB.championship.trackAliases[name].Count.ToString());
			listView.Items.Add(li);
		}

		private void listViewDriversList_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonRight.Enabled = listView.SelectedItems.Count > 0;
		}

		private void RestoreEdited()
		{
			if (editedName != null && !DB.championship.trackAliases.ContainsKey(editedName))
			{
				DB.championship.trackAliases.Add(editedName, editedAliases);
				AddCarToList(editedName);
			}
			editedName = null;
		}

		private void buttonRight_Click(object sender, EventArgs e)
		{
			// The row and the dictionary entry are removed now and exist only in the editor
			// controls until Apply; if not applied, they are put back before another Edit. OK saves
			// the dictionary as it stands.
			RestoreEdited();
			string name = listView.SelectedItems[0].Text;
			listView.Items.Remove(listView.SelectedItems[0]);
			textBoxRealName.Text = name;
			textBoxAlias.Text = "";
			listBoxAliasesList.Items.Clear();
			listBoxAliasesList.Items.AddRange(DB.championship.trackAliases[name].ToArray());
			editedName = name;
			editedAliases = DB.championship.trackAliases[name];
			DB.championship.trackAliases.Remove(name);
			buttonLeft.Enabled = true;
		}

		private void buttonLeft_Click(object sender, EventArgs e)
		{
			string name = textBoxRealName.Text;
			editedName = null;
			ListViewItem l = null;
			// Finds an existing row by its text so that applying the same real name replaces that
			// row instead of adding a second one.
			foreach (ListViewItem li in listView.Items)
				if (li.Text == name)
				{
					l = li;
					break;
				}
			if (l != null)
				listView.Items.Remove(l);
			// Remove comes before Add because Dictionary.Add throws on an existing key.
			if (DB.championship.trackAliases.ContainsKey(name))
				DB.championship.trackAliases.Remove(name);
			string[] items = new string[listBoxAliasesList.Items.Count];
			listBoxAliasesList.Items.CopyTo(items, 0);
			DB.championship.trackAliases.Add(name, new List<string>(items));
			l = new ListViewItem(name);
			l.SubItems.Add(items.Length.ToString());
			listView.Items.Add(l);
			textBoxRealName.Text = "";
			textBoxAlias.Text = "";
			listBoxAliasesList.Items.Clear();
		}

		private void textBoxRealName_TextChanged(object sender, EventArgs e)
		{
			buttonLeft.Enabled = textBoxRealName.Text.Length > 0 & listBoxAliasesList.Items.Count > 0;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// This button, despite its name, reads "OK" and is the only way to close the box;
			// setting DialogResult closes the modal dialog after saving.
			DB.championship.SaveAliases();
			DialogResult = DialogResult.OK;
		}

		private void textBoxRealName_Enter(object sender, EventArgs e)
		{
			textBoxRealName.SelectAll();
		}

		private void textBoxAlias_Enter(object sender, EventArgs e)
		{
			textBoxAlias.SelectAll();
		}

		private void listBoxAliasesList_DoubleClick(object sender, EventArgs e)
		{
			// Guard needed because buttonEdit_Click reads SelectedItems[0].
			if (listBoxAliasesList.SelectedItems.Count > 0)
				buttonEdit_Click(sender, new EventArgs());
		}

		private void listViewDriversList_DoubleClick(object sender, EventArgs e)
		{
			// Guard needed because buttonRight_Click reads SelectedItems[0].
			if (listView.SelectedItems.Count > 0)
				buttonRight_Click(sender, new EventArgs());
		}
	}
}
