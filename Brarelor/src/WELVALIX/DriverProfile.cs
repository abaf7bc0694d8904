/*
 * Parses the key = value lines of a profile text into a lookup table. Keys are lowercased, and
 * only the first value of a repeated key is kept. The constructor also returns the alias entry
 * through its out parameter, or null if there is none.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Driver profile (parameters from *.gtlprofile file)
	/// </summary>
	public class DriverProfile
	{
		readonly Dictionary<String, String> parameters;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="profileString">Profile content</param>
		public DriverProfile(String profileString, out String alias)
		{
			// Dropping carriage returns lets the split on newline handle CRLF text.
			profileString = profileString.Replace("\r", "");
			parameters = new Dictionary<String, String>();
			Regex paramExtractor = new Regex("^\\s*(?<key>\\S+)\\s*=\\s*(?<value>.*)\\s*$",
											 RegexOptions.IgnoreCase | RegexOptions.Multiline);
			foreach (String line in profileString.Split('\n'))
			{
				Match m = paramExtractor.Match(line);
				if (!m.Success)
					continue;
				String key = m.Result("${key}").ToLower();
				String value = m.Result("${value}");
				// A later line with the same key is ignored.
				if (!parameters.ContainsKey(key))
					parameters.Add(key, value);
			}
			if (parameters.ContainsKey("alias"))
				alias = parameters["alias"];
			else
				alias = null;
		}

		public string this[string key]
		{
			get
			{
				// The key is not lowercased here, so it must already be lowercase to match. A
				// missing key gives null.
				return parameters.ContainsKey(key) ? parameters[key] : null;
			}
		}
	}
}
