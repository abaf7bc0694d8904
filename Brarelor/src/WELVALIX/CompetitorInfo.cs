using System;
using System.Windows.Forms;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Summary of one Competitor's results, copied field by field when constructed; later changes
	/// to the Competitor are not reflected here.
	/// </summary>
	public class CompetitorInfo
	{
		int startPosition;
		/// <summary>
		/// Position in start grid
		/// </summary>
		public int StartPosition
		{
			get { return startPosition; }
			set { startPosition = value; }
		}

		int finishPosition;
		/// <summary>
		/// Position in finish grid
		/// </summary>
		public int FinishPosition
		{
			get { return finishPosition; }
			set { finishPosition = value; }
		}

		string driverName;
		public string DriverName
		{
			get { return driverName; }
			set { driverName = value; }
		}

		string teamName;
		public string TeamName
		{
			get { return teamName; }
			set { teamName = value; }
		}

		string carName;
		public string CarName
		{
			get { return carName; }
			set { carName = value; }
		}

		string carClassName;
		public string CarClassName
		{
			get { return carClassName; }
			set { carClassName = value; }
		}

		int lapsCompletedInRace;
		/// <summary>
		/// Laps completed in race
		/// </summary>
		public int LapsCompletedInRace
		{
			get { return lapsCompletedInRace; }
			set { lapsCompletedInRace = value; }
		}

		bool didFinish;
		public bool DidFinish
		{
			get { return didFinish; }
			set { didFinish = value; }
		}

		FinishStatus finishStatus;
		/// <summary>
		/// Finish status
		/// </summary>
		public FinishStatus FinishStatus
		{
			get { return finishStatus; }
			set { finishStatus = value; }
		}

		double raceDuration;
		/// <summary>
		/// Total race duration
		/// </summary>
		public double RaceDuration
		{
			get { return raceDuration; }
			set { raceDuration = value; }
		}

		double fastestLapInRace;
		/// <summary>
		/// Fastest lap time in race
		/// </summary>
		public double FastestLapInRace
		{
			get { return fastestLapInRace; }
			set { fastestLapInRace = value; }
		}

		double fastestLapInQualification;
		/// <summary>
		/// Fastest lap time in qualification
		/// </summary>
		public double FastestLapInQualification
		{
			get { return fastestLapInQualification; }
			set { fastestLapInQualification = value; }
		}

		int overtakes;
		/// <summary>
		/// Overtakes
		/// </summary>
		public int Overtakes
		{
			get { return overtakes; }
			set { overtakes = value; }
		}

		double averageSpeed;
		/// <summary>
		/// Average speed in race
		/// </summary>
		public double AverageSpeed
		{
			get { return averageSpeed; }
			set { averageSpeed = value; }
		}

		int lapsLed;
		/// <summary>
		/// Laps led
		/// </summary>
		public int LapsLed
		{
			get { return lapsLed; }
			set { lapsLed = value; }
		}

		int pitstops;
		/// <summary>
		/// Number of pitstops made
		/// </summary>
		public int Pitstops
		{
			get { return pitstops; }
			set { pitstops = value; }
		}

		int ballast;
		/// <summary>
		/// Ballast
		/// </summary>
		public int Ballast
		{
			get { return ballast; }
			set { ballast = value; }
		}

		int penalty;
		/// <summary>
		/// Penalty
		/// </summary>
		public int Penalty
		{
			get { return penalty; }
			set { penalty = value; }
		}

		/// <summary>
		/// Internal, so instances are created only inside this assembly. The competitor's
		/// grandPrix, driver and car must be non-null, or filling the fields throws
		/// NullReferenceException.
		/// </summary>
		internal CompetitorInfo(Competitor competitor)
		{
			FillFieldsWithData(competitor);
		}

		private void FillFieldsWithData(Competitor competitor)
		{
			StartPosition = competitor.StartPosition;
			// Position is the zero-based index in competitorItems, so the first entry gets 0, not
			// 1.
			FinishPosition = competitor.grandPrix.competitorItems.IndexOf(competitor);
			DriverName = competitor.driver.name;
			TeamName = competitor.team;
			CarName = competitor.car.name;
			CarClassName = competitor.car.carClass;
			LapsCompletedInRace = competitor.raceRealLapsCount;
			DidFinish = competitor.didFinish;
			// When didFinish is true, Finished replaces whatever FinishStatus the competitor
			// holds; otherwise that status is copied as is.
			FinishStatus = competitor.didFinish ? FinishStatus.Finished : competitor.FinishStatus;
			RaceDuration = competitor.raceDuration;
			// A missing fastest lap is reported as 0 here, not -1 as in SlotInfo, so readers must
			// treat 0 as no lap. The qualification lap below follows the same rule.
			if (competitor.raceFastestLap != null)
				FastestLapInRace = competitor.raceFastestLap.time;
			else
				FastestLapInRace = 0;
			if (competitor.qualFastestLap != null)
				FastestLapInQualification = competitor.qualFastestLap.time;
			else
				FastestLapInQualification = 0;
			Overtakes = competitor.overtakes;
			AverageSpeed = competitor.averageSpeed;
			LapsLed = competitor.lapsLed;
			Pitstops = competitor.pitstops;
			Ballast = competitor.ballast;
			Penalty = competitor.penalty;
		}
	}


}
