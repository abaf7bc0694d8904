namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Tells whether a driver is human or a bot.
	/// </summary>
	public enum Humanity
	{
		Human,
		Bot,
		Unknown
	}
}
