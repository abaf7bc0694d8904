using System.Windows.Forms;

namespace Brarelor.WELVALIX.Forms
{
	public class FormLeagueManager : Form
	{
		private System.ComponentModel.IContainer components = null;

		public FormLeagueManager()
		{
			InitializeComponent();
		}

		/// <summary>
		/// components is created in InitializeComponent and disposed with the form.
		/// </summary>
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
			components = new System.ComponentModel.Container();
			this.SuspendLayout();

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(919, 492);
			this.Name = "FormLeagueManager";
			this.Text = "FormLeagueManager";

			this.ResumeLayout(false);
		}
	}
}
