/*
 * Holds one or more tracks as a list entry. An untitled entry shows its first track, and a titled
 * one shows as a heading. The list constructor copies the given tracks into a new list.
 */
using System;
using System.Collections.Generic;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// An element for tracks list
	/// </summary>
	class TrackItem
	{
		internal String title = "";
		internal List<Track> tracks;
		internal TrackItem()
		{
			tracks = new List<Track>();
		}
		internal TrackItem(Track track)
		{
			tracks = new List<Track>();
			tracks.Add(track);
		}
		internal TrackItem(List<Track> tracks)
		{
			this.tracks = new List<Track>();
			this.tracks.AddRange(tracks);
		}
		public override String ToString()
		{
			// An untitled item needs at least one track, since this reads tracks[0].
			if (title == "")
				return tracks[0].ToString();
			else
				return "=== " + title + " ===================";
		}
	}
}
