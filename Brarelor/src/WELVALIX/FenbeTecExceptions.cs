namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Exception class
	/// </summary>
	public class FenbeTecException : System.Exception
	{

		/// <summary>
		/// Base type for this application's own errors; catching it also catches the wrong-log-file
		/// and plugin-error exceptions below, which derive from it.
		/// </summary>
		public FenbeTecException( string message )
			: base(message)
		{
		}

		public FenbeTecException( string message, System.Exception innerException )
			: base(message, innerException)
		{
		}

	}

	/// <summary>
	/// Exception class for wrong log files.
	/// </summary>
	public class FenbeTecWrongLogFilesException : FenbeTecException
	{

		/// <summary>
		/// Carries the message only; use the two-argument form to keep the underlying exception as
		/// InnerException.
		/// </summary>
		public FenbeTecWrongLogFilesException(string message)
			: base(message)
		{
		}

		public FenbeTecWrongLogFilesException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}

	}



	/// <summary>
	/// Exception class for plugin errors
	/// </summary>
	public class FenbeTecPluginErrorException : FenbeTecException
	{

		public FenbeTecPluginErrorException(string message)
			: base(message)
		{
		}

		public FenbeTecPluginErrorException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}

	}

}
