namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Tells whether an event ran online or offline.
	/// </summary>
	public enum EventType
	{
		Online,
		Offline,
		Unknown
	}
}
