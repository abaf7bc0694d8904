/*
 * Shows a fixed-size, centred warning dialog with a caller-supplied message, Yes and No buttons
 * and a "Don't ask me anymore" checkbox. The button handlers fold the checkbox state into the
 * DialogResult, so callers must handle four answers: Yes, No, Retry (yes and stop asking) and
 * Ignore (no and stop asking).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brarelor.WELVALIX
{
    public class FormEnableExtraStats : Form
    {
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.CheckBox checkBoxDontAskAnymore;
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because it creates labelWarning and fills it with
        /// placeholder text, which this assignment then replaces.
        /// </summary>
        public FormEnableExtraStats(string warningText)
        {
            this.InitializeComponent();
            this.labelWarning.Text = warningText;
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            if (this.checkBoxDontAskAnymore.Checked)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Retry;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            }
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            if (this.checkBoxDontAskAnymore.Checked)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.No;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEnableExtraStats));
            this.labelWarning = new System.Windows.Forms.Label();
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.checkBoxDontAskAnymore = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelWarning
            // 
            this.labelWarning.Location = new System.Drawing.Point(13, 13);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(462, 53);
            this.labelWarning.TabIndex = 0;
            this.labelWarning.Text = "Your \'%g\' game doesn\'t save verbose statistics for player \'%p\' (it\'s normal by d" +
                "efault), so your race results may be unavailable. Enable verbose statistics in g" +
                "ame options?";
            // 
            // buttonYes
            // 
            this.buttonYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonYes.Location = new System.Drawing.Point(134, 95);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(106, 23);
            this.buttonYes.TabIndex = 0;
            this.buttonYes.Text = "&Yes";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // buttonNo
            // 
            this.buttonNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonNo.Location = new System.Drawing.Point(246, 95);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(106, 23);
            this.buttonNo.TabIndex = 1;
            this.buttonNo.Text = "&No";
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // checkBoxDontAskAnymore
            // 
            this.checkBoxDontAskAnymore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxDontAskAnymore.AutoSize = true;
            this.checkBoxDontAskAnymore.Location = new System.Drawing.Point(12, 69);
            this.checkBoxDontAskAnymore.Name = "checkBoxDontAskAnymore";
            this.checkBoxDontAskAnymore.Size = new System.Drawing.Size(132, 17);
            this.checkBoxDontAskAnymore.TabIndex = 2;
            this.checkBoxDontAskAnymore.Text = "Don\'t ask me anymore";
            this.checkBoxDontAskAnymore.UseVisualStyleBackColor = true;
            // 
            // FormEnableExtraStats
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonNo;
            this.ClientSize = new System.Drawing.Size(487, 130);
            this.Controls.Add(this.checkBoxDontAskAnymore);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.labelWarning);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEnableExtraStats";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FenbeTec: Warning";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
