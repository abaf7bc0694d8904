/*
 * Track record with name, short name, length and country; tracks sort and display by name.
 * anyTrack is one shared entry with zero length and an empty country.
 */
using System;
using System.Diagnostics;

namespace Brarelor.WELVALIX {
  [DebuggerDisplay("{name}, {length}, {countryName}")]
  public class Track : IComparable {
    public string countryName;
    public double length;
    public string name;
    public string shortName;
    public string trackFile;

    static Track() {
      anyTrack = new Track("=== Any track ==============", "= any =", 0, "");
    }

    /// <summary>
    /// Three-letter country code, empty unless set; GrandPrixInfo.Track passes it to TrackInfo.
    /// </summary>
    public string countryAlpha3 = "";

    public Track(string name, string shortName, double length, string countryName) {
      this.name = name;
      this.shortName = shortName;
      this.length = length;
      this.countryName = countryName;
    }

    internal static Track anyTrack;

    /// <summary>
    /// Names are compared with the current culture's rules; obj must be a Track, anything else
    /// throws on the null cast result.
    /// </summary>
    public int CompareTo(object obj) {
      return name.CompareTo((obj as Track).name);
    }

    public override string ToString() {
      return name;
    }
  }
}
