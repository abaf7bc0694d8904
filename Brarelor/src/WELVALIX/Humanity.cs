namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Tells whether a driver is human or a bot, and for humans whether the local player or a remote one.
	/// </summary>
	public enum Humanity
	{
		Human,
		Bot,
		LocalHuman,
		Remote,
		Unknown
	}
}
