namespace Brarelor.WELVALIX
{

	public class SlotInfo
	{
		public int ballast = 0;
		/// <summary>
		/// Defaults of -1 let bestLap, lapDistanceTravelled, qualTime and reason be told apart from
		/// a read value of 0; lapsArray starts null.
		/// </summary>
		public double bestLap = -1.0;
		public string driver = "";
		public FinishStatus finishStatus = FinishStatus.Unknown;
		public int laps = 0;
		public double lapDistanceTravelled = -1.0;
		public LapInfo[] lapsArray;
		public string lobbyUsername = "";
		public double qualTime = -1.0;
		public double raceTime;
		public string raceTimeHelper = "";
		public int reason = -1;
		public string team = "";
		public string vehicle = "";
		public string vehicleNumber = "";

		public class LapInfo
		{
			public double startTime = 0;
			public double time = 0;
		}
	}
}
