/*
 * Builds a strip of 26 letter buttons, A to Z, and turns each click into a ButtonPressed event
 * whose AbcEventArgs carries the clicked letter. Callers can enable or disable a single letter's
 * button.
 */
using System;
using System.Windows.Forms;

namespace Brarelor {
    internal class AbcPanel : UserControl {
        /// <summary>
        /// Backing delegate for the ButtonPressed event; buttonPressed invokes it directly.
        /// </summary>
        private ButtonPressedDelegate bo;
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel1;

        public event ButtonPressedDelegate ButtonPressed {
            add { bo += value; }
            remove { bo -= value; }
        }

        public AbcPanel() {
            InitializeComponent();
            // Create buttons
            for (int i = 65; i <= 90; i++) {
                Button db = new Button();
                db.Size = new System.Drawing.Size(20, 20);
                db.Text = "" + Convert.ToChar(i);
                db.Margin = new Padding(1);
                flowLayoutPanel1.Controls.Add(db);
                db.Click += new EventHandler(buttonPressed);
            }
        }

        internal void EnableButton(char letter) {
            // Relies on the A to Z insertion order: 'C' (67) maps to index 2. Only uppercase A to
            // Z fall within the 26 controls.
            flowLayoutPanel1.Controls[letter - 65].Enabled = true;
        }

        internal void DisableButton(char letter) {
            flowLayoutPanel1.Controls[letter - 65].Enabled = false;
        }

        void buttonPressed(Object sender, EventArgs e) {
            // The letter is read back from the first character of the clicked button's text.
            AbcEventArgs ebsd = new AbcEventArgs((sender as Button).Text[0]);
            bo(sender, ebsd);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(903, 80);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // AbcPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "AbcPanel";
            this.Size = new System.Drawing.Size(903, 80);
            this.ResumeLayout(false);
        }
    }
    internal class AbcEventArgs : EventArgs {
        char letter;

        internal AbcEventArgs(char letter) {
            this.letter = letter;
        }

        public char Letter {
            get { return letter; }
            set { this.letter = value; }
        }
    }
}
