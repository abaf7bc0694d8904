/*
 * Holds a loaded championship: its grand prix results, the cars, drivers and tracks they refer to,
 * and three alias tables that map a real name to its other spellings. The constructor reads the
 * alias tables from text files under the user's application-data folder, and SaveAliases writes
 * them back in the same backtick format. The lookup methods return an existing Car or Driver, or
 * create and register a new one, so that repeated names share one object. EndUpdate has to run
 * after results are added, to rebuild the sorted driver, car and track lists.
 */
namespace Brarelor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;

    public class Championship
    {
        public List<Car> carItems;
        public Dictionary<string, Driver> driverDictionary;
        internal List<Driver> driverItems;
        public List<Track> trackItems;
        public List<GrandPrix> grandPrixItems;
        /// <summary>
        /// Each alias table maps a real name to the names it may appear under. Keys are unique, so
        /// a real name repeated in a file makes Dictionary.Add throw while loading.
        /// </summary>
        internal Dictionary<string, List<string>> driverAliases;
        internal Dictionary<string, List<string>> carAliases;
        internal Dictionary<string, List<string>> trackAliases;
        /// <summary>
        /// Ends with a backslash, so the file names are appended to it directly.
        /// </summary>
        private readonly string aliasesFolder;

        /// <summary>
        /// Position in grandPrixItems, which this code never reorders. An index outside 0..Count-1
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public GrandPrix this[int index]
        {
            get { return this.grandPrixItems[index]; }
        }

        public Championship()
        {
            this.aliasesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\FenbeTec\\Aliases\\";
            this.grandPrixItems = new List<GrandPrix>();
            this.trackItems = new List<Track>();
            this.carItems = new List<Car>();
            this.driverItems = new List<Driver>();
            this.driverDictionary = new Dictionary<string, Driver>();
            this.driverAliases = new Dictionary<string, List<string>>();
            this.carAliases = new Dictionary<string, List<string>>();
            this.trackAliases = new Dictionary<string, List<string>>();
            // Runs last, after all three dictionaries exist. StreamReader throws when a file is
            // absent, so construction needs all three alias files present.
            this.LoadAliases();
        }

        internal void EndUpdate()
        {
            // driverItems is a snapshot of driverDictionary. Drivers added later by
            // GetDriverByName appear in it only after the next EndUpdate.
            this.driverItems = new List<Driver>(this.driverDictionary.Values);
            this.driverItems.Sort();
            this.carItems.Sort();
            // Tracks are rebuilt from scratch out of the grand prix list, so a track with no race
            // drops out. The Contains test keeps one entry per track.
            this.trackItems.Clear();
            foreach (GrandPrix grandPrix in this.grandPrixItems)
            {
                if (!this.trackItems.Contains(grandPrix.track))
                {
                    this.trackItems.Add(grandPrix.track);
                }
            }
            this.trackItems.Sort();
        }

        private void LoadAliases()
        {
            this.LoadAliases(this.driverAliases, this.aliasesFolder + "DriverAliases.txt");
            this.LoadAliases(this.carAliases, this.aliasesFolder + "CarAliases.txt");
            this.LoadAliases(this.trackAliases, this.aliasesFolder + "TrackAliases.txt");
        }

        internal void SaveAliases()
        {
            this.SaveAliases(this.driverAliases, this.aliasesFolder + "DriverAliases.txt");
            this.SaveAliases(this.carAliases, this.aliasesFolder + "CarAliases.txt");
            this.SaveAliases(this.trackAliases, this.aliasesFolder + "TrackAliases.txt");
        }

        private void LoadAliases(Dictionary<string, List<string>> aliases, string fileName)
        {
            StreamReader sr = new StreamReader(fileName);
            // lineRegex needs a backticked real name followed by a colon, so blank lines and the
            // '#' header written by SaveAliases are skipped. Example: "`Foo`: `a`, `b`, " gives
            // real Foo and rest " `a`, `b`, ". entryRegex then finds a and b, and its optional
            // comma absorbs the trailing separators.
            Regex lineRegex = new Regex(@"^\s*`(?<real>.+)`\s*:(?<rest>.+)$");
            Regex entryRegex = new Regex(@"\s*`(?<alias>[^`]+)`\s*,?");
            while (sr.Peek() != -1)
            {
                string line = sr.ReadLine();
                Match lineMatch = lineRegex.Match(line);
                if (lineMatch.Success)
                {
                    string realName = lineMatch.Result("${real}");
                    string rest = lineMatch.Result("${rest}");
                    MatchCollection entryMatches = entryRegex.Matches(rest);
                    List<string> aliasList = new List<string>();
                    foreach (Match entryMatch in entryMatches)
                    {
                        string alias = entryMatch.Groups["alias"].Value;
                        aliasList.Add(alias);
                    }
                    // A line that ends right at the colon fails the match, because rest needs at
                    // least one character. A rest made only of spaces gives an empty alias list.
                    aliases.Add(realName, aliasList);
                }
            }
            sr.Close();
        }

        private void SaveAliases(Dictionary<string, List<string>> aliases, string fileName)
        {
            // StreamWriter with a path replaces any existing file.
            StreamWriter sw = new StreamWriter(fileName);
            // The header begins with '#', so LoadAliases ignores it. Every alias, the last one
            // included, is followed by ", ", which entryRegex accepts.
            sw.WriteLine("#`Real name`: `alias1`, `alias2`, `alias3`, ...., `aliasN`,");
            foreach (string item in aliases.Keys)
            {
                sw.Write("`" + item + "`: ");
                foreach (string alias in aliases[item])
                {
                    sw.Write("`" + alias + "`, ");
                }
                sw.WriteLine();
            }
            sw.Close();
        }

        public Car GetCarByName(string carName, string carShortName, string carClass)
        {
            // realName starts as carName and becomes the key whose alias list holds carName,
            // compared ignoring case.
            string realName = carName;
            foreach(string name in DB.championship.carAliases.Keys)
            {
                // Both tests must hold, so this ends the scan only when carName is exactly a key.
                if (String.Equals(name, carName, StringComparison.InvariantCultureIgnoreCase) && name == carName)
                {
                    break; 
                }
                foreach(string alias in DB.championship.carAliases[name])
                {
                    if (String.Equals(alias, carName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        realName = name;
                        break;
                    }
                }
            }
            // Cars are matched by short name alone, ignoring case. The resolved real name and the
            // class are used only when a new Car has to be created.
            int index;
            for (index = 0; index < this.carItems.Count; index++)
            {
                if (string.Compare(this.carItems[index].shortName, carShortName, true) == 0)
                {
                    return this.carItems[index];
                }
            }
            Car item = new Car(realName, carShortName, carClass);
            this.carItems.Add(item);
            return item;
        }

        /// <summary>
        /// Uses the same short-name search as GetCarByName. An unmatched name becomes a new Car
        /// whose name equals its short name and whose class is "unknown".
        /// </summary>
        public Car GetCarByShortName(string carShortName)
        {
            int index;
            for (index = 0; index < this.carItems.Count; index++)
            {
                if (string.Compare(this.carItems[index].shortName, carShortName, true) == 0)
                {
                    return this.carItems[index];
                }
            }
            Car item = new Car(carShortName, carShortName, "unknown");
            this.carItems.Add(item);
            return item;
        }

        /// <summary>
        /// Alias matching here is exact and case-sensitive, unlike the car lookup. The name is
        /// resolved to its real name before the dictionary lookup, so every alias returns the same
        /// Driver. For example, alias "rn" listed under "Real Name" and "Real Name" itself both
        /// give the Driver keyed "Real Name".
        /// </summary>
        public Driver GetDriverByName(string driverName)
        {
            string realName = driverName;
            foreach (string name in DB.championship.driverAliases.Keys)
            {
                if (name == driverName)
                {
                    break;
                }
                foreach (string alias in DB.championship.driverAliases[name])
                {
                    if (alias == driverName)
                    {
                        realName = name;
                        break;
                    }
                }
            }
            
            if(this.driverDictionary.ContainsKey(realName))
            {
                return this.driverDictionary[realName];
            }
            Driver driver = new Driver(realName);
            this.driverDictionary.Add(realName, driver);
            return driver;
        }
    }
}
