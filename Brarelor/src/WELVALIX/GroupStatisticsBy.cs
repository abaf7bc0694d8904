/*
 * Chooses whether statistics are grouped per driver, track or car.
 */
namespace Brarelor.WELVALIX
{
	enum GroupStatisticsBy
	{
		Driver = 0,
		Track = 1,
		Car = 2
	}
}
