using System.IO;
using System.Net;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Plain HTTP downloads for the update check and the reference lap times.
	/// </summary>
	internal static class HTTP
	{
		/// <summary>
		/// Returns the text of the page at url, or null on any failure, a time-out after
		/// timeoutMs milliseconds included.
		/// </summary>
		internal static string DownloadHttpPage(string url, int timeoutMs)
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Timeout = timeoutMs;
				request.ReadWriteTimeout = timeoutMs;
				using (WebResponse response = request.GetResponse())
				using (StreamReader sr = new StreamReader(response.GetResponseStream()))
					return sr.ReadToEnd();
			}
			catch
			{
				return null;
			}
		}
	}
}
