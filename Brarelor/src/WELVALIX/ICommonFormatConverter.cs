using System.Collections.Generic;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// A converter that returns the championship as text lines in the common format.
	/// </summary>
	public interface ICommonFormatConverter : ILogConverter
	{
		/// <summary>
		/// Converts the championship saved in the CommonFormat style using the provided plugin context
		/// </summary>
		/// <param name="context">The plugin context used for communcating with welvalix</param>
		/// <returns>All lines of the cst file</returns>
		List<string> ConvertToCommonFormat(PluginContext context);
	}
}
