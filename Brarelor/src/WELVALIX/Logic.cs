/*
 * Queries the championship loaded in DB. One query lists grand prix events where a chosen car and
 * driver took part on chosen tracks. The other builds best-lap tables for each track. Both test
 * membership through the IsIn helpers, where a list containing Track.anyTrack or Driver.anyDriver
 * matches everything, and GetTrackRecords passes each candidate lap to CheckLap, which edits that
 * track's list in place.
 */
using System;
using System.Collections.Generic;

namespace Brarelor.WELVALIX
{
    internal static class Logic
    {
        internal static bool IsInTrackList(Track track, List<Track> tracks)
        {
            if (tracks.Contains(Track.anyTrack))
            {
                return true;
            }
            return tracks.Contains(track);
        }

        internal static bool IsInDriverList(Driver driver, List<Driver> drivers)
        {
            if (drivers.Contains(Driver.anyDriver))
            {
                return true;
            }
            return drivers.Contains(driver);  
        }

        /// <summary>
        /// Unlike the track and driver checks, cars have no wildcard entry, so every wanted car
        /// must be listed.
        /// </summary>
        internal static bool IsInCarList(Car car, List<Car> cars)
        {
            return cars.Contains(car);
        }

        /// <summary>
        /// Returns an empty list when any filter is null or empty. Otherwise an event is added
        /// once, as soon as one of its competitors matches both the car and driver lists.
        /// </summary>
        internal static List<GrandPrix> GetRacesByTrackCarDriver(List<Track> tracks, List<Car> cars, List<Driver> drivers)
        {
            List<GrandPrix> result = new List<GrandPrix>();

            if (tracks == null | cars == null | drivers == null)
			{
				return result;
			}

			if (tracks.Count == 0 | cars.Count == 0 | drivers.Count == 0)
			{
				return result;
			}

            for (int i = 0; i < DB.championship.grandPrixItems.Count; i++) 
			{
				if (!IsInTrackList(DB.championship[i].track, tracks))
				{
					continue;
				}
				GrandPrix gp = DB.championship.grandPrixItems[i];
				// Events that have a previousGrandPrix are skipped, so only events without one are
				// returned.
				if (gp.previousGrandPrix != null)
				{
					continue;
				}
				for (int j = 0; j < gp.competitorsCount; j++) 
				{
					Competitor competitor = gp[j];
					if (!IsInCarList(competitor.car, cars))
					{
						continue;
					}
					if (!IsInDriverList(competitor.driver, drivers))
					{
						continue;
					}
					if (result.Contains(gp))
					{
                        continue;
					}
                    result.Add(gp);
                    // a matching competitor was found
                    break;
				}
            }
            return result;
        }

        /// <summary>
        /// Keeps a leaderboard keyed by driver (ByDriver) or by car (any other grouping). A lap for
        /// a key already present replaces the stored lap only if it is strictly faster. A lap for a
        /// new key is appended while the list is shorter than maxLaps, and a maxLaps of 0 means no
        /// limit.
        /// </summary>
        private static void CheckLap(Lap lap, List<Lap> laps, int maxLaps, RecordsGrouping grouping)
        {
            Lap temp;
            if (grouping == RecordsGrouping.ByDriver)
            {
                temp = null;
                foreach (Lap item in laps)
                {
                    Lap lap0 = item;
                    if (lap0.competitor.driver == lap.competitor.driver)
                    {
                        temp = lap0;
                        break;
                    }
                }
                if (temp != null)
                {
                    if (lap.time < temp.time)
                    {
                        laps.Remove(temp);
                        laps.Add(lap);
                    }
                }
                else
                {
                    if (laps.Count < maxLaps | maxLaps == 0)
                    {
                        laps.Add(lap);
                    }
                    else
                    {
                        // Once the list is full, it is sorted with Lap.CompareByTime and the new
                        // lap takes the place of laps[0] unless it is slower than laps[0]; an
                        // equal time still replaces it.
                        laps.Sort(Lap.CompareByTime);
                        if (lap.time > laps[0].time)
                        {
                            return;
                        }
                        laps.RemoveAt(0);
                        laps.Add(lap);        
                    }
                }
            }
            else
            {
                temp = null;
                foreach (Lap item in laps)
                {
                    Lap lap0 = item;
                    if (lap0.competitor.car == lap.competitor.car)
                    {
                        temp = lap0;
                        break;
                    }
                }
                if (temp != null)
                {
                    if (lap.time < temp.time)
                    {
                        laps.Remove(temp);
                        laps.Add(lap);
                    }
                }
                else
                {
                    if (laps.Count < maxLaps | maxLaps == 0)
                    {
                        laps.Add(lap);
                    }
                    else
                    {
                        laps.Sort(Lap.CompareByTime);
                        if (lap.time > laps[0].time)
                        {
                            return;
                        }
                        laps.RemoveAt(0);
                        laps.Add(lap);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one list for each track in DB.trackList, keyed by the track's ToString text, so
        /// a track with no matching laps still appears with an empty list.
        /// </summary>
        internal static Dictionary<string, List<Lap>> GetTrackRecords(List<Car> cars, List<Driver> drivers, int laptimesPerTrack, RecordsGrouping grouping)
        {
            Dictionary<string, List<Lap>> result = new Dictionary<string, List<Lap>>();
			foreach (TrackItem item in DB.trackList)
			{
                result.Add(item.ToString(), new List<Lap>());
			}

			for (int i = 0; i < DB.championship.grandPrixItems.Count; i++) 
			{
				GrandPrix gp = DB.championship[i];
				// Fastest laps are read below, so missing additional information is computed here;
				// Debug.Fail only halts debug builds to flag it.
				if (!gp.additionalInfoIsCalculated)
				{
                    System.Diagnostics.Debug.Fail("gp.additionalInfoIsCalculated == false");
					gp.CalculateAdditionalInformation();
				}
				// The key must match a TrackItem's text seeded above, or the dictionary indexer
				// throws KeyNotFoundException.
				List<Lap> laps = result[gp.track.ToString()];
				for (int j = 0; j < gp.competitorsCount; j++) 
				{
					Competitor competitor = gp[j];
					// Bot drivers never enter the records, whatever the driver filter contains.
					if (competitor.driver.humanity == Humanity.Bot)
					{
						continue;
					}
					if (!IsInCarList(competitor.car, cars))
					{
						continue;
					}
					if (!IsInDriverList(competitor.driver, drivers))
					{
						continue;
					}
					// Both the qualifying and race fastest laps compete, so for a given key the
					// faster of the two is kept.
					if (competitor.qualFastestLap != null)
					{
						CheckLap(competitor.qualFastestLap, laps, laptimesPerTrack, grouping);
					}
					if (competitor.raceFastestLap != null)
					{
						CheckLap(competitor.raceFastestLap, laps, laptimesPerTrack, grouping);
					}
				}
			}

            return result;
        }
    }
}
