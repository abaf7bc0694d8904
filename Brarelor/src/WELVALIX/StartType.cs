/*
 * Race start kind: standing, rolling, or Unknown when it cannot be told.
 */
namespace Brarelor.WELVALIX
{
	public enum StartType
	{
		Standing,
		Rolling,
		Unknown
	}
}
