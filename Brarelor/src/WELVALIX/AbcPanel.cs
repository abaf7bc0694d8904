/*
 * A strip of letter buttons A to Z in a flow panel that fills the control; a click raises
 * ButtonPressed with that button's letter in an AbcEventArgs, and owners enable or disable buttons
 * by letter.
 */
using System;
using System.Windows.Forms;

namespace Brarelor.WELVALIX {
    internal class AbcPanel : UserControl {
        private System.ComponentModel.IContainer components = null;

        private FlowLayoutPanel flowLayoutPanel1;

        public event ButtonPressedDelegate ButtonPressed;

        public AbcPanel() {
            InitializeComponent();

            // Buttons are added in alphabetical order, so each letter's index in the panel is its
            // offset from 'A', e.g. 'C' is control 2; EnableButton and DisableButton rely on that.
            for (int i = 'A'; i <= 'Z'; i++) {
                Button b = new Button();
                b.Size = new System.Drawing.Size(20, 20);
                b.Text = "" + Convert.ToChar(i);
                b.Margin = new Padding(1);
                flowLayoutPanel1.Controls.Add(b);
                b.Click += buttonPressed;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            flowLayoutPanel1 = new FlowLayoutPanel();
            SuspendLayout();
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(903, 80);
            flowLayoutPanel1.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flowLayoutPanel1);
            Name = "AbcPanel";
            Size = new System.Drawing.Size(903, 80);
            ResumeLayout(false);
        }

        internal void EnableButton(char letter) {
            flowLayoutPanel1.Controls[letter - 'A'].Enabled = true;
        }

        internal void DisableButton(char letter) {
            flowLayoutPanel1.Controls[letter - 'A'].Enabled = false;
        }

        private void buttonPressed(object sender, EventArgs e) {
            AbcEventArgs eArg = new AbcEventArgs((sender as Button).Text[0]);
            ButtonPressed(sender, eArg);
        }
    }
}
