/*
 * Holds one driver's results in a GrandPrix: race and qualifying laps, car and driver, penalties,
 * positions and finish status. Race order comes from CompareTo, which ranks by disqualification,
 * then laps done, then time; CompareByQualTime ranks qualifying. StartPosition and the status text
 * are computed on demand when not set explicitly, the first from the parent GrandPrix's
 * qualification order and the second from the FinishStatus description. The nested comparers sort
 * by driver name by briefly switching the static Driver.showLastName flag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

namespace Brarelor
{
	[DebuggerDisplay("{driver.name}, qualPos={startPosition}")]
	public class Competitor : IComparable
	{
		/// <summary>
		/// Negative sentinels for startPosition; Unknown is -2 and MustBeRecalculated follows as
		/// -1.
		/// </summary>
		internal enum StartPositionStatus
		{
			Unknown = -2, MustBeRecalculated
		}

		public GrandPrix grandPrix;
		public List<Lap> raceLapItems;
		public List<Lap> qualLapItems;
		public Car car;
		public Driver driver;
		public string carNumber = "";
		public int ballast = 0;
		/// <summary>
		/// Starts at -1 as an "unset" value; raceDuration adds penalty on top of it.
		/// </summary>
		private double m_raceDuration = -1;
		public int penalty;
		public int overtakes;
		internal int beingPassed = 0;
		internal int overlaps;
		/// <summary>
		/// Per-lap position data used for the position graphs.
		/// </summary>
		internal int[] positions;
		internal int[] positionChanges;
		public bool didFinish = true;
		public int raceLapsCount;
		public Lap raceFastestLap;
		public Lap qualFastestLap;
		public double averageLapTime;
		private FinishStatus finishStatus = FinishStatus.Unknown;
		private string finishStatusString = "";
		private int startPosition = (int)StartPositionStatus.Unknown;
		internal int colorIndex;
		public double averageSpeed;
		public int positionChange = 0;
		public int pitstops;
		public int lapsLed = 0;
		public string team = "";
		public int points = -1;
		internal bool drawGraphs = true;

		public double raceDuration
		{
			// Penalty is added on every read; for example a stored 3600.5 with penalty 10 reads as
			// 3610.5.
			get { return m_raceDuration + penalty; }
			set { m_raceDuration = value; }
		}
		public string FinishStatusString
		{
			get
			{
				// With no explicit text stored, the Description attribute of the current enum
				// value is looked up by reflection, e.g. DNS yields "Did not start".
				if (finishStatusString == "")
				{
					FieldInfo field = finishStatus.GetType().GetField(finishStatus.ToString());
					DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
					return attribute.Description;
				}
				else
					return finishStatusString;
			}
			set
			{
				finishStatusString = value;
			}
		}
		public int StartPosition
		{
			get
			{
				// While no explicit position has been set, the index of this competitor in the
				// qualification order is used.
				if (startPosition == (int)StartPositionStatus.Unknown)
					return grandPrix.qualification.positions.IndexOf(this);
				else
					return startPosition;
			}
			set { startPosition = value; }
		}
		public int raceRealLapsCount
		{
			get
			{
				return raceLapItems.Count;
			}
		}
		public FinishStatus FinishStatus
		{
			get { return finishStatus; }
			set
			{
				finishStatus = value;
				// Sets a short text for most statuses; DNS and Unknown fall to the default branch
				// and keep whatever string was already stored.
				switch (value)
				{
					case FinishStatus.Finished:
						FinishStatusString = "Finished";
						break;
					case FinishStatus.DNF:
						FinishStatusString = "DNF";
						break;
					case FinishStatus.DQ:
						FinishStatusString = "DQ";
						break;
					case FinishStatus.Engine:
						FinishStatusString = "Engine";
						break;
					case FinishStatus.Gearbox:
						FinishStatusString = "Gearbox";
						break;
					case FinishStatus.Clutch:
						FinishStatusString = "Clutch";
						break;
					case FinishStatus.Suspension:
						FinishStatusString = "Suspension";
						break;
					case FinishStatus.Breaks:
						FinishStatusString = "Breaks";
						break;
					case FinishStatus.Collision:
						FinishStatusString = "Collision";
						break;
					case FinishStatus.EngineStalled:
						FinishStatusString = "Engine stalled";
						break;
					case FinishStatus.Electronics:
						FinishStatusString = "Electronics";
						break;
					case FinishStatus.Fuel:
						FinishStatusString = "Out of fuel";
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Indexes race laps only; qualifying laps are reached through qualLapItems.
		/// </summary>
		public Lap this[int index]
		{
			get
			{
				return raceLapItems[index];
			}
		}

		/// <summary>
		/// Both lap lists start empty, and the parent GrandPrix is required later by StartPosition.
		/// </summary>
		public Competitor(GrandPrix parent)
		{
			grandPrix = parent;
			raceLapItems = new List<Lap>(10);
			qualLapItems = new List<Lap>();
		}

		public override string ToString()
		{
			return driver.ToString();
		}

		/// <summary>
		/// Competitors without a qualifying lap sort after those with one; ties in lap time, or
		/// both lacking a lap, fall back to start position.
		/// </summary>
		internal static int CompareByQualTime(Competitor x, Competitor y)
		{
			if (x == y)
				return (0);

			// Non-short-circuit & evaluates both null checks; the result is the same as with &&.
			if (x.qualFastestLap == null & y.qualFastestLap == null)
				return x.StartPosition.CompareTo(y.StartPosition);
			if (y.qualFastestLap == null)
				return (-1);
			else if (x.qualFastestLap == null)
				return (1);

			int timeCompare = x.qualFastestLap.time.CompareTo(y.qualFastestLap.time);
			if (timeCompare != 0)
				return timeCompare;
			else
				return x.StartPosition.CompareTo(y.StartPosition);
		}

		public int CompareTo(object obj)
		{
			Competitor x = this;
			Competitor y = obj as Competitor;

			// Gives +1 when only x is disqualified, so disqualified competitors sort after all
			// others.
			int diff = (x.finishStatus == FinishStatus.DQ ? 1 : 0) - (y.finishStatus == FinishStatus.DQ ? 1 : 0);
			if (diff != 0)
				return diff;

			// Negated so a competitor with more laps sorts first.
			int lapsCompare = -x.raceLapItems.Count.CompareTo(y.raceLapItems.Count);
			if (lapsCompare != 0)
				return lapsCompare;

			// When neither finished, the one who began their last lap earlier ranks higher; with
			// zero laps, start position decides.
			if (!x.didFinish & !y.didFinish)
			{
				if (x.raceRealLapsCount == 0)
					return x.StartPosition - y.StartPosition;
				else
					return x.raceLapItems[x.raceRealLapsCount - 1].startTime.CompareTo(y.raceLapItems[y.raceRealLapsCount - 1].startTime);
			}
			else
				return x.raceDuration.CompareTo(y.raceDuration);
		}

		internal class CompetitorByFullNameComparer : IComparer<Competitor>
		{
			public int Compare(Competitor x, Competitor y)
			{
				if (x == y)
					return (0);

				// we should get full name which can be fetched by setting:
				bool f = Driver.showLastName;
				Driver.showLastName = false;
				int res = x.driver.ToString().CompareTo(y.driver.ToString());
				Driver.showLastName = f;
				return res;
			}
		}

		internal class CompetitorByLastNameComparer : IComparer<Competitor>
		{
			public int Compare(Competitor x, Competitor y)
			{
				if (x == y)
					return (0);

				// we should get last name which can be fetched by setting:
				bool f = Driver.showLastName;
				// Forcing the flag to true makes ToString return the last-name form used for this
				// ordering.
				Driver.showLastName = true;
				int res = x.driver.ToString().CompareTo(y.driver.ToString());
				Driver.showLastName = f;
				return res;
			}
		}

	}

}
