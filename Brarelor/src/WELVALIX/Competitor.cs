/*
 * Holds one driver's results within a GrandPrix (car, qualifying and race laps, derived statistics
 * and finishing state) and defines how competitors are ordered. CompareTo ranks a race
 * classification and CompareByQualTime ranks qualifying. The nested comparers sort by driver name
 * by briefly switching the static Driver.showLastName flag and restoring it. StartPosition falls
 * back to the competitor's index in the GrandPrix qualification positions until a value is
 * assigned, and the FinishStatus setter keeps FinishStatusString in step with the status.
 */
namespace Brarelor.WELVALIX {

    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Collections.Generic;

    /// <summary>
    /// qualPos shows the raw startPosition field, so it reads -2 until a start position is
    /// assigned.
    /// </summary>
    [DebuggerDisplay("{driver.name}, qualPos={startPosition}")]
    public class Competitor : IComparable {

        public double averageLapTime;
        public double averageSpeed;
        public int ballast;
        public Car car;
        internal int colorIndex;
        public Driver driver;
        public GrandPrix grandPrix;
        public int lapsLed;
        public int overtakes;
        public int penalty;
        public int pitstops;
        public int positionChange;
        internal int[] positionChanges;
        internal int[] positions;
        public Lap qualFastestLap;
        public List<Lap> qualLapItems;
        public Lap raceFastestLap;
        public List<Lap> raceLapItems;
        public int raceLapsCount;
        public string carNumber = "";
        public bool didFinish = true;
        internal bool drawGraphs = true;
        private FinishStatus finishStatus = FinishStatus.Unknown;
        private string finishStatusString = "";
        private double m_raceDuration = -1.0;
        public int points = -1;
        /// <summary>
        /// Holds the Unknown sentinel (-2) until set, which makes StartPosition derive the value
        /// from the qualification order.
        /// </summary>
        private int startPosition = (int)StartPositionStatus.Unknown;
        public string team = "";

        #region Race demo -classes
        internal class CompetitorByFullNameComparer : IComparer<Competitor> {
            public int Compare(Competitor x, Competitor y) {
                if (x == y) {
                    return 0;
                } else {
                    // Forces last-name display off only around these two ToString calls, then
                    // restores the previous flag so other readers see no change. Identical
                    // references return 0 without reading names.
                    bool back = Driver.showLastName;
                    Driver.showLastName = false;
                    int ret = x.driver.ToString().CompareTo(y.driver.ToString());
                    Driver.showLastName = back;
                    return ret;
                }
            }
        }

        internal class CompetitorByLastNameComparer : IComparer<Competitor> {
            public int Compare(Competitor x, Competitor y) {
                if (x == y) {
                    return 0;
                } else {
                    // Same as the full-name comparer, but with the flag forced on.
                    bool back = Driver.showLastName;
                    Driver.showLastName = true;
                    int ret = x.driver.ToString().CompareTo(y.driver.ToString());
                    Driver.showLastName = back;
                    return ret;
                }
            }
        }

        #endregion

        /// <summary>
        /// Negative sentinel values for startPosition; the StartPosition getter tests for Unknown.
        /// </summary>
        internal enum StartPositionStatus {
            Unknown = -2,
            MustBeRecalculated = -1
        }

        /// <summary>
        /// Both lap lists start empty, so raceRealLapsCount is 0 and CompareTo can compare lap
        /// counts before any lap is recorded.
        /// </summary>
        public Competitor( GrandPrix parent ) {
            this.grandPrix = parent;
            this.raceLapItems = new List<Lap>( 10 ); // Wild guess for initial value.
            this.qualLapItems = new List<Lap>();
        }

