/*
 * Chooses whether records are grouped per driver or per car.
 */
namespace Brarelor.WELVALIX
{
	enum RecordsGrouping
	{
		ByDriver=0,
		ByCar=1
	}
}
