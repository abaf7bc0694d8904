using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brarelor.WELVALIX
{
    /// <summary>
    /// One row of FormFixCareer: a career entry with its values from the career file, the values
    /// calculated from your logged laps, the GTL Rank reference time and what is wrong with it.
    /// The control edits the CareerItemData it was given, which is the same object FormFixCareer
    /// keeps in sectionsData and writes out on save.
    /// </summary>
    internal class CareerItem : UserControl
    {
        private readonly CareerItemData data;
        private Label labelTitle;
        private Label labelValues;
        private Label labelFlag;
        private System.ComponentModel.IContainer components = null;

        internal CareerItem(CareerItemData data)
        {
            InitializeComponent();
            this.data = data;
            ShowData();
        }

        /// <summary>
        /// Changes the item data so the save writes the fixed entry. The save writes only entries
        /// with text, replacing the TotalNumLaps and BestLapTime values in that text with laps and
        /// laptime. Calling it again changes nothing.
        /// </summary>
        internal void AutoFix()
        {
            switch (data.flag)
            {
                case CareerItemFlag.WrongItem:
                    // The career must hold your recorded best lap and at least your recorded laps;
                    // more laps than recorded are left as they are.
                    data.laptime = data.calcLaptime;
                    if (data.laps < data.calcLaps)
                    {
                        data.laps = data.calcLaps;
                    }
                    data.flag = CareerItemFlag.NormalItem;
                    break;
                case CareerItemFlag.ItemToBeRemoved:
                    // No text means the save skips the section; the flag is kept so the row still
                    // says why it is gone.
                    data.text = null;
                    break;
                case CareerItemFlag.ItemToBeAdded:
                    // The new section's text becomes the one the save writes. Its laps and laptime
                    // must match, because the save writes them over the values in the text.
                    data.text = data.textToAdd;
                    data.laps = data.calcLaps;
                    data.laptime = data.calcLaptime;
                    data.flag = CareerItemFlag.NormalItem;
                    break;
            }
            ShowData();
        }

        private void ShowData()
        {
            labelTitle.Text = data.track + "  -  " + data.car;

            // Entries to add are not in the career yet, and times of 0 were never found or
            // calculated.
            string career = data.flag == CareerItemFlag.ItemToBeAdded
                ? "not in career"
                : data.laps + " laps, " + TimeToString(data.laptime);
            labelValues.Text = string.Format("Career: {0}     Calculated: {1} laps, {2}     Reference: {3}",
                career, data.calcLaps, TimeToString(data.calcLaptime), TimeToString(data.referenceLaptime));

            switch (data.flag)
            {
                case CareerItemFlag.WrongItem:
                    labelFlag.Text = "Wrong";
                    BackColor = Color.LightSalmon;
                    break;
                case CareerItemFlag.ItemToBeRemoved:
                    labelFlag.Text = data.text == null ? "Removed" : "To be removed";
                    BackColor = data.text == null ? Color.LightGray : Color.LightCoral;
                    break;
                case CareerItemFlag.ItemToBeAdded:
                    labelFlag.Text = "To be added";
                    BackColor = Color.LightSkyBlue;
                    break;
                default:
                    labelFlag.Text = "OK";
                    BackColor = Color.Honeydew;
                    break;
            }
        }

        private static string TimeToString(double time)
        {
            return time > 0 ? Lap.TimeDoubleToString(time) : "n/a";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.labelValues = new Label();
            this.labelFlag = new Label();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelTitle.Location = new Point(4, 3);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.TabIndex = 0;
            // 
            // labelValues
            // 
            this.labelValues.AutoSize = true;
            this.labelValues.Location = new Point(4, 20);
            this.labelValues.Name = "labelValues";
            this.labelValues.TabIndex = 1;
            // 
            // labelFlag
            // 
            this.labelFlag.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelFlag.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelFlag.Location = new Point(680, 3);
            this.labelFlag.Name = "labelFlag";
            this.labelFlag.Size = new Size(100, 15);
            this.labelFlag.TabIndex = 2;
            this.labelFlag.TextAlign = ContentAlignment.MiddleRight;
            // 
            // CareerItem
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.labelFlag);
            this.Controls.Add(this.labelValues);
            this.Controls.Add(this.labelTitle);
            this.Name = "CareerItem";
            this.Size = new Size(786, 40);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
