/*
 * Answers record and race-history queries over the championship held in DB. The membership helpers
 * decide whether a track, driver or car passes a filter list. GetRacesByTrackCarDriver uses them
 * to pick grand prix entries, and GetTrackRecords uses them to build a lap table per track. Inside
 * GetTrackRecords, CheckLap merges each candidate lap into that track's list.
 */
using System;
using System.Collections.Generic;

namespace Brarelor
{
    static class Logic
    {
        /// <summary>
        /// A list containing the Track.anyTrack sentinel matches every track; otherwise the track
        /// itself must be in the list.
        /// </summary>
        internal static bool IsInTrackList(Track track, List<Track> tracks)
        {
            if (tracks.Contains(Track.anyTrack))
                return true;
            else
                return tracks.Contains(track);
        }

        /// <summary>
        /// A list containing the Driver.anyDriver sentinel matches every driver; otherwise the
        /// driver itself must be in the list.
        /// </summary>
        internal static bool IsInDriverList(Driver driver, List<Driver> drivers)
        {
            if (drivers.Contains(Driver.anyDriver))
                return true;
            else
                return drivers.Contains(driver);
        }

        /// <summary>
        /// Unlike tracks and drivers, cars have no wildcard entry here, so only cars actually
        /// present in the list match.
        /// </summary>
        internal static bool IsInCarList(Car car, List<Car> cars)
        {
            return cars.Contains(car);
        }

        internal static List<GrandPrix> GetRacesByTrackCarDriver(List<Track> tracks, List<Car> cars, List<Driver> drivers)
        {
            List<GrandPrix> races = new List<GrandPrix>();
            // Null or empty filters give an empty result rather than throwing or matching
            // everything.
            if (tracks == null || cars == null || drivers == null)
                return races;
            if (tracks.Count == 0 || cars.Count == 0 || drivers.Count == 0)
                return races;
            for (int i = 0; i < DB.championship.grandPrixItems.Count; i++)
            {
                if (Logic.IsInTrackList(DB.championship[i].track, tracks))
                {
                    GrandPrix grandprix = DB.championship.grandPrixItems[i];
                    // Entries with a previousGrandPrix set are skipped, so only those without one
                    // are reported.
                    if (grandprix.previousGrandPrix == null) // фильтрация "дожадей"
                    {
                        for (int j = 0; j < grandprix.competitorsCount; j++)
                        {
                            // A race qualifies once any single competitor matches both the car and
                            // the driver filter; the Contains check keeps it from being added
                            // again for further matching competitors.
                            if (Logic.IsInCarList(grandprix[j].car, cars) &&
                                Logic.IsInDriverList(grandprix[j].driver, drivers))
                                if (!races.Contains(grandprix))
                                    races.Add(grandprix);
                        }
                    }
                }
            }
            return races;
        }

        /// <summary>
        /// Keeps at most one lap per driver (PerDriver) or per car (any other grouping) in laps,
        /// and caps the list at maxLaps, where 0 means no cap.
        /// </summary>
        private static void CheckLap(Lap lap, List<Lap> laps, int maxLaps, RecordsGrouping grouping)
        {
            Lap _lap;
            if (grouping == RecordsGrouping.PerDriver) 
            {
                _lap = null;
                foreach (Lap item in laps)
                {
                    if (item.competitor.driver == lap.competitor.driver)
                    {
                        _lap = item; break;
                    }
                }
                if (_lap != null)
                {
                    // An existing lap for the same driver or car is replaced only by a strictly
                    // faster one; equal times keep the old lap.
                    if (lap.time < _lap.time)
                    {
                        laps.Remove(_lap);
                        laps.Add(lap);
                    }
                }
                else
                {
                    if (laps.Count < maxLaps || maxLaps == 0)
                        laps.Add(lap);
                    else
                    {
                        // With the list full, it is sorted by Lap.CompareByTime and the new lap
                        // takes the place of entry 0 unless it is slower. For example, with
                        // maxLaps 3 and laps[0].time 80, a lap of 79 or 80 replaces it and a lap
                        // of 81 is dropped.
                        laps.Sort(Lap.CompareByTime);
                        if (lap.time > laps[0].time)
                            return;
                        laps.RemoveAt(0);
                        laps.Add(lap);
                    }
                }
            }
            else
            {
                _lap = null;
                foreach (Lap item in laps)
                {
                    if (item.competitor.car == lap.competitor.car)
                    {
                        _lap = item; break;
                    }
                }
                if (_lap != null)
                {
                    if (lap.time < _lap.time)
                    {
                        laps.Remove(_lap);
                        laps.Add(lap);
                    }
                }
                else
                {
                    if (laps.Count < maxLaps || maxLaps == 0)
                        laps.Add(lap);
                    else
                    {
                        laps.Sort(Lap.CompareByTime);
                        if (lap.time > laps[0].time)
                            return;
                        laps.RemoveAt(0);
                        laps.Add(lap);
                    }
                }
            }
        }

        private class TrackTimeInfo
        {
            internal int lapsCount;
            internal double timeSum;
        }

        /// <summary>
        /// Returns one lap list per track, keyed by the track's ToString text.
        /// </summary>
        internal static Dictionary<string, List<Lap>> GetTrackRecords(List<Car> cars, List<Driver> drivers,
            int laptimesPerTrack, RecordsGrouping grouping)
        {
            Dictionary<string, List<Lap>> trackRecords = new Dictionary<string, List<Lap>>();
            Dictionary<string, TrackTimeInfo> trackItemsInfo = new Dictionary<string, TrackTimeInfo>();
            foreach (TrackItem trackItem in DB.trackList)
            {
                // Every listed track gets an empty list up front, so tracks with no qualifying
                // laps still appear. Two tracks with the same ToString text would make Add throw.
                trackRecords.Add(trackItem.ToString(), new List<Lap>());
                trackItemsInfo.Add(trackItem.ToString(), new TrackTimeInfo());
            }            
            for (int i = 0; i < DB.championship.grandPrixItems.Count; i++)
            {
                GrandPrix race = DB.championship[i];
                // Additional information is calculated on demand before qualFastestLap and
                // raceFastestLap are read.
                if (!race.additionalInfoIsCalculated)
                    race.CalculateAdditionalInformation();
                // The race's track text must match a key filled above, or the indexer throws.
                List<Lap> laps = trackRecords[race.track.ToString()];                
                for (int j = 0; j < race.competitorsCount; j++)
                {
                    if (race[j].driver.humanity == Humanity.Bot) // NOTE: ignoring race records for bots, as they not real
                        continue;
                    // The non-short-circuit & evaluates both filters, with the same result as &&.
                    if (Logic.IsInCarList(race[j].car, cars) & Logic.IsInDriverList(race[j].driver, drivers))
                    {
                        // Qualifying and race fastest laps go into the same list, so one
                        // competitor's two laps compete for a single per-driver or per-car slot.
                        if (race[j].qualFastestLap != null)
                            CheckLap(race[j].qualFastestLap, laps, laptimesPerTrack, grouping);
                        if (race[j].raceFastestLap != null)
                            CheckLap(race[j].raceFastestLap, laps, laptimesPerTrack, grouping);
                    }
                }
            }
            return trackRecords;
        }


    }
}
