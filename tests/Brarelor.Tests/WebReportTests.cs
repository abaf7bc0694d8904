using System;
using System.IO;
using System.Reflection;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	public class WebReportTests
	{
		[Fact]
		public void Scratch()
		{
			string dir = TestApp.TempDir();
			string qual = ConverterTests.Write(dir, "2008_04_12_16_00_00_Qualify1.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:00:00", 5, "Monza",
				ConverterTests.Slot("Alice Smith", "GT40", "", "1:46.000", "1:45.250"), ConverterTests.Slot("Bob Jones", "Cobra", "", "1:47.000"), ConverterTests.Slot("Carl Brown", "Cobra", "", "1:48.000")));
			string race = ConverterTests.Write(dir, "2008_04_12_16_21_50_Race.txt", ConverterTests.SimBinLog("GT Legends", "2008/04/12 16:21:50", 5, "Monza",
				ConverterTests.Slot("Bob Jones", "Cobra", "0:03:35.000", "1:47.000", "1:48.000"), ConverterTests.Slot("Alice Smith", "GT40", "0:03:31.500", "1:46.000", "1:45.500"), ConverterTests.Slot("Carl Brown", "Cobra", "DNF", "1:50.000")));
			GrandPrix gp = ConverterTests.Convert("GTLConverter", race, qual)[0];
			FormReport f = MainForm.OpenReport(gp);
			new FormExportHTML(f.GReport).Export("/tmp/wr/one");
			var f2 = new FormExportHTML2(f.GReport);
			typeof(FormExportHTML2).GetMethod("GenerateReport", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f2, new object[] { "/tmp/wr/two" });
		}
	}
}
