/*
 * Holds the program's shared static state: the loaded championship, the item lists shown in
 * selectors, and the UI list and combo boxes registered for refreshing. FillLists rebuilds the
 * car, driver, track and simulator lists from championship and pushes them into every registered
 * control, clearing each control's items first. The static constructor loads the lap labels once,
 * on first use of DB.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Brarelor.WELVALIX;

namespace Brarelor
{
	public static class DB
	{
		// Set first: championship, filteredChampionship and options read it as they are built.
		internal static string rootDirectory = Path.GetDirectoryName(Application.ExecutablePath);
		internal static Championship championship = new Championship();
		internal static Championship filteredChampionship = new Championship();
		internal static List<TrackItem> trackList = new List<TrackItem>();
		internal static List<CarItem> carList = new List<CarItem>();
		internal static List<Driver> driverList = new List<Driver>();
		internal static List<ListBox> listBoxesCars = new List<ListBox>();
		internal static List<ListBox> listBoxesDrivers = new List<ListBox>();
		internal static List<ListBox> listBoxesTracks = new List<ListBox>();
		internal static List<ComboBox> comboboxesSimulators = new List<ComboBox>();
		internal static Color[] alternateRowColors = new Color[]{Color.White, Color.WhiteSmoke};
		internal static Options options = Options.LoadOptions();
		internal static List<string> gamesPaths = new List<string>();
		internal static string STRING_LapLabelCut = "Cut";
		internal static string STRING_LapLabelPit = "Pit";
		internal static List<string> lapLabels;

		static DB()
		{
			// Runs after all the field initializers above, so options and championship already
			// exist when lap labels load.
			LoadLapLabels();
		}

		internal static void LoadLapLabels()
		{
			lapLabels = new List<string>();
			// The relative path is resolved against the process's current directory, not
			// rootDirectory.
			if (File.Exists("LapLabels.txt"))
			{
				using (StreamReader sr = new StreamReader("LapLabels.txt"))
				{
					// Splitting on '\n' and then trimming each line also strips the '\r' from CRLF
					// files.
					string[] lines = sr.ReadToEnd().Split('\n');
					foreach (string line in lines)
					{
						string l = line.Trim();
						if (l.Length == 0 || l.StartsWith("#"))
							continue;

						// A line containing a placeholder overrides the default label. For
						// example, "Box {pit}" sets the pit label to "Box". A later line with the
						// same placeholder wins. All other lines become general lap labels.
						if (l.Contains("{pit}"))
							STRING_LapLabelPit = l.Replace("{pit}", "").Trim();
						else if (l.Contains("{cut}"))
							STRING_LapLabelCut = l.Replace("{cut}", "").Trim();
						else
							lapLabels.Add(l);
					}
				}
			}
		}

		internal static void FillLists()
		{
			FillCarLists();
			FillDriverLists();
			FillTrackLists();
			FillSimulatorLists();
		}

		private static void FillSimulatorLists()
		{
			foreach (ComboBox cb in comboboxesSimulators)
			{
				cb.Items.Clear();
				List<string> games = new List<string>();
				// The blank entry lets a combo box offer "no game"; as the empty string, it sorts
				// to the top.
				games.Add("");

				foreach (GrandPrix gp in championship.grandPrixItems)
				{
					if (!games.Contains(gp.game))
						games.Add(gp.game);
				}
				games.Sort();
				cb.Items.AddRange(games.ToArray());
			}

		}

		private static void FillCarLists()
		{
			carList.Clear();
			// The first item aggregates every car, or is built empty when the championship has no
			// cars.
			CarItem anyCar = championship.carItems.Count > 0 ? new CarItem(championship.carItems) : new CarItem();
			anyCar.title = "Any car/class";
			carList.Add(anyCar);
			Dictionary<string, List<Car>> classes = new Dictionary<string, List<Car>>();
			for (int i = 0; i < championship.carItems.Count; i++)
			{
				if (!classes.ContainsKey(championship.carItems[i].carClass))
				{
					List<Car> classList = new List<Car>();
					classList.Add(championship.carItems[i]);
					classes.Add(championship.carItems[i].carClass, classList);
				}
				else
					classes[championship.carItems[i].carClass].Add(championship.carItems[i]);
			}

			// Classes are listed in sorted key order, and each class item is followed by its own
			// sorted cars. An empty class name sorts first and is shown as "Unknown class".
			List<string> keys = new List<string>(classes.Keys);
			keys.Sort();

			for (int j = 0; j < keys.Count; j++)
			{
				List<Car> carsInClass = classes[keys[j]];
				carsInClass.Sort();
				CarItem avgCar = new CarItem(carsInClass);
				avgCar.title = keys[j];
				if (avgCar.title == "")
					avgCar.title = "Unknown class";

				carList.Add(avgCar);
				for (int k = 0; k < carsInClass.Count; k++)
				{
					// Each car is wrapped in its own CarItem, so it can be picked individually
					// under its class header.
					carList.Add(new CarItem(carsInClass[k]));
				}
			}

			foreach (ListBox lb in listBoxesCars)
			{
				lb.Items.Clear();
				lb.Items.AddRange(carList.ToArray());
			}
		}

		private static void FillTrackLists()
		{
			trackList.Clear();
			TrackItem anyTrack = championship.trackItems.Count > 0 ? new TrackItem(championship.trackItems) : new TrackItem();
			anyTrack.title = "Any track";
			trackList.Add(anyTrack);
			// Groups tracks by name: the first track with a name creates the TrackItem, and later
			// tracks with the same name are appended to its tracks list. The grouped items are
			// added without sorting.
			Dictionary<string, TrackItem> tracks = new Dictionary<string, TrackItem>();
			foreach (Track track in championship.trackItems)
			{
				if (tracks.ContainsKey(track.name))
					tracks[track.name].tracks.Add(track);
				else
				{
					TrackItem newTrack = new TrackItem(track);
					tracks.Add(track.name, newTrack);
				}
			}
			trackList.AddRange(tracks.Values);

			foreach (ListBox lb in listBoxesTracks)
			{
				lb.Items.Clear();
				lb.Items.AddRange(trackList.ToArray());
			}
		}

		internal static void FillDriverLists()
		{
			driverList.Clear();
			List<Driver> mainDrivers = new List<Driver>();
			// options.nicks holds ';'-separated names, and blank parts are skipped. For example,
			// "Bob; Al;" gives Bob and Al, which are then sorted.
			foreach (string nick in options.nicks.Split(';'))
			{
				if (nick.Trim() != "")
					mainDrivers.Add(championship.GetDriverByName(nick.Trim()));
			}

			mainDrivers.Sort();
			driverList.AddRange(mainDrivers);
			// The resulting order is sorted main drivers, then the "any driver" entry, then every
			// remaining non-bot driver in championship order.
			driverList.Add(Driver.anyDriver);

			foreach (Driver driver in championship.driverItems)
			{
				// The Contains check stops a main driver from appearing twice.
				if (driver.humanity != Humanity.Bot && !mainDrivers.Contains(driver))
					driverList.Add(driver);
			}

			for (int i = 0; i < listBoxesDrivers.Count; i++)
			{
				listBoxesDrivers[i].Items.Clear();
				listBoxesDrivers[i].Items.AddRange(driverList.ToArray());
			}
		}
	}
}
