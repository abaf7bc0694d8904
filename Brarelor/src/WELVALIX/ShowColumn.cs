/*
 * Column visibility choice: shown, hidden, or Auto, numbered 0 to 2.
 */
namespace Brarelor.WELVALIX
{
	enum ShowColumn
	{
		Show=0,
		Hide=1,
		Auto=2
	}
}