        public double raceDuration {
            // The penalty is added on every read, e.g. a stored 3600.5 with penalty 10 reads
            // 3610.5.
            get { return m_raceDuration + this.penalty; }
            set { m_raceDuration = value; }
        }
        public string FinishStatusString {
            get {
                // An empty stored string falls back to the DescriptionAttribute on the
                // FinishStatus enum field named by the current status.
                if ( this.finishStatusString == "" ) {
                    System.ComponentModel.DescriptionAttribute attribute = System.Attribute.GetCustomAttribute( typeof( FinishStatus ).GetField( this.finishStatus.ToString() ), typeof( System.ComponentModel.DescriptionAttribute ) ) as System.ComponentModel.DescriptionAttribute;
                    return attribute.Description;
                } else
                    return this.finishStatusString;
            }
            set { this.finishStatusString = value; }
        }
        public int StartPosition {
            get {
                if ( this.startPosition == (int)StartPositionStatus.Unknown ) {
                    // Relying on the fact that this cannot change after qualification race.
                    return this.grandPrix.qualification.positions.IndexOf( this );
                } else
                    return this.startPosition;
            }
            set { this.startPosition = value; }
        }
        public int raceRealLapsCount {
            // Counts the laps actually recorded, independent of the raceLapsCount field.
            get { return raceLapItems.Count; }
        }

        public FinishStatus FinishStatus {
            get { return finishStatus; }
            set {
                this.finishStatus = value;
                // Each status writes its fixed label. Unknown writes nothing, so
                // FinishStatusString keeps whatever it held before.
                switch ( value ) {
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
                    case FinishStatus.Unknown:
                        break;
                } // switch
            }
        }

        /// <summary>
        /// Race laps by zero-based index; an index outside raceLapItems throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Lap this[int index] {
            get { return this.raceLapItems[index]; }
        }
        public int CompareTo( object obj ) {
            Competitor comp = obj as Competitor;
            // Non-disqualified competitors sort ahead: this one DQ and the other not gives 1,
            // placing this one later.
            int dqComparison = (this.finishStatus == FinishStatus.DQ ? 1 : 0) - (comp.finishStatus == FinishStatus.DQ ? 1 : 0);
            if ( dqComparison != 0 ) {
                return dqComparison;
            } else {
                // Negated so that more laps sort first, e.g. 40 against 38 gives -1. With equal
                // laps, two non-finishers are ordered by grid position when they have no laps,
                // else by whose last lap started earlier. In every other case the
                // penalty-inclusive raceDuration decides, shorter first.
                int ret = -(this.raceLapItems.Count).CompareTo( comp.raceLapItems.Count );
                if ( ret != 0 ) {
                    return ret;
                } else if ( !this.didFinish & !comp.didFinish ) {
                    /*
                     * Couldn't find reasonable way to compare by time if they both 
                     * didn't finish (just did some chatting during the race):
                     * Compare by 'last lap' or by 'grid start position'.
                     */
                    if ( this.raceRealLapsCount == 0 )
                        return this.StartPosition - comp.StartPosition;
                    else
                        return this.raceLapItems[this.raceRealLapsCount - 1].startTime.CompareTo( comp.raceLapItems[comp.raceRealLapsCount - 1].startTime );
                } else
                    return this.raceDuration.CompareTo( comp.raceDuration );
            }
        }

        public override string ToString() {
            return this.driver.ToString();
        }

        #region QUALIFICATION RELATED

        /// <summary>
        /// Ranks qualifying. A competitor with a fastest qualifying lap sorts before one without,
        /// and two without keep start-position order. Otherwise the faster time wins, e.g. 90.1
        /// against 90.4 gives -1, and equal times also fall back to start position.
        /// </summary>
        internal static int CompareByQualTime( Competitor x, Competitor y ) {
            if ( x == y ) {
                return 0;
            } else {
                if ( x.qualFastestLap == null & y.qualFastestLap == null ) {
                    return x.StartPosition.CompareTo( y.StartPosition );
                } else if ( y.qualFastestLap == null ) {
                    return -1;
                } else if ( x.qualFastestLap == null ) {
                    return 1;
                } else {
                    int cmp = x.qualFastestLap.time.CompareTo( y.qualFastestLap.time );
                    if ( cmp != 0 ) {
                        return cmp;
                    } else {
                        // Equal times keep the order of the starting positions.
                        return x.StartPosition.CompareTo( y.StartPosition );
                    }
                }
            }
        }
        #endregion
    }
}
