/*
 * Describes a track by name, short name, length, country name and country code, plus a track file.
 * Tracks sort by full name, and a shared anyTrack entry with a banner-style name stands for "any
 * track" in lists.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Editors;

namespace Brarelor
{
    [DebuggerDisplay("{name}, {length}, {countryName}")]
    public class Track : IComparable
    {
        public String name;
        public String shortName;
        public Double length;
        public String countryName;
        public string countryAlpha3 = "";
        public String trackFile;

        internal static Track anyTrack;
        
        
        public Track(String name, String shortName, Double length, String countryName)
        {
            this.name = name;
            this.shortName = shortName;
            this.length = length;
            this.countryName = countryName;
        }

        public override string ToString()
        {
            return name;
        }
        public int CompareTo(object obj)
        {
            // An argument that is not a Track becomes null through "as", so this throws. A null
            // name on either track also throws.
            return name.CompareTo((obj as Track).name);
        }

        /// <summary>
        /// The static constructor creates anyTrack before any member of Track is first used.
        /// </summary>
        static Track()
        {
            anyTrack = new Track("=== Any track ==============", "= any =", 0, "");
        }
    }
}
