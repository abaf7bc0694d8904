/*
 * Callback types: one takes a report plugin context, one a progress percentage.
 */
namespace Brarelor.WELVALIX
{
	public delegate void ReportPluginAction(ReportPluginContext context);
	public delegate void ReportProgress(double percent);
}
