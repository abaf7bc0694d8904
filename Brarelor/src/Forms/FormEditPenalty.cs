/*
 * Dialog that edits one competitor's penalty in seconds, loading the current value on construction
 * and writing it back only when OK is pressed.
 */
using System;
using System.Windows.Forms;
using Brarelor.WELVALIX;


namespace Brarelor.Forms
{
    public partial class FormEditPenalty : Form
    {
        Competitor competitor;

        public FormEditPenalty(Competitor competitor)
        {
            InitializeComponent();
            this.competitor = competitor;
            devAgeNumericUpDownPenalty.Value = competitor.penalty;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The decimal from the up-down is truncated to a whole number of seconds.
            competitor.penalty = (int)devAgeNumericUpDownPenalty.Value;
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
