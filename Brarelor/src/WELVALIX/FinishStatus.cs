/*
 * Lists how a driver's session can end: finishing, not starting, disqualification or a cause of
 * retirement, each with a readable label. Values are implicit and count up from zero in
 * declaration order, so inserting or reordering members changes the number behind every later one.
 */
using System.ComponentModel;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// The Description text is the label shown to the user.
	/// </summary>
	public enum FinishStatus
	{
		/// <summary>
		/// Being first, Finished has value 0, so it is also the default of any unassigned
		/// FinishStatus field.
		/// </summary>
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
		[Description("Stability control failure")]
		StabilityControlFailure,
		[Description("Cooling failure")]
		CoolingFailure,
		[Description("Mechanical failure")]
		MechanicalFailure,
		[Description("Unclassified")]
		Unclassified,
		[Description("Driver left car")]
		DriverLeftCar,
		[Description("Spun")]
		Spun,
		[Description("Crash damage")]
		CrashDamage,
		[Description("Off course")]
		OffCourse,
		[Description("Aquaplaning")]
		Aquaplaning,
		[Description("Too many cuts")]
		TooManyCuts,
		[Description("Accident")]
		Accident,
		[Description("Transmission failure")]
		Transmission,
		[Description("Overheating")]
		Overheating,
		[Description("Withdrawn")]
		Withdrawn,
		/// <summary>
		/// Unknown is last, with value 27; members added after it leave existing numbers unchanged.
		/// </summary>
		[Description("Unknown reason")]
		Unknown
	}
}
