/*
 * Time range options for statistics, numbered from All (0) to Period (6).
 */
namespace Brarelor.WELVALIX
{
	enum StatisticsPeriod
	{
		All=0,
		Today=1,
		LastWeek=2,
		LastMonth=3,
		Since=4,
		Until=5,
		Period=6
	}
}
