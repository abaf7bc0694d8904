/*
 * Holds an imported season: grand prix, tracks, cars and drivers, plus three alias tables mapping
 * a real name to the names it appears under in logs. The alias tables are read from the Aliases
 * folder under DB.rootDirectory when the object is built and written back by SaveAliases. During
 * import, GetCarByName, GetCarByShortName and GetDriverByName return an existing entry or create
 * and register a new one, and EndUpdate then rebuilds the sorted driver list and the track list
 * from the grand prix.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace Brarelor.WELVALIX {
  public class Championship {
    private readonly string aliasesFolder;
    public List<Car> carItems;
    /// <summary>
    /// Each alias table maps a real name to its aliases, one line of an alias file per real name.
    /// </summary>
    internal Dictionary<string, List<string>> carAliases;
    internal Dictionary<string, List<string>> driverAliases;
    /// <summary>
    /// Drivers keyed by their resolved real name; driverItems is only a sorted copy made from it by
    /// EndUpdate.
    /// </summary>
    public Dictionary<string, Driver> driverDictionary;
    internal List<Driver> driverItems;
    public List<GrandPrix> grandPrixItems;
    internal Dictionary<string, List<string>> trackAliases;
    public List<Track> trackItems;

    public Championship() {
      aliasesFolder = DB.rootDirectory + "\\Aliases";
      grandPrixItems = new List<GrandPrix>();
      trackItems = new List<Track>();
      carItems = new List<Car>();
      driverItems = new List<Driver>();
      driverDictionary = new Dictionary<string, Driver>();
      driverAliases = new Dictionary<string, List<string>>();
      carAliases = new Dictionary<string, List<string>>();
      trackAliases = new Dictionary<string, List<string>>();
      LoadAliases();
    }

    public GrandPrix this[int index] {
      get { return grandPrixItems[index]; }
    }

    /// <summary>
    /// Called once import is done: drivers are copied out of the dictionary and sorted, and the
    /// track list is rebuilt as the distinct tracks the grand prix use, sorted by name.
    /// </summary>
    internal void EndUpdate() {
      driverItems = new List<Driver>(driverDictionary.Values);
      driverItems.Sort();

      carItems.Sort();

      trackItems.Clear();
      foreach (GrandPrix grandPrix in grandPrixItems) {
        if (!trackItems.Contains(grandPrix.track)) trackItems.Add(grandPrix.track);
      }
      trackItems.Sort();
    }

    private void LoadAliases() {
      LoadAliases(driverAliases, aliasesFolder + "\\DriverAliases.txt");
      LoadAliases(carAliases, aliasesFolder + "\\CarAliases.txt");
      LoadAliases(trackAliases, aliasesFolder + "\\TrackAliases.txt");
    }

    internal void SaveAliases() {
      SaveAliases(driverAliases, aliasesFolder + "\\DriverAliases.txt");
      SaveAliases(carAliases, aliasesFolder + "\\CarAliases.txt");
      SaveAliases(trackAliases, aliasesFolder + "\\TrackAliases.txt");
    }

    /// <summary>
    /// A line must read `Real`: `a1`, `a2`, to count; other lines, such as the '#' header
    /// SaveAliases writes, are skipped. A missing file makes the constructor throw, and a real name
    /// listed twice makes Dictionary.Add throw.
    /// </summary>
    private void LoadAliases(Dictionary<string, List<string>> aliases, string fileName) {
      StreamReader sr = new StreamReader(fileName);

      Regex lineRegex = new Regex(@"^\s*`(?<real>.+)`\s*:(?<rest>.+)$");
      // Aliases are the backtick-quoted names in the rest of the line, each optionally followed by
      // a comma; e.g. " `a`, `b`," yields a and b.
      Regex nameRegex = new Regex(@"\s*`(?<alias>[^`]+)`\s*,?");

      while (!(sr.Peek() == -1)) {
        string line = sr.ReadLine();
        Match lineMatch = lineRegex.Match(line);
        if (!lineMatch.Success) continue;
        string realName = lineMatch.Result("${real}");
        string rest = lineMatch.Result("${rest}");
        MatchCollection namesMatches = nameRegex.Matches(rest);
        List<string> namesList = new List<string>();
        foreach (Match nameMatch in namesMatches) {
          string alias = nameMatch.Groups["alias"].Value;
          namesList.Add(alias);
        }
        aliases.Add(realName, namesList);
      }

      sr.Close();
    }

    /// <summary>
    /// Writes the format LoadAliases reads, a header line and then each real name with its aliases,
    /// each alias followed by a comma; the file is overwritten.
    /// </summary>
    private void SaveAliases(Dictionary<string, List<string>> aliases, string fileName) {
      StreamWriter sw = new StreamWriter(fileName);
      sw.WriteLine("#`Real name`: `alias1`, `alias2`, `alias3`, ...., `aliasN`,");
      foreach (string name in aliases.Keys) {
        sw.Write("`" + name + "`: ");
        foreach (string alias in aliases[name]) {
          sw.Write("`" + alias + "`, ");
        }
        sw.WriteLine();
      }
      sw.Close();
    }

    public Car GetCarByName(string carName, string carShortName, string carClass) {
      string realName = carName;
      // Resolves carName to a real name through DB.championship's car aliases, ignoring case for
      // alias matches; the scan stops at a key equal to carName exactly. The real name only names
      // a newly made Car, since an existing car is found by short name alone, case-insensitively.
      foreach (string r in DB.championship.carAliases.Keys) {
        if (string.Equals(r, carName, System.StringComparison.InvariantCultureIgnoreCase) &&
            r == carName) break;
        foreach (string alias in DB.championship.carAliases[r]) {
          if (string.Equals(alias, carName, System.StringComparison.InvariantCultureIgnoreCase)) {
            realName = r;
            break;
          }
        }
      }
      for (int i = 0; i < carItems.Count; i++) {
        if (string.Compare(carItems[i].shortName, carShortName, true) == 0) {
          return carItems[i];
        }
      }

      Car res = new Car(realName, carShortName, carClass);
      carItems.Add(res);
      return res;
    }

    public Car GetCarByShortName(string carShortName) {
      for (int n = 0; n < carItems.Count; n++) {
        if (string.Compare(carItems[n].shortName, carShortName, true) == 0) {
          return carItems[n];
        }
      }
      // An unknown short name creates a car named after it, with class "unknown".
      Car res = new Car(carShortName, carShortName, "unknown");
      carItems.Add(res);
      return res;
    }

    public Driver GetDriverByName(string driverName) {
      string realName = driverName;
      // Same resolution as for cars but case-sensitive: a key equal to driverName stops the scan,
      // an alias match maps to its real name. The driver is then found or created under that real
      // name, so logs using different aliases share one Driver.
      foreach (string r in DB.championship.driverAliases.Keys) {
        if (r == driverName) break;
        foreach (string alias in DB.championship.driverAliases[r]) {
          if (alias == driverName) {
            realName = r;
            break;
          }
        }
      }

      if (driverDictionary.ContainsKey(realName)) return driverDictionary[realName];

      Driver res = new Driver(realName);
      driverDictionary.Add(realName, res);
      return res;
    }
  }
}
