using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Brarelor
{
	/// <summary>
	/// This object encapsulates a list of Track objects that represents a single racing lap
	/// </summary>
	class TrackItem
	{
		internal List<Track> tracks;
		internal string title = "";

		internal TrackItem()
		{
			tracks = new List<Track>();
		}

		internal TrackItem( Track track )
		{
			tracks = new List<Track>();
			tracks.Add(track);
		}

		internal TrackItem( List<Track> tracks )
		{
			this.tracks = new List<Track>();
			this.tracks.AddRange(tracks);
		}

		public override string ToString()
		{
			// An empty title shows the first track's name; that needs at least one track, or the
			// index throws.
			if( title == "" )
			{
				return tracks[0].ToString();
			}
			else
			{
				// A non-empty title turns the item into a heading line rather than a lap entry.
				return "=== "+title+" ===================";
			}
		}
	}

}
