/*
 * Holds one event's competitors, qualification and race, and turns their raw lap records into
 * results. FixGrandPrixData rewrites each competitor's lap list in place: it shifts start times
 * onto a common zero, rebuilds cut or zero-time laps by spreading known time across them, drops
 * trailing inaccurate laps and pads finishers up to their lap count.
 * CalculateAdditionalInformation reads those lists to set averages, fastest laps, grid order,
 * winner and lap maxima, and sorts competitorItems. It then fills the shared positions matrix
 * through CalculateGaps and derives per-lap positions, laps led and overtakes from it. It needs
 * race, qualification and track to be set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;

namespace Brarelor.WELVALIX
{
	[DebuggerDisplay ("GrandPrix {additionalInfoIsCalculated}")]
	public class GrandPrix
	{
		/// <summary>
		/// Shared by all instances; each constructor call takes the current value and then
		/// increments it, so the first GrandPrix gets id 0.
		/// </summary>
		private static int currentID = 0;

		public Championship championship;

		/// <summary>
		/// Becomes true only as the last step of CalculateAdditionalInformation.
		/// </summary>
		internal bool additionalInfoIsCalculated = false;

		/// list of competitors
		public List <Competitor> competitorItems;
		public int id;
		public GrandPrix nextGrandPrix;

		/// positions[LapsCount, CompetitorsCount] Row=LapNo, Col=Position
		public GapItem[,] positions;

		public GrandPrix previousGrandPrix;
		public Qualification qualification;

		public Race race;
		public Track track;

		/// <summary>
		/// Amount subtracted from lap start times in FixGrandPrixData; it is -1 until that method
		/// runs, and the method resets it to 0 first.
		/// </summary>
		internal double firstLapOffset = -1;
		public string game = "";
		public string gameVersion = "";
		public EventType type = EventType.Unknown;

		public GrandPrix (Championship parent)
		{
			championship = parent;
			competitorItems = new List <Competitor> ();
			this.id = currentID++;
		}

		/// <summary>
		/// Returns 0 instead of failing when competitorItems is null.
		/// </summary>
		public int competitorsCount
		{
			get
			{
				return competitorItems != null ? competitorItems.Count : 0;
			}
		}

		/// <summary>
		/// Zero-based index into competitorItems, whose order changes once
		/// CalculateAdditionalInformation sorts it.
		/// </summary>
		public Competitor this [int competitorNo]
		{
			get
			{
				return competitorItems [competitorNo];
			}
		}

		/// does various checkups, makes laps timelines uniform etc.
		public void FixGrandPrixData ()
		{
			firstLapOffset = 0;

			// For RACE titles, startCondition stays true only while every competitor with at least
			// two laps shares the first such competitor's lap-2 start time; e.g. 95.2, 95.2, 96.0
			// turns it false and stops the scan.
			bool startCondition = true;

			if (game == "RACE" || game == "RACE 07")
			{
				if (competitorItems.Count > 0)
				{
					double timeLap2 = 0;
					for (int i = 0; i < competitorItems.Count; i++)
					{
						Competitor competitor = this [i];
						if (competitor.raceLapItems.Count > 1)
						{
							if (timeLap2 == 0)
								timeLap2 = competitor.raceLapItems [1].startTime;
							else if (competitor.raceLapItems [1].startTime != timeLap2)
							{
								startCondition = false;
								break;
							}
						}
					}
				}
			}

			if (!startCondition) // attempt to find the offset
			{
				// The offset is lap 2's start minus lap 1's time, taken from competitors whose
				// first two laps are accurate; later matches overwrite earlier ones until a
				// finisher is reached, e.g. start 100.5 and time 98.0 give 2.5.
				for (int competitorNo = 0; competitorNo < competitorItems.Count; competitorNo++)
					if (this [competitorNo].raceLapItems.Count >= 2)
					{
						if (this [competitorNo].raceLapItems [0].accurate && this [competitorNo].raceLapItems [1].accurate)
						{
							firstLapOffset = this [competitorNo].raceLapItems [1].startTime - this [competitorNo].raceLapItems [0].time;
							if (this [competitorNo].didFinish)
								break;
						}
					}
			}

			if (game == "rFactor")
			{
				// rFactor stores various time-related info in Game.Game.PlayerScoringInfo.mTotalTime
				// and it is different for each car.
				// if RollingStart="1" then a proper offset should be applied to all
				// and calculated here (because totalTime plays the role of startTime in our program).

				int firstCompetitor = -1, secondCompetitor = -1;

				// Find the first two competitors that have at least one real lap; -1 means none
				// was found.
				for (int competitorNo = 0; competitorNo < competitorsCount; competitorNo++)
				{
					if (competitorItems [competitorNo].raceRealLapsCount > 0)
					{
						firstCompetitor = competitorNo;
						break;
					}
				}

				for (int competitorNo = firstCompetitor + 1; competitorNo < competitorsCount; competitorNo++)
				{
					if (competitorItems [competitorNo].raceRealLapsCount > 0)
					{
						secondCompetitor = competitorNo;
						break;
					}
				}

				// The else below binds to the inner if, so start times change only when two such
				// competitors exist; first-lap starts more than 0.0009 s apart mean a rolling
				// start.
				if (firstCompetitor >= 0 && secondCompetitor >= 0)
					if (competitorsCount > 1 && Math.Abs (competitorItems [firstCompetitor] [0].startTime - competitorItems [secondCompetitor] [0].startTime) > 0.0009)
					{
						race.startType = StartType.Rolling;

						// The offset becomes the earliest first-lap start among competitors with
						// laps and is removed from all their real laps; e.g. starts 12.3 and 12.8
						// become 0 and 0.5.
						firstLapOffset = double.MaxValue;

						foreach (Competitor competitor in competitorItems)
							if (competitor.raceRealLapsCount > 0)
								if (competitor [0].startTime < firstLapOffset)
									firstLapOffset = competitor [0].startTime;

						foreach (Competitor competitor in competitorItems)
							for (int lapNo = 0; lapNo < competitor.raceRealLapsCount; lapNo++)
								competitor [lapNo].startTime -= firstLapOffset;
					}
					else
					{
						// Equal starts: each competitor is shifted by its own first-lap start,
						// looping from the last lap down so lap 0 is zeroed last and the other
						// laps still subtract its original value.
						foreach (Competitor competitor in competitorItems)
							for (int lapNo = competitor.raceLapItems.Count - 1; lapNo >= 0; lapNo--)
								competitor [lapNo].startTime -= competitor [0].startTime;
					}
			}
			else
			{
				// Other games shift every lap except lap 0 by the offset; e.g. with offset 2.5, a
				// lap-2 start of 100.5 becomes 98.0.
				foreach (Competitor competitor in competitorItems)
					for (int lapNo = 1; lapNo < competitor.raceLapItems.Count; lapNo++)
						competitor [lapNo].startTime -= firstLapOffset;
			}

			// Per-competitor repair; the steps below run in order and each sees the changes made
			// by the one before.
			for (int competitorNo = 0; competitorNo < competitorItems.Count; competitorNo++)
			{
				Competitor competitor = this [competitorNo];

				int lapsCount = competitor.raceLapItems.Count;

				bool accurateAtLeastOne = false;

				// Laps under 0.001 s count as not measured and are marked inaccurate, so they are
				// rebuilt like cut laps below.
				for (int lapNo = 0; lapNo < competitor.raceLapItems.Count; lapNo++)
				{
					if (competitor.raceLapItems [lapNo].time < 0.001f)
					{
						competitor.raceLapItems [lapNo].accurate = false;
					}
					accurateAtLeastOne |= competitor.raceLapItems [lapNo].accurate;
				}

				if (!accurateAtLeastOne) // not a single lap was completed, no info available
				{
					// Graphs are switched off and the laps emptied, so later steps and
					// CalculateAdditionalInformation see no laps for this competitor.
					competitor.drawGraphs = false;
					competitor.raceLapItems.Clear ();
				}
				else
				{
					if (lapsCount < 2) // not a single lap was completed + current one has just begun
						continue;

					// A cut first lap starts at 0 and gets an equal share of the time until the
					// first accurate lap i starts; e.g. lap 3 starting at 270 gives 90. It is
					// marked accurate only when i is 1, since its span is then measured exactly.
					if (!competitor [0].accurate && lapsCount >= 2) // first not accurate (cut)
					{
						competitor [0].calculated = true;

						int i = 1;
						for (; i < lapsCount; i++)
							if (competitor [i].accurate)
								break;

						if (i >= lapsCount) // all other laps are not accurate, skip it
							continue;

						competitor [0].startTime = 0;
						competitor [0].time = competitor [i].startTime / i;

						if (i == 1)
						{
							competitor [0].accurate = true;
							competitor [0].comment = DB.STRING_LapLabelCut;
						}
						else
						{
							competitor [0].comment = DB.STRING_LapLabelCut;
						}
						competitor [0].cut = true;
					}

					// For a finisher, a cut last lap is rebuilt from the nearest earlier accurate
					// lap at lapsCount - i. If that is the previous lap, the last lap runs from
					// its end to raceDuration and counts as accurate; otherwise the time from its
					// end to raceDuration is split over i - 1 laps. E.g. 10 laps, lap index 6
					// accurate and ending at 600, raceDuration 900: i is 4, the share is 100, and
					// the last lap starts at 800 and lasts 100.
					if (!competitor [lapsCount - 1].accurate && competitor.didFinish && lapsCount >= 2) // last lap not accurate (cut)
					{
						competitor [lapsCount - 1].calculated = true;

						int i = 2;
						for (; (lapsCount - i) >= 0; i++)
							if (competitor [lapsCount - i].accurate)
								break;

						if (i == 2)
						{
							competitor [lapsCount - 1].startTime = competitor [lapsCount - i].startTime + competitor [lapsCount - i].time;
							competitor [lapsCount - 1].time = competitor.raceDuration - competitor [lapsCount - 1].startTime;
							competitor [lapsCount - 1].accurate = true;
						}
						else
						{
							double x = competitor [lapsCount - i].startTime + competitor [lapsCount - i].time;
							double y = (competitor.raceDuration - x) / (i - 1);

							competitor [lapsCount - 1].startTime = x + y * (i - 2);
							competitor [lapsCount - 1].time = competitor.raceDuration - competitor [lapsCount - 1].startTime;
						}

						competitor [lapsCount - 1].comment = DB.STRING_LapLabelCut;
						competitor [lapsCount - 1].cut = true;
					}

					// internal
					for (int lapNo = 1; lapNo < lapsCount - 1; lapNo++)
					{
						// An inner cut lap starts where the previous lap ends and takes an equal
						// share of the time until the next accurate lap starts; e.g. an end of 400
						// and an accurate lap two ahead starting at 700 give 150. It counts as
						// accurate only when that lap is the very next one and the previous lap
						// was not rebuilt. If no later lap is accurate, the loop stops and the
						// remaining inner laps stay as they were.
						if (!competitor [lapNo].accurate) // it's cut!
						{
							competitor [lapNo].calculated = true;

							int i = 1;
							for (; (lapNo + i) < lapsCount; i++)
								if (competitor [lapNo + i].accurate)
									break;

							if ((lapNo + i) >= lapsCount)
								break;

							competitor [lapNo].startTime = competitor [lapNo - 1].startTime + competitor [lapNo - 1].time;
							competitor [lapNo].time = (competitor [lapNo + i].startTime - competitor [lapNo].startTime) / i;

							if (i == 1 && !competitor [lapNo - 1].calculated)
							{
								competitor [lapNo].accurate = true;
								competitor [lapNo].comment = DB.STRING_LapLabelCut;
							}
							else
							{
								competitor [lapNo].comment = DB.STRING_LapLabelCut;
							}
							competitor [lapNo].cut = true;
						}
					}

					// A lap whose time is exactly 0 is only labelled unknown.
					for (int q = 0; q < competitor.raceLapItems.Count; q++)
						if (competitor [q].time == 0)
							competitor [q].comment = "unknown";

					// Trailing inaccurate laps are removed back to the last accurate one;
					// inaccurate laps before it stay.
					for (int i = competitor.raceLapItems.Count - 1; i >= 0; i--)
						if (!competitor [i].accurate)
							competitor.raceLapItems.RemoveAt (i);
						else
							break;

					// In RACE 07 you can check the "end on 60 minutes if leader is on lap ##" instead of the Normal (until leader is # laps)

					if (competitor.didFinish && competitor.raceLapsCount > competitor.raceLapItems.Count)
					{
						// A finisher with fewer stored laps than raceLapsCount gets the missing
						// laps appended as calculated, inaccurate laps sharing the unaccounted
						// time equally, each starting at the previous lap's end; e.g. raceDuration
						// 1000, 8 laps summing 800 and raceLapsCount 10 give two laps of 100.
						double sumTime = 0;

						foreach (Lap lap in competitor.raceLapItems)
							sumTime += lap.time;

						double timePerLap = (competitor.raceDuration - sumTime) / (competitor.raceLapsCount - competitor.raceLapItems.Count);

						for (int lapNo = competitor.raceLapItems.Count; lapNo < competitor.raceLapsCount; lapNo++)
						{
							Lap lap = new Lap (competitor);
							lap.accurate = false;
							lap.calculated = true;
							// Lap 0 starts at 0 when no laps were stored.
							if (lapNo > 0)
								lap.startTime = competitor.raceLapItems [lapNo - 1].startTime + competitor.raceLapItems [lapNo - 1].time;
							else
								lap.startTime = 0;
							lap.time = timePerLap;
							competitor.raceLapItems.Add (lap);
						}
					}
				}
			}
		}

		public void CalculateAdditionalInformation ()
		{
			for (int competitorNo = 0; competitorNo < competitorsCount; competitorNo++)
			{
				Competitor competitor = this [competitorNo];

				// raceDuration
				double sumRaceTime = 0;
				// The sum covers every kept lap, rebuilt ones included; averageLapTime is 0 when
				// there are none.
				for (int lapsNo = 0; lapsNo < competitor.raceLapItems.Count; lapsNo++)
				{
					sumRaceTime += competitor.raceLapItems [lapsNo].time;
				}
				if (competitor.raceLapItems.Count > 0)
				{
					competitor.averageLapTime = sumRaceTime / competitor.raceLapItems.Count;
				}
				else
				{
					competitor.averageLapTime = 0;
				}

				// A raceDuration of -1 is treated as unknown; for a finisher it becomes the
				// lap-time sum plus the first lap's start time, which is 0 wherever
				// FixGrandPrixData zeroed it.
				if (competitor.raceDuration == -1 && competitor.didFinish)
				{
					competitor.raceDuration = sumRaceTime;
					// For rFactor:
					competitor.raceDuration += competitor [0].startTime;
				}

				// A separately stored fastest qualifying lap is replaced by the list lap whose
				// time lies within 0.0005 s of it, so both refer to one object; with no match it
				// is appended to the list.
				if (competitor.qualFastestLap != null)
				{
					bool exists = false;

					foreach (Lap lap in competitor.qualLapItems)
					{
						if (Math.Abs (lap.time - competitor.qualFastestLap.time) < 0.0005)
						{
							exists = true;
							competitor.qualFastestLap = lap;
							break;
						}
					}

					if (!exists)
						competitor.qualLapItems.Add (competitor.qualFastestLap);
				}

				// Only when there is no previous grand prix is the fastest qualifying lap
				// recomputed as the list minimum; on equal times the earlier lap is kept.
				if (competitor.qualLapItems.Count > 0 && competitor.grandPrix.previousGrandPrix == null)
				{
					Lap min = competitor.qualLapItems [0];
					for (int lapNo = 1; lapNo < competitor.qualLapItems.Count; lapNo++)
						if (competitor.qualLapItems [lapNo].time < min.time)
							min = competitor.qualLapItems [lapNo];

					competitor.qualFastestLap = min;
				}

				// raceFastestLap
				if (competitor.raceLapItems.Count > 0)
				{
					// The fastest race lap starts as the first accurate lap, even a rebuilt one,
					// and later accurate laps replace it only if faster, not rebuilt and above
					// 0.001 s. It stays null when no lap is accurate.
					Lap fastest = null;

					for (int i = 0; i < competitor.raceLapItems.Count; i++)
					{
						if (competitor.raceLapItems [i].accurate)
						{
							fastest = competitor.raceLapItems [i];
							for (int lapsNo = (i + 1); lapsNo < competitor.raceLapItems.Count; lapsNo++)
							{
								if (competitor.raceLapItems [lapsNo].accurate)
								{
									if (competitor.raceLapItems [lapsNo].time < fastest.time && !competitor.raceLapItems [lapsNo].calculated &&
										competitor.raceLapItems [lapsNo].time > 0.001f)
									{
										fastest = competitor.raceLapItems [lapsNo];
									}
								}
							}
							break;
						}
					}
					competitor.raceFastestLap = fastest;
				}
			}

			// qualification.positions

			if (previousGrandPrix == null || game != "RACE")
			{
				// Qualifying order is sorted by qualifying time unless there is a previous grand
				// prix and the game is exactly "RACE"; "RACE 07" takes this branch.
				qualification.positions = new List <Competitor> (competitorItems);
				qualification.positions.Sort (Competitor.CompareByQualTime);
			}
			else
			{
				// Otherwise the grid follows previousGrandPrix's competitor order, matched by
				// driver, and competitors absent from it are appended after.
				qualification.positions = new List <Competitor> ();

				// endOfPitLane is how many grid slots get reversed: after the eighth
				// previous-event record it becomes the number of drivers matched so far, then it
				// is capped at the list size and at 8. E.g. 10 competitors all matched: the first
				// 8 are reversed, so the previous eighth starts first and slots 9 and 10 keep
				// their order.
				int endOfPitLane = 8; // RACE 07 pit lane hack

				for (int recordNoPrevGP = 0; recordNoPrevGP < previousGrandPrix.competitorItems.Count; recordNoPrevGP++)
				{
					Driver compDriver = previousGrandPrix [recordNoPrevGP].driver;
					foreach (Competitor competitor in competitorItems)
						if (competitor.driver == compDriver)
						{
							qualification.positions.Add (competitor);
							break;
						}
					if (recordNoPrevGP == 7)
						endOfPitLane = qualification.positions.Count;
				}

				// pit lane if qualifying is from the previous race
				foreach (Competitor competitor in competitorItems)
					if (!qualification.positions.Contains (competitor))
					{
						qualification.positions.Add (competitor);
					}

				endOfPitLane = Math.Min (endOfPitLane, qualification.positions.Count);
				endOfPitLane = Math.Min (endOfPitLane, 8);

				// reverse order
				qualification.positions.Reverse (0, endOfPitLane);
			}

			// The overall fastest race lap is the quickest per-competitor fastest lap; on a tie
			// the one met first in list order stays.
			Lap overallFastestRaceLap = null;
			foreach (Competitor competitor in competitorItems)
				if (competitor.raceFastestLap != null)
				{
					if (overallFastestRaceLap == null)
						overallFastestRaceLap = competitor.raceFastestLap;
					else if (competitor.raceFastestLap.time < overallFastestRaceLap.time)
						overallFastestRaceLap = competitor.raceFastestLap;
				}

			race.fastestLap = overallFastestRaceLap;

			Competitor qualPolePosition = null;
			// Pole goes to the first qualifying slot only if that competitor has qualifying laps;
			// otherwise polePosition is null and qualification.fastestLap is left unchanged.
			if (this.competitorsCount > 0)
			{
				if (qualification.positions [0].qualLapItems.Count > 0)
				{
					qualPolePosition = qualification.positions [0];
					qualification.fastestLap = qualPolePosition.qualFastestLap;
				}
			}
			qualification.polePosition = qualPolePosition;

			race.winner = this.GetWinner ();

			// max laps
			int maxRaceLaps = 0;
			// race.lapsCount, the largest stored lap count, sets the row count of the positions
			// matrix built in CalculateGaps.
			int maxQualLaps = 0;
			for (int competitorNo = 0; competitorNo < competitorsCount; competitorNo++)
			{
				if (maxRaceLaps < this [competitorNo].raceLapItems.Count)
					maxRaceLaps = this [competitorNo].raceLapItems.Count;
				if (maxQualLaps < this [competitorNo].qualLapItems.Count)
					maxQualLaps = this [competitorNo].qualLapItems.Count;
			}
			qualification.maxLaps = maxQualLaps;
			race.lapsCount = maxRaceLaps;

			// Sort uses Competitor's own comparison; positionChange is then the index in that
			// order minus the qualifying index, e.g. starting at index 1 and ending at index 4
			// gives +3.
			competitorItems.Sort ();
			foreach (Competitor competitor in competitorItems)
			{
				competitor.positionChange = competitorItems.IndexOf (competitor) - qualification.positions.IndexOf (competitor);

				// competitor.averageSpeed
				if (competitor.didFinish)
				{
					// Average speed is laps times track length over time, scaled by about 3.6;
					// finishers use raceDuration and others the sum of their lap times, e.g. 10
					// laps of 5000 in 1000 gives 180. Competitors with no laps keep their previous
					// value.
					competitor.averageSpeed = competitor.raceLapItems.Count * track.length / competitor.raceDuration * 3.5999999046325684;
				}
				else if (competitor.raceLapItems.Count > 0)
				{
					double t = 0;
					foreach (Lap lap in competitor.raceLapItems)
						t += lap.time;

					competitor.averageSpeed = competitor.raceLapItems.Count * track.length / t * 3.5999999046325684;
				}

				// pitstops
				competitor.pitstops = 0;
				{
				// Each lap flagged pit counts as one stop.
				for (int i = 0; i < (competitor.raceLapItems.Count); i++)
					if (competitor [i].pit)
						competitor.pitstops++;
				}
			}

			// CalculateGaps needs race.lapsCount set above, and everything below reads the
			// positions matrix it builds.
			CalculateGaps ();

			foreach (Competitor competitor in competitorItems)
			{
				// Slot 0 holds the grid position; slot k holds the zero-based running order from
				// matrix row k - 1, or -1 if the competitor is not in it. positionChanges[0] stays
				// 0.
				competitor.positions = new int[competitor.raceRealLapsCount + 1]; // lap0 (grid) + race laps
				competitor.positions [0] = competitor.StartPosition;
				competitor.positionChanges = new int[competitor.raceRealLapsCount + 1];
				for (int lapNo = 0; lapNo < competitor.raceRealLapsCount; lapNo++)
				{
					competitor.positions [lapNo + 1] = GetCompetitorPosition (competitor, lapNo);
					competitor.positionChanges [lapNo + 1] = competitor.positions [lapNo + 1] - competitor.positions [lapNo];
				}
			}

			foreach (Competitor competitor in competitorItems)
			{
				competitor.lapsLed = 0;
				competitor.overtakes = 0;
			}
			// The competitor in the first slot of each row leads that lap.
			for (int lapNo = 0; lapNo < race.lapsCount; lapNo++)
			{
				if (positions [lapNo, 0] != null)
					positions [lapNo, 0].competitor.lapsLed++;
			}

			// overtakes

			List <Competitor> previousRacePositions = new List <Competitor> (this.competitorsCount);
			// Overtakes start from the qualifying order, which holds every competitor in both
			// branches above.
			for (int competitorsNo = 0; competitorsNo < competitorsCount; competitorsNo++)
				previousRacePositions.Add (qualification.positions [competitorsNo]);

			// For each lap, the row order up to its first empty slot is compared with the
			// carried-over order, after non-finishers who stopped at lapNo - 1 laps leave it. A
			// competitor who gained places is swapped up one place at a time, each swap counting
			// one overtake. E.g. carried A,B,C and lap order C,A,B: C passes B then A, scoring 2,
			// and the carried order becomes C,A,B for the next lap.
			for (int lapNo = 1; lapNo <= race.lapsCount; lapNo++)
			{
				List <Competitor> raceLapPositions = new List <Competitor> (this.competitorsCount);
				for (int competitorsNo = 0; competitorsNo < competitorsCount; competitorsNo++)
				{
					if (positions [lapNo - 1, competitorsNo] != null)
						raceLapPositions.Add (positions [lapNo - 1, competitorsNo].competitor);
					else
						break;
				}

				foreach (Competitor competitor in competitorItems)
					if (competitor.raceRealLapsCount == (lapNo - 1))
						if (!competitor.didFinish)
							previousRacePositions.Remove (competitor);

				for (int competitorsNo = 0; competitorsNo < competitorsCount; competitorsNo++)
				{
					GapItem item = positions [lapNo - 1, competitorsNo];
					if (item == null) // comp did not pass an intermediate
						continue;

					Competitor competitor = item.competitor;

					if (competitor.raceRealLapsCount >= lapNo)
					{
						// if the competitor is on a higher position at the end of the lap
						if (raceLapPositions.IndexOf (competitor) < previousRacePositions.IndexOf (competitor))
						{
							for (int i = (previousRacePositions.IndexOf (competitor) - 1); i >= raceLapPositions.IndexOf (competitor); i--)
							{
								Competitor competitor2 = previousRacePositions [i];

								SwapPositions (previousRacePositions, competitor, competitor2);

								competitor.overtakes++;
							}
						}
					}
				}
			}

			additionalInfoIsCalculated = true;
		} // public void CalculateAdditionalInformation ()

		/// <summary>
		/// Fills positions[row, slot]: for competitors with graphs, row k gets the start time of
		/// lap k + 1, when the line was crossed, and for every competitor with laps the last row
		/// gets start plus time of the lap from race[competitorsNo, lastIndex]. Each row is then
		/// sorted by time with an exchange sort, empty slots last, so row k lists the running order
		/// at that crossing.
		/// </summary>
		private void CalculateGaps ()
		{
			// gap -- deltaTime between competitors at different intermediate lapNo
			positions = new GapItem[race.lapsCount, competitorsCount];
			for (int competitorsNo = 0; competitorsNo < competitorsCount; competitorsNo++)
			{
				if (this [competitorsNo].drawGraphs)
					for (int lapNo = 1; lapNo < this [competitorsNo].raceLapItems.Count; lapNo++)
					{
						positions [lapNo - 1, competitorsNo] = new GapItem (this [competitorsNo].raceLapItems [lapNo].startTime, this [competitorsNo]);
					}
				if (this [competitorsNo].raceLapItems.Count > 0)
				{
					Lap lap = race [competitorsNo, this [competitorsNo].raceLapItems.Count - 1];
					positions [this [competitorsNo].raceLapItems.Count - 1, competitorsNo] = new GapItem (lap.startTime + lap.time, this [competitorsNo]);
				}
			}
			for (int lapNo = 0; lapNo < race.lapsCount; lapNo++)
			{
				for (int competitorsNo = 0; competitorsNo < (competitorsCount - 1); competitorsNo++)
				{
					for (int competitorsNo2 = (competitorsNo + 1); competitorsNo2 < competitorsCount; competitorsNo2++)
					{
						if (CompareGaps (positions [lapNo, competitorsNo], positions [lapNo, competitorsNo2]) > 0)
						{
							GapItem tmp = positions [lapNo, competitorsNo];
							positions [lapNo, competitorsNo] = positions [lapNo, competitorsNo2];
							positions [lapNo, competitorsNo2] = tmp;
						}
					}
				}
			}
		} // private void CalculateGaps ()

		/// <summary>
		/// Pairs a competitor with the race time of one line crossing; rows of positions are
		/// ordered by this time.
		/// </summary>
		[DebuggerDisplay ("{competitor.driver}; {time}")]
		public class GapItem
		{
			public Competitor competitor;
			public double time;

			public GapItem (double time, Competitor competitor)
			{
				this.time = time;
				this.competitor = competitor;
			}
		}

		/// <summary>
		/// Among finishers, the most real laps wins and equal laps go to the smaller raceDuration;
		/// full ties keep the earlier competitor, and null is returned when nobody finished.
		/// </summary>
		private Competitor GetWinner ()
		{
			Competitor winner = null;

			for (int competitorNo = 0; competitorNo < this.competitorsCount; competitorNo++)
			{
				if (this [competitorNo].didFinish)
				{
					if (winner == null)
					{
						winner = this [competitorNo];
					}
					else if (this [competitorNo].raceRealLapsCount > winner.raceRealLapsCount)
					{
						winner = this [competitorNo];
					}
					else if (this [competitorNo].raceRealLapsCount == winner.raceRealLapsCount &&
						this [competitorNo].raceDuration < winner.raceDuration)
					{
						winner = this [competitorNo];
					}
				}
			} // for (int competitorNo = 0; competitorNo < this.competitorsCount; competitorNo++)

			return winner;
		}

		/// <summary>
		/// Locates both competitors by reference in one pass and exchanges their entries.
		/// </summary>
		private static void SwapPositions (List <Competitor> list, Competitor c1, Competitor c2)
		{
			int i1 = 0, i2 = 0;
			for (int x = 0; x < list.Count; x++)
			{
				if (list [x] == c1)
					i1 = x;
				else if (list [x] == c2)
					i2 = x;
			}

			list [i1] = c2;
			list [i2] = c1;
		}

		/// <summary>
		/// Returns the zero-based slot of the competitor in row lapNo, stopping at the first empty
		/// slot since sorting put those last; -1 when not found.
		/// </summary>
		private int GetCompetitorPosition (Competitor competitor, int lapNo)
		{
			for (int position = 0; position < this.competitorsCount; position++)
			{
				if (positions [lapNo, position] != null)
				{
					if (positions [lapNo, position].competitor == competitor)
					{
						return position;
					}
				}
				else
					break;
			}
			return -1;
		}

		/// <summary>
		/// Orders by time with null after any item and two nulls equal, e.g. (null, 5.0) gives 1 so
		/// the null moves back.
		/// </summary>
		private static int CompareGaps (GapItem g1, GapItem g2)
		{
			if (g1 == null)
			{
				if (g2 == null)
					return 0;
				return 1;
			}
			else if (g2 == null)
				return -1;

			return g1.time.CompareTo (g2.time);
		}

		/// <summary>
		/// Uses the race start, or the qualifying start when there is no race; the negation sorts
		/// later events first.
		/// </summary>
		internal static int CompareByDate (GrandPrix gp1, GrandPrix gp2)
		{
			DateTime dtA = gp1.race != null ? gp1.race.start : gp1.qualification.start;
			DateTime dtB = gp2.race != null ? gp2.race.start : gp2.qualification.start;
			return -dtA.CompareTo (dtB);
		}

		/// <summary>
		/// One CompetitorInfo per competitor, in competitorItems' current order.
		/// </summary>
		public CompetitorInfo[] GetResults ()
		{
			CompetitorInfo[] competitorInfoItems = new CompetitorInfo [competitorsCount];

			for (int i = 0; i < this.competitorItems.Count; i++)
				competitorInfoItems [i] = new CompetitorInfo (competitorItems [i]);

			return competitorInfoItems;
		}
	}
}
