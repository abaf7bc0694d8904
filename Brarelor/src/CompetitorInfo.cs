/*
 * Copies one race competitor into a public snapshot of plain values: grid and finish positions,
 * driver, team, car and class names, laps, times, counts and penalty. All values are read once in
 * the constructor through FillFieldsWithData, and each property only gets or sets its own field.
 * Later changes to the Competitor are therefore not seen here. Because the constructor is
 * internal, only code in this assembly can build a snapshot, while anything can read or overwrite
 * the properties afterwards.
 */
using System;
using System.Windows.Forms;

namespace Brarelor
{
    public class CompetitorInfo
    {
        #region Fields:
        private Int32 startPosition;
        private Int32 finishPosition;
        private string driverName;
        private string teamName;
        private string carName;
        private string carClassName;
        private Int32 lapsCompletedInRace;
        private Boolean didFinish;
        private FinishStatus finishStatus;
        private Double raceDuration;
        private Double fastestLapInRace;
        private Double fastestLapInQualification;
        private Int32 overtakes;
        private Double averageSpeed;
        private Int32 lapsLed;
        private Int32 pitstops;
        private Int32 ballast;
        private Int32 penalty;
        #endregion


        #region Properties:
        public Int32 StartPosition
        {
            get { return this.startPosition; }
            set { this.startPosition = value; }
        }
        public Int32 FinishPosition
        {
            get { return this.finishPosition; }
            set { this.finishPosition = value; }
        }
        public String DriverName
        {
            get { return this.driverName; }
            set { this.driverName = value; }
        }
        public String TeamName
        {
            get { return this.teamName; }
            set { this.teamName = value; }
        }
        public String CarName
        {
            get { return this.carName; }
            set { this.carName = value; }
        }
        public String CarClassName
        {
            get { return this.carClassName; }
            set { this.carClassName = value; }
        }
        public Int32 LapsCompletedInRace
        {
            get { return this.lapsCompletedInRace; }
            set { this.lapsCompletedInRace = value; }
        }
        public Boolean DidFinish
        {
            get { return this.didFinish; }
            set { this.didFinish = value; }
        }
        public FinishStatus FinishStatus
        {
            get { return this.finishStatus; }
            set { this.finishStatus = value; }
        }
        public Double RaceDuration
        {
            get { return this.raceDuration; }
            set { this.raceDuration = value; }
        }
        public Double FastestLapInRace
        {
            get { return this.fastestLapInRace; }
            set { this.fastestLapInRace = value; }
        }
        public Double FastestLapInQualification
        {
            get { return this.fastestLapInQualification; }
            set { this.fastestLapInQualification = value; }
        }
        public Int32 Overtakes
        {
            get { return this.overtakes; }
            set { this.overtakes = value; }
        }
        public Double AverageSpeed
        {
            get { return this.averageSpeed; }
            set { this.averageSpeed = value; }
        }
        public Int32 LapsLed
        {
            get { return this.lapsLed; }
            set { this.lapsLed = value; }
        }
        public Int32 Pitstops
        {
            get { return this.pitstops; }
            set { this.pitstops = value; }
        }
        public Int32 Ballast
        {
            get { return this.ballast; }
            set { this.ballast = value; }
        }
        public Int32 Penalty
        {
            get { return this.penalty; }
            set { this.penalty = value; }
        }
        #endregion


        #region Methods:
        /// <summary>
        /// The snapshot is filled at construction time, so build it after the race data for the
        /// competitor is complete.
        /// </summary>
        internal CompetitorInfo(Competitor competitor)
        {
            FillFieldsWithData(competitor);
        }
        private void FillFieldsWithData(Competitor competitor)
        {
            this.StartPosition = competitor.StartPosition;
            // This is the zero-based index in the grand prix's competitor list, so the first entry
            // gives 0. A competitor missing from that list gives -1.
            this.FinishPosition = competitor.grandPrix.competitorItems.IndexOf(competitor);
            this.DriverName = competitor.driver.name;
            this.TeamName = competitor.team;
            this.CarName = competitor.car.name;
            this.CarClassName = competitor.car.carClass;
            this.LapsCompletedInRace = competitor.raceRealLapsCount;
            this.DidFinish = competitor.didFinish;
            // When didFinish is true, the status is forced to Finished whatever
            // competitor.FinishStatus holds. Otherwise the competitor's own status is copied.
            this.FinishStatus = competitor.didFinish ? FinishStatus.Finished : competitor.FinishStatus;
            this.RaceDuration = competitor.raceDuration;
            // A missing fastest lap is stored as 0, so a reader cannot tell "no lap" apart from a
            // zero time other than by this convention.
            if (competitor.raceFastestLap != null)
                this.FastestLapInRace = competitor.raceFastestLap.time;
            else
                this.FastestLapInRace = 0;
            // The same 0-for-missing rule applies to the qualifying fastest lap.
            if (competitor.qualFastestLap != null)
                this.FastestLapInQualification = competitor.qualFastestLap.time;
            else
                this.FastestLapInQualification = 0;
            this.Overtakes = competitor.overtakes;
            this.AverageSpeed = competitor.averageSpeed;
            this.LapsLed = competitor.lapsLed;
            this.Pitstops = competitor.pitstops;
            this.Ballast = competitor.ballast;
            this.Penalty = competitor.penalty;
        }
        #endregion
    }
}
