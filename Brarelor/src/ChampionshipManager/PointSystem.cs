/*
 * Defines named scoring schemes for a championship: a table of points by finishing place, plus
 * bonus values for pole, fastest lap, each leading lap, most leading laps and finishing. Instances
 * are built only inside the class, by the static constructor, which fills the private fields of
 * two preset schemes. Callers read the values through the indexer and the read-only properties.
 */
namespace ChampionshipManager
{
    public class PointSystem
    {
        public static readonly PointSystem Formula1;
        public static readonly PointSystem Formula1Old;

        /// <summary>
        /// Each preset is built by the private constructor, which sets only Name; the point fields
        /// are then filled in here. In both presets every bonus is zero, so only the place table
        /// awards points.
        /// </summary>
        static PointSystem()
        {
            Formula1 = new PointSystem("10-8-6-5-4-3-2-1");
            Formula1.pointsForPlaces = new int[] { 10, 8, 6, 5, 4, 3, 2, 1 };
            Formula1.pointsForFastestLap = 0;
            Formula1.pointsForPole = 0;
            Formula1.pointsPerLeadingLap = 0;
            Formula1.pointsForMostLeadingLaps = 0;
            Formula1.pointsForFinish = 0;

            Formula1Old = new PointSystem("10-6-4-3-2-1");
            Formula1Old.pointsForPlaces = new int[] { 10, 6, 4, 3, 2, 1 };
            Formula1Old.pointsForFastestLap = 0;
            Formula1Old.pointsForPole = 0;
            Formula1Old.pointsPerLeadingLap = 0;
            Formula1Old.pointsForMostLeadingLaps = 0;
            Formula1Old.pointsForFinish = 0;
        }

        public readonly string Name;

        /// <summary>
        /// Index 0 is the winner's points. Places past the end of the array fall back to
        /// pointsForFinish in the indexer.
        /// </summary>
        private int[] pointsForPlaces;
        private int pointsForPole;
        private int pointsForFastestLap;
        private int pointsPerLeadingLap;
        private int pointsForMostLeadingLaps;
        private int pointsForFinish;

        private PointSystem(string name)
        {
            this.Name = name;
        }

        public int[] PointsForPlaces { get { return pointsForPlaces; } }

        /// <param name="position">0 - winner</param>
        public int this[int position]
        {
            get
            {
                // Positions beyond the place table earn only the finishing value. In Formula1,
                // position 8 (ninth place) is past the eight-entry table, so it returns
                // pointsForFinish, which is 0.
                if (position >= pointsForPlaces.Length)
                    return pointsForFinish;
                return pointsForPlaces[position];
            }
        }

        public int PointsForPole { get { return pointsForPole; } }

        public int PointsForFastestLap { get { return pointsForFastestLap; } }

        public int PointsPerLeadingLap { get { return pointsPerLeadingLap; } }

        public int PointsForMostLeadingLaps { get { return pointsForMostLeadingLaps; } }

        public int PointsForFinish { get { return pointsForFinish; } }
    }
}
