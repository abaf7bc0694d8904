namespace Brarelor.Forms
{
    partial class FormEditPenalty
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.devAgeNumericUpDownPenalty = new DevAge.Windows.Forms.DevAgeNumericUpDown();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.devAgeNumericUpDownPenalty)).BeginInit();
            this.SuspendLayout();
            // 
            // devAgeNumericUpDownPenalty
            // 
            this.devAgeNumericUpDownPenalty.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.devAgeNumericUpDownPenalty.Location = new System.Drawing.Point(17, 12);
            this.devAgeNumericUpDownPenalty.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.devAgeNumericUpDownPenalty.Minimum = new decimal(new int[] {
            600,
            0,
            0,
            -2147483648});
            this.devAgeNumericUpDownPenalty.Name = "devAgeNumericUpDownPenalty";
            this.devAgeNumericUpDownPenalty.Size = new System.Drawing.Size(70, 20);
            this.devAgeNumericUpDownPenalty.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(12, 38);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(93, 38);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(93, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "(in seconds)";
            // 
            // FormEditPenalty
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(180, 78);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.devAgeNumericUpDownPenalty);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormEditPenalty";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "form name";
            ((System.ComponentModel.ISupportInitialize)(this.devAgeNumericUpDownPenalty)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal DevAge.Windows.Forms.DevAgeNumericUpDown devAgeNumericUpDownPenalty;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
    }
}
