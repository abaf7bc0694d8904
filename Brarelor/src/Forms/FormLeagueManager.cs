/*
 * Defines a designer-built Windows Forms window with no controls, 919 by 492 client pixels with
 * font-based scaling, holding only a components container.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SGRange = SourceGrid.Range;

namespace Brarelor.Forms
{
	public class FormLeagueManager : Form
	{
		#region Private Members

		private System.ComponentModel.IContainer components;

		#endregion

		public FormLeagueManager()
		{
			InitializeComponent();			
		}
		
		/// <summary>
		/// Releases the components container only when called with disposing true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // FormLeagueManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 919, 492 );
            this.Name = "FormLeagueManager";
            this.Text = "FormLeagueManager";
            this.ResumeLayout( false );

		}
		#endregion
	}
}
