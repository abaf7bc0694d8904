namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Tells whether an event ran online or offline, or which kind of session a converter read it as.
	/// </summary>
	public enum EventType
	{
		Online,
		Offline,
		Single,
		Championship,
		Qualifying,
		Race,
		Warmup,
		TestDay,
		Unknown
	}
}
