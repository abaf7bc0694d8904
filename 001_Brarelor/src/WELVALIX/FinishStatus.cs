using System.ComponentModel;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// The Description text is the label shown to the user.
	/// </summary>
	public enum FinishStatus
	{
		[Description("Finished")]
		Finished,
		[Description("Did not finish")]
		DNF,
		[Description("Did not start")]
		DNS,
		[Description("Disqualification")]
		DQ,
		[Description("Engine failure")]
		Engine,
		[Description("Gearbox failure")]
		Gearbox,
		[Description("Clutch failure")]
		Clutch,
		[Description("Suspension  failure")]
		Suspension,
		[Description("Breaks failure")]
		Breaks,
		[Description("Collision")]
		Collision,
		[Description("Engine stalled")]
		EngineStalled,
		[Description("Electronics failure")]
		Electronics,
		[Description("Out of fuel")]
		Fuel,
		[Description("Unknown reason")]
		Unknown
	}
}
