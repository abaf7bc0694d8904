namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Base contract for log converter plugins; Initialize gives the converter its own files
	/// folder.
	/// </summary>
	public interface ILogConverter
	{
		/// <summary>
		/// Checks if the log file is supported
		/// </summary>
		/// <param name="fileName">The log filename</param>
		/// <returns>True if the file is supported</returns>
		bool IsSupportedLogFile(string fileName);

		/// <summary>
		/// Returns the information about the converter
		/// </summary>
		/// <returns>The information about the converter</returns>
		string GetAboutInfo();

		/// <summary>
		/// Initializes the converter with the working directory where the
		/// external converter files are located
		/// </summary>
		/// <param name="dir">The folder containing the files of the converter</param>
		void Initialize(string dir);
	}
}
