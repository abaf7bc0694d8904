using System.Drawing;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// A report exporter plugin shown as a toolbar button; its capabilities decide which exports it
	/// offers.
	/// </summary>
	public interface IReportPlugin
	{
		/// <summary>
		/// Returns the information about the report plugin
		/// </summary>
		/// <returns>A string describing the information of the report plugin</returns>
		string GetAboutInfo();

		/// <summary>
		/// Returns the caption for the button on the toolbar
		/// </summary>
		/// <returns>The caption for the button on the toolbar</returns>
		string GetButtonCaption();

		/// <summary>
		/// Returns the image for the button on the toolbar
		/// </summary>
		/// <returns>The image for the button on the toolbar</returns>
		Image GetButtonImage();

		/// <summary>
		/// Sets the plugin's working directory
		/// </summary>
		/// <param name="workingDirectory">The plugin's working directory</param>
		void SetWorkingDirectory(string workingDirectory);

		/// <summary>
		/// Returns the capabilities of the report plugin.
		/// </summary>
		/// <returns>The capabilities of the report plugin</returns>
		ReportPluginCapabilities GetCapatibilities();

		/// <summary>
		/// Exports to a specific report to an external representation using the provided report plugin context
		/// </summary>
		/// <param name="context">The report plugin context</param>
		void Export(ReportPluginContext context);
	}
}
