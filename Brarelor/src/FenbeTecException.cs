/*
 * Defines an application exception base type and two subtypes, one for bad log files and one for
 * plugin failures. Every constructor only forwards the message and the optional inner exception to
 * Exception.
 */
using System;

namespace Brarelor
{
    public class FenbeTecException : Exception
    {
        public FenbeTecException(String message)
            : base(message)
        {
        }
        /// <summary>
        /// Passing the inner exception keeps the underlying cause and its stack trace reachable
        /// from the wrapper.
        /// </summary>
        public FenbeTecException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The derived types can be caught on their own or together through FenbeTecException.
    /// </summary>
    public class FenbeTecWrongLogFilesException : FenbeTecException
    {
        public FenbeTecWrongLogFilesException(String message)
            : base(message)
        {
        }
        public FenbeTecWrongLogFilesException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
    public class FenbeTecPluginErrorException : FenbeTecException
    {
        public FenbeTecPluginErrorException(String message)
            : base(message)
        {
        }
        public FenbeTecPluginErrorException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
