/*
 * Computes career figures for one driver from a championship's grands prix, filtered by simulator,
 * track list, car list and race date range. The constructor walks every grand prix, finds the
 * driver's first entry in its competitor list and accumulates counts, laps, distance and position
 * sums, then turns the sums into averages. A competitor's position is taken as its index in the
 * grand prix's competitor list or qualification positions, plus one. GetLapsNumber separately
 * totals a driver's laps for one car and track.
 */
using System.Collections.Generic;
using System;

namespace Brarelor.WELVALIX
{
	internal class Statistics
	{

		internal readonly int totalGrandsPrix;

		/// <summary>
		/// 200 acts as "no result yet"; it stays 200 when the driver finished no race, or completed
		/// no qualification, in the filtered set.
		/// </summary>
		internal readonly int bestFinishPosition = 200;
		internal readonly int bestQualificationPosition = 200;

		/// <summary>
		/// Sum of positions during the loop, divided at the end; for finishes of 1st and 4th this
		/// gives (1 + 4) / 2 = 2.5, and 0.0 when there are none.
		/// </summary>
		internal readonly double averageFinishPosition;
		internal readonly double averageQualificationPosition;


		internal readonly int totalWins;
		internal readonly int totalPoles;
		internal readonly int totalFastestLaps;
		internal readonly int totalTop5;
		internal readonly int totalTop10;

		internal readonly double distanceTraveled;

		internal readonly int totalLaps;

		internal readonly int totalOvertakes;
		internal readonly int DNFs;

		internal Driver driver;
		internal Car car;
		internal Track Track;

		internal GroupStatisticsBy grouping;

		/// <summary>
		/// An empty simulator string matches every game; the date test uses only the calendar date
		/// of the race start, inclusive at both ends.
		/// </summary>
		public Statistics(Championship championship, Driver driver, List<Track> tracks, List<Car> cars, DateTime since, DateTime until, String simulator)
		{
			int finishedRacesNumber = 0;
			int completedQualificationsNumber = 0;

			this.driver = driver;

			foreach (GrandPrix grandPrix in championship.grandPrixItems)
			{
				if (grandPrix.game != simulator && simulator != "") continue;
				if (!tracks.Contains(grandPrix.track)) continue;

				DateTime date = grandPrix.race.start.Date;
				if (date < since || date > until) continue;

				foreach (Competitor competitor in grandPrix.competitorItems)
				{
					// Only the driver's first entry in each grand prix counts, because every path
					// through the body ends in break.
					if (competitor.driver != driver) continue;
					// If that entry's car is not in the list, the whole grand prix is skipped
					// rather than searching further entries.
					if (!cars.Contains(competitor.car)) break;
					totalGrandsPrix++;

					// Laps count real race laps, while the distance below multiplies track length
					// by the number of recorded race lap items.
					totalLaps += competitor.qualLapItems.Count + competitor.raceRealLapsCount;

					if (grandPrix.qualification.polePosition != null &&
						grandPrix.qualification.polePosition.driver == driver)
					{
						totalPoles++;
					}

					if (grandPrix.race.winner != null && 
						grandPrix.race.winner.driver == driver)
					{
						totalWins++;
					}

					if (grandPrix.race.fastestLap != null &&
						grandPrix.race.fastestLap.competitor.driver == driver)
					{
						totalFastestLaps++;
					}

					// For example, a track length of 5 with 10 qualifying and 50 race laps adds 5
					// × 60 = 300, in the track's own length unit.
					distanceTraveled += grandPrix.track.length * (competitor.qualLapItems.Count + competitor.raceLapItems.Count);

					totalOvertakes += competitor.overtakes;

					if (!competitor.didFinish)
					{
						DNFs++;
					}
					else
					{
						int position = grandPrix.competitorItems.IndexOf(competitor);

						if (position + 1 < bestFinishPosition)
							bestFinishPosition = grandPrix.competitorItems.IndexOf(competitor) + 1;

						if (position + 1 <= 5) totalTop5++;
						if (position + 1 <= 10) totalTop10++;

						averageFinishPosition += grandPrix.competitorItems.IndexOf(competitor) + 1;
						finishedRacesNumber++;
					}

					// Qualifying position is counted only when the competitor set at least one
					// qualifying lap.
					if (competitor.qualLapItems.Count > 0)
					{
						if (grandPrix.qualification.positions.IndexOf(competitor) + 1 < bestQualificationPosition)
							bestQualificationPosition = grandPrix.qualification.positions.IndexOf(competitor) + 1;

						averageQualificationPosition += grandPrix.qualification.positions.IndexOf(competitor) + 1;
						completedQualificationsNumber++;
					}

					break;
				}
			}

			if (finishedRacesNumber > 0) 
				averageFinishPosition /= finishedRacesNumber;
			else
				averageFinishPosition = 0.0;

			if (completedQualificationsNumber > 0) 
				averageQualificationPosition /= completedQualificationsNumber;
			else
				averageQualificationPosition = 0.0;
		}

		/// <summary>
		/// Like the constructor, looks only at the driver's first entry in each grand prix on that
		/// track and counts its laps only when its car matches.
		/// </summary>
		internal static int GetLapsNumber(Driver driver, Car car, Track track, Championship championship)
		{
			int laps = 0;

			foreach (GrandPrix grandPrix in championship.grandPrixItems)
			{
				if (grandPrix.track != track) continue;

				foreach (Competitor competitor in grandPrix.competitorItems)
				{
					if (competitor.driver != driver) continue;

					if (competitor.car == car)
					{
						laps += competitor.qualLapItems.Count;
						laps += competitor.raceLapsCount;
					}
					break;
				}
			}

			return laps;
		}
	}
}
