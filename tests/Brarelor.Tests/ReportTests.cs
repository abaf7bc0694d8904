using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	public class ReportTests
	{
		static void Dump(SourceGrid.Grid g){ for(int r=0;r<g.RowsCount;r++){var sb=""; for(int c=0;c<g.ColumnsCount;c++) sb+=(g[r,c]==null?"<null>":g[r,c].ToString())+"|"; Console.WriteLine(sb);} }
		static void Call(object o, string m){ o.GetType().GetMethod(m, BindingFlags.NonPublic|BindingFlags.Instance).Invoke(o, new object[]{null, EventArgs.Empty}); }
		[Fact]
		public void Scratch2()
		{
			TestApp.Init();
			DB.championship = new Championship();
			using (var form = new MainForm()) { try { form.LoadLogs(new List<string>(Directory.GetFiles("/tmp/rlogs"))); } catch (Exception e) { Console.WriteLine(e); }
			foreach (GrandPrix g in DB.championship.grandPrixItems) Console.WriteLine(g.game+" "+(g.track==null?"NULLTRACK":g.track.shortName)+" "+g.race.start+" "+g.competitorsCount);
			foreach (Track t in DB.championship.trackItems) Console.WriteLine(t == null ? "NULL" : t.shortName + "/" + t.name); }
		}
		[Fact]
		public void Scratch()
		{
			TestApp.Init();
			var files = new[]{"/tmp/rlogs/2008_04_12_16_21_50_Race.txt","/tmp/rlogs/2008_04_12_16_00_00_Qualify1.txt"};
			var gps = ConverterTests.Convert("GTLConverter", files);
			var gp = gps[0];
			FormReport f = MainForm.OpenReport(gp);
			for (int i = 0; i < 8; i++) { f.tabControl2.SelectedIndex = i; System.Windows.Forms.Application.DoEvents(); }
			Dump(f.gridDrivers); Dump(f.gridQualLaps); Dump(f.gridRaceLaps); Dump(f.gridFastestLaps);
			foreach (System.Windows.Forms.ListViewItem it in f.listViewGapsTable.Items) { var sb=""; foreach (System.Windows.Forms.ListViewItem.ListViewSubItem s in it.SubItems) sb+=s.Text+"|"; Console.WriteLine(sb);} 
			Console.WriteLine(f.webBrowserInfo.DocumentText);
			Console.WriteLine(f.webBrowserLapByLap.DocumentText);
			Console.WriteLine("exporters: "+Plugins.exporters.Count);
			f.Close();
		}
	}
}
