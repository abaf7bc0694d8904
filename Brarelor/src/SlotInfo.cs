namespace Brarelor
{
    /// <summary>
    /// One competitor's result row.
    /// </summary>
    public class SlotInfo
    {
        public string driver = "";
        public string lobbyUsername = "";
        public string vehicle = "";
        public string vehicleNumber = "";
        public string team = "";
        /// <summary>
        /// -1 marks "not set" for the qualifying time, distance, best lap, laps and reason. The
        /// race time defaults to 0 instead.
        /// </summary>
        public double qualTime = -1;
        public double lapDistanceTravelled = -1;
        public double bestLap = -1;
        public int ballast = 0;
        public int laps = -1;
        public double raceTime = 0;
        public int reason = -1;
        public FinishStatus finishStatus = FinishStatus.Unknown;

        public class LapInfo
        {
            public double startTime;
            public double time;
        }

        /// <summary>
        /// Stays null until a converter fills it.
        /// </summary>
        public LapInfo[] lapsArray;

        // This is where we keep the race time string from a msr or race log
        // so that the times aren't compromised by converting its string data
        // first to a double, then converting it back to a string
        public string raceTimeHelper = "";
    }
}
