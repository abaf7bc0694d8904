using System;
using System.Collections.Generic;
using System.IO;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	public class ReportTests
	{
		[Fact]
		public void Scratch()
		{
			var files = new[]{"/tmp/rlogs/2008_04_12_16_21_50_Race.txt","/tmp/rlogs/2008_04_12_16_00_00_Qualify1.txt"};
			var gps = ConverterTests.Convert("GTLConverter", files);
			var gp = gps[0];
			gp.CalculateAdditionalInformation();
			FormReport f = MainForm.OpenReport(gp);
			for (int i = 0; i < 8; i++) { f.tabControl2.SelectedIndex = i; System.Windows.Forms.Application.DoEvents(); }
			var g=f.gridDrivers; for(int r=0;r<g.RowsCount;r++){var sb=""; for(int c=0;c<g.ColumnsCount;c++) sb+=(g[r,c]==null?"<null>":g[r,c].ToString())+"|"; Console.WriteLine(sb);}
			Console.WriteLine(gps.Count+" "+gp.game+" "+gp.race.winner);
			f.Close();
		}
	}
}
