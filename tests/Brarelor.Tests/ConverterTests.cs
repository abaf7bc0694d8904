using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Brarelor;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	/// <summary>
	/// Each converter plug-in, loaded from bin/app/Plugins as the program loads it, reads a few
	/// small logs made here, handed over as MainForm.ConvertLogs hands them.
	/// </summary>
	public class ConverterTests
	{
		[Theory]
		[InlineData(5)]
		[InlineData(6)]
		public void GtLegendsRaceTakesItsQualifying(int raceMode)
		{
			string dir = TestApp.TempDir();
			string qual = Write(dir, "2008_04_12_16_00_00_Qualify1.txt", SimBinLog("GT Legends", "2008/04/12 16:00:00", raceMode, "Monza",
				Slot("Alice", "GT40", "", "1:46.000", "1:45.250"), Slot("Bob", "Cobra", "", "1:47.000")));
			string race = Write(dir, "2008_04_12_16_21_50_Race.txt", SimBinLog("GT Legends", "2008/04/12 16:21:50", raceMode, "Monza",
				Slot("Bob", "Cobra", "0:03:35.000", "1:47.000", "1:48.000"), Slot("Alice", "GT40", "0:03:31.500", "1:46.000", "1:45.500")));

			GrandPrix gp = Assert.Single(Convert("GTLConverter", race, qual));

			AssertGrandPrix(gp, "GT Legends", "monza", "Alice", "Bob");
			Assert.Equal("GT40", gp[0].car.name);
			Assert.Equal("Unknown", gp[0].car.carClass);
			Assert.Equal(new[] { 106.0, 105.25 }, Times(gp[0].qualLapItems));
			Assert.Equal(new[] { 106.0, 105.5 }, Times(gp[0].raceLapItems));
			Assert.Equal("Alice", gp.qualification.polePosition.driver.name);
		}

		[Fact]
		public void BmwRaceTakesItsQualifying()
		{
			string dir = TestApp.TempDir();
			string qual = Write(dir, "2008_06_01_10_00_00_Qualify1.txt", SimBinLog("BMW M3 Challenge", "2008/06/01 10:00:00", 5, "Nordschleife",
				Slot("Carl", "M3", "", "8:01.000"), Slot("Dora", "M3", "", "7:59.500")));
			string race = Write(dir, "2008_06_01_10_30_00_Race.txt", SimBinLog("BMW M3 Challenge", "2008/06/01 10:30:00", 5, "Nordschleife",
				Slot("Carl", "M3", "0:16:00.000", "8:00.000", "8:00.000"), Slot("Dora", "M3", "DNF", "8:02.000")));

			GrandPrix gp = Assert.Single(Convert("BMWConverter", qual, race));

			AssertGrandPrix(gp, "BMW M3", "nordschleife", "Carl", "Dora");
			Assert.Equal("M3", gp[0].car.name);
			// A DNF without a Reason line.
			Assert.Equal(FinishStatus.Unclassified, gp[1].FinishStatus);
			Assert.Equal(new[] { 480.0, 480.0 }, Times(gp[0].raceLapItems));
			Assert.Equal("Dora", gp.qualification.polePosition.driver.name);
		}

		[Fact]
		public void RaceRace1AndRace2AreLinked()
		{
			string dir = TestApp.TempDir();
			string qual = Write(dir, "2008_05_01_20_00_00_Qualify.txt", SimBinLog("RACE 07", "2008/05/01 20:00:00", 3, "Anderstorp",
				Slot("Alice", "320si", "", "1:32.000"), Slot("Bob", "Leon", "", "1:31.500")));
			string race1 = Write(dir, "2008_05_01_20_15_00_Race1.txt", SimBinLog("RACE 07", "2008/05/01 20:15:00", 3, "Anderstorp",
				Slot("Alice", "320si", "0:03:04.000", "1:32.000", "1:32.000"), Slot("Bob", "Leon", "0:03:06.000", "1:33.000", "1:33.000")));
			string race2 = Write(dir, "2008_05_01_20_45_00_Race2.txt", SimBinLog("RACE 07", "2008/05/01 20:45:00", 3, "Anderstorp",
				Slot("Alice", "320si", "0:03:05.000", "1:32.500", "1:32.500"), Slot("Bob", "Leon", "0:03:03.000", "1:31.500", "1:31.500")));

			List<GrandPrix> gps = Convert("RaceConverter", race2, qual, race1);

			Assert.Equal(2, gps.Count);
			AssertGrandPrix(gps[0], "RACE", "anderstorp", "Alice", "Bob");
			AssertGrandPrix(gps[1], "RACE", "anderstorp", "Bob", "Alice");
			Assert.Same(gps[1], gps[0].nextGrandPrix);
			Assert.Same(gps[0], gps[1].previousGrandPrix);
			Assert.Equal("Bob", gps[0].qualification.polePosition.driver.name);
			Assert.Equal(new[] { 92.0, 92.0 }, Times(gps[0][0].raceLapItems));
			// Race 2's grid is race 1's result turned round.
			Assert.Equal("Bob", gps[1].qualification.positions[0].driver.name);
		}

		[Fact]
		public void RaceRace1AloneTakesItsQualTimeAsQualifying()
		{
			string race1 = Write(TestApp.TempDir(), "2008_05_01_20_15_00_Race1.txt", SimBinLog("RACE 07", "2008/05/01 20:15:00", 3, "Anderstorp",
				Slot("Alice", "320si", "0:03:04.000", "1:32.000", "1:32.000") + "QualTime=1:31.750\n"));

			GrandPrix gp = Assert.Single(Convert("RaceConverter", race1));

			Assert.Equal(new[] { 91.75 }, Times(gp[0].qualLapItems));
		}

		[Theory]
		[InlineData("rFactor2", "rFactorXML", "sq.xml", "sr.xml", "rFactor")]
		[InlineData("ARCA", "ARCAXML", "q1.xml", "r1.xml", "ARCA")]
		public void RFactorXmlRaceTakesItsQualifying(string converter, string root, string qualEnd, string raceEnd, string game)
		{
			GrandPrix gp = RFactorGrandPrix(converter, root, qualEnd, raceEnd);

			AssertGrandPrix(gp, game, "mills", "Alice", "Bob");
			Assert.Equal("F1", gp[0].car.shortName);
			Assert.Equal("Open", gp[0].car.carClass);
			Assert.Equal(new[] { 90.5 }, Times(gp[0].qualLapItems));
			Assert.Equal(new[] { 92.0, 91.0 }, Times(gp[0].raceLapItems));
			Assert.Equal(FinishStatus.DNF, gp[1].FinishStatus);
		}

		[Fact]
		public void RFactorStandingStartLapsStartFromTheCarsOwnStart()
		{
			string race = Write(TestApp.TempDir(), "mills_sr.xml", RFactorXml("rFactorXML", "Race",
				XmlDriver("Alice", "<GridPos>1</GridPos><Laps>2</Laps><Lap et=\"30.0\">92.0</Lap><Lap et=\"122.0\">91.0</Lap><FinishTime>213.0</FinishTime>"),
				XmlDriver("Bob", "<GridPos>2</GridPos><Laps>2</Laps><Lap et=\"30.0\">93.0</Lap><Lap et=\"123.0\">92.0</Lap><FinishTime>215.0</FinishTime>")));

			GrandPrix gp = Assert.Single(Convert("rFactor2", race));

			Assert.Equal(new[] { 0.0, 92.0 }, gp[0].raceLapItems.ConvertAll(lap => lap.startTime).ToArray());
		}

		[Fact]
		public void CommonFormat1IsReadThroughTheProgram()
		{
			StringBuilder cf = new StringBuilder("[GrandPrix]\nGame=`rFactor`\nGameVersion=`1.0`\nTrack=`imola`\nTrackLength=`4933.0`\n[/GrandPrix]\n[Competitors]\nCompetitors=`2`\n");
			string[] names = { "Alice", "Bob" };
			for (int n = 1; n <= 2; n++)
				cf.Append("[Competitor 00" + n + "]\nDriverName=`" + names[n - 1] + "`\nCarType=`F1`\nCarClass=`F1`\nCarNumber=`" + n + "`\n[/Competitor 00" + n + "]\n");
			cf.Append("[/Competitors]\n[Qualification]\nDateTime=`2008/05/17 13:00:00`\n");
			for (int n = 1; n <= 2; n++)
				cf.Append("[Competitor 00" + n + "]\nLaps=`1`\n[Lap 001]\nLapTime=`9" + n + ".5`\nSector1=``\nSector2=``\nSector3=``\n[/Lap 001]\n[/Competitor 00" + n + "]\n");
			cf.Append("[/Qualification]\n[Race]\nDateTime=`2008/05/17 14:00:00`\n");
			for (int n = 1; n <= 2; n++)
			{
				cf.Append("[Competitor 00" + n + "]\nLaps=`2`\nFinished=`True`\n");
				for (int lap = 1; lap <= 2; lap++)
					cf.Append("[Lap 00" + lap + "]\nPosition=`" + n + "`\nLapStartTime=`" + (lap - 1) * (91 + n) + "`\nLapTime=`" + (91 + n) + "`\nSector1=``\nSector2=``\nSector3=``\nAccurate=`TRUE`\nPit=`FALSE`\n[/Lap 00" + lap + "]\n");
				cf.Append("[/Competitor 00" + n + "]\n");
			}
			cf.Append("[/Race]\n");
			string file = Write(TestApp.TempDir(), "imola.cf1", cf.ToString());

			GrandPrix gp = Assert.Single(Convert("Example", file));

			AssertGrandPrix(gp, "rFactor", "imola", "Alice", "Bob");
			Assert.Equal(new[] { 91.5 }, Times(gp[0].qualLapItems));
			Assert.Equal(new[] { 92.0, 92.0 }, Times(gp[0].raceLapItems));
			Assert.Equal("Alice", gp.qualification.polePosition.driver.name);
		}

		[Fact]
		public void CommonFormat2ReadsBackWhatXmlExporterWrote()
		{
			GrandPrix original = RFactorGrandPrix("rFactor2", "rFactorXML", "sq.xml", "sr.xml");
			string file = Path.Combine(TestApp.TempDir(), "mills.cf.xml");
			Export(original, file);

			GrandPrix gp = Assert.Single(Convert("CommonFormat2Converter", file));
			// As the program does before it shows or counts a grand prix.
			gp.CalculateAdditionalInformation();

			AssertGrandPrix(gp, "rFactor", "mills", "Alice", "Bob");
			Assert.Equal("F1", gp[0].car.name);
			Assert.Equal(new[] { 90.5 }, Times(gp[0].qualLapItems));
			Assert.Equal(Times(original[0].raceLapItems), Times(gp[0].raceLapItems));
			Assert.Equal(original[0].raceLapItems[1].startTime, gp[0].raceLapItems[1].startTime);
			Assert.Equal(183.0, gp.race.winner.raceDuration);
			Assert.False(gp[1].didFinish);
		}

		[Fact]
		public void LogOfAnotherGameIsRefused()
		{
			string bmwRace = Write(TestApp.TempDir(), "2008_06_01_10_30_00_Race.txt", SimBinLog("BMW M3 Challenge", "2008/06/01 10:30:00", 5, "Nordschleife",
				Slot("Carl", "M3", "0:08:00.000", "8:00.000")));

			// The name fits GT Legends' race logs, but the Game line does not.
			Assert.Empty(Convert("GTLConverter", bmwRace));
			Assert.False(Find("rFactor2").IsSupportedLogFile(bmwRace));
		}

		[Fact]
		public void OfflineRacesAreSkippedWhenTheOptionsSaySo()
		{
			string dir = TestApp.TempDir();
			string race1 = Write(dir, "2008_05_02_20_15_00_Race1.txt", SimBinLog("RACE 07", "2008/05/02 20:15:00", 3, "Anderstorp",
				Slot("Alice", "320si", "0:01:32.000", "1:32.000")));
			INativeConverter converter = (INativeConverter)Find("RaceConverter");
			NativePluginContext context = new NativePluginContext { championship = new Championship(), fileNames = new List<string> { race1 },
				ignoreOfflineGPs = true, playerNicks = "", maxProgress = 100 };
			converter.ConvertToChampionship(context);
			Assert.Empty(context.championship.grandPrixItems);
		}

		internal static ILogConverter Find(string typeName)
		{
			TestApp.Init();
			ILogConverter converter = Plugins.converters.Find(c => c.GetType().Name == typeName);
			Assert.NotNull(converter);
			return converter;
		}

		/// <summary>
		/// Hands the files the converter accepts to it, as MainForm.ConvertLogs does, and returns
		/// the grand prix it made in a championship of their own.
		/// </summary>
		internal static List<GrandPrix> Convert(string typeName, params string[] files)
		{
			ILogConverter converter = Find(typeName);
			NativePluginContext context = new NativePluginContext();
			context.championship = new Championship();
			context.fileNames = new List<string>(files).FindAll(converter.IsSupportedLogFile);
			context.ignoreOfflineGPs = false;
			context.playerNicks = "";
			context.maxProgress = 100;
			if (converter is INativeConverter)
				((INativeConverter)converter).ConvertToChampionship(context);
			else
			{
				context.fileNames = ((ICommonFormatConverter)converter).ConvertToCommonFormat(context);
				Plugins.cfConverter.ConvertToChampionship(context);
			}
			return context.championship.grandPrixItems;
		}

		private static void AssertGrandPrix(GrandPrix gp, string game, string track, params string[] finishOrder)
		{
			Assert.Equal(game, gp.game);
			Assert.Equal(track, gp.track.shortName);
			Assert.Equal(finishOrder, gp.competitorItems.ConvertAll(c => c.driver.name).ToArray());
			Assert.Equal(finishOrder[0], gp.race.winner.driver.name);
		}

		private static double[] Times(List<Lap> laps)
		{
			return laps.ConvertAll(lap => lap.time).ToArray();
		}

		internal static string Write(string dir, string name, string text)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>A GT Legends, BMW M3 Challenge or RACE log: a header, then one slot a driver.</summary>
		internal static string SimBinLog(string game, string time, int raceMode, string track, params string[] slots)
		{
			StringBuilder log = new StringBuilder("[Header]\nGame=" + game + "\nVersion=1.0\nTimeString=" + time + "\nRaceMode=" + raceMode +
				"\nScene=GAMEDATA\\LOCATIONS\\" + track + "\\" + track + ".TRK\nTrack Length=5000.0\n");
			for (int i = 0; i < slots.Length; i++)
				log.Append("[Slot" + i.ToString("000") + "]\n" + slots[i]);
			return log.ToString();
		}

		/// <summary>A slot of a SimBin log; raceTime is a time, DNF, or "" in a qualifying log.</summary>
		internal static string Slot(string driver, string car, string raceTime, params string[] laps)
		{
			string slot = "Driver=" + driver + "\nVehicle=" + car + "\nVehicleNumber=7\nLaps=" + laps.Length + "\nRaceTime=" + raceTime + "\n";
			double start = -1;
			for (int i = 0; i < laps.Length; i++)
			{
				slot += "Lap=(" + i + "," + start.ToString("0.000", CultureInfo.InvariantCulture) + "," + laps[i] + ")\n";
				start = (i == 0 ? 0 : start) + Lap.TimeStringToDouble(laps[i]);
			}
			return slot;
		}

		/// <summary>An rFactor (or ARCA) qualifying and race at Mills: Alice wins, Bob stops after a lap.</summary>
		private static GrandPrix RFactorGrandPrix(string converter, string root, string qualEnd, string raceEnd)
		{
			string dir = TestApp.TempDir();
			string qual = Write(dir, "mills_" + qualEnd, RFactorXml(root, "Qualify",
				XmlDriver("Alice", "<Lap>90.5</Lap>"), XmlDriver("Bob", "<Lap>91.0</Lap>")));
			string race = Write(dir, "mills_" + raceEnd, RFactorXml(root, "Race",
				XmlDriver("Bob", "<GridPos>2</GridPos><Laps>1</Laps><Lap et=\"0.0\">93.0</Lap><FinishStatus>DNF</FinishStatus>"),
				XmlDriver("Alice", "<GridPos>1</GridPos><Laps>2</Laps><Lap et=\"0.0\">92.0</Lap><Lap et=\"92.0\">91.0</Lap><FinishTime>183.0</FinishTime>")));
			return Assert.Single(Convert(converter, race, qual));
		}

		private static string RFactorXml(string root, string session, params string[] drivers)
		{
			return "<" + root + "><RaceResults><GameVersion>1.255</GameVersion><TimeString>2008/05/17 14:03:22</TimeString>" +
				"<TrackCourse>mills</TrackCourse><TrackLength>5793.0</TrackLength><Setting>Multiplayer</Setting><" + session + ">" +
				string.Concat(drivers) + "</" + session + "></RaceResults></" + root + ">";
		}

		private static string XmlDriver(string name, string rest)
		{
			return "<Driver><Name>" + name + "</Name><CarClass>F1</CarClass><CarType>Open</CarType><CarNumber>1</CarNumber><TeamName>Red</TeamName>" + rest + "</Driver>";
		}

		/// <summary>Writes the file XmlExporter.Export writes, without its save dialog.</summary>
		private static void Export(GrandPrix gp, string fileName)
		{
			XmlExporter exporter = new XmlExporter();
			typeof(XmlExporter).GetField("gp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exporter, gp);
			XmlWriter xml = XmlWriter.Create(fileName);
			xml.WriteStartElement("EventLog");
			xml.WriteAttributeString("formatVersion", "2.00");
			typeof(XmlExporter).GetMethod("WriteBody", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, new object[] { xml });
			xml.WriteEndElement();
			xml.Close();
		}
	}
}
