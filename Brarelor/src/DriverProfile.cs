/*
 * Parses profile text made of "key = value" lines into a lookup with lower-case keys, and returns
 * the alias entry through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Brarelor
{
    public class DriverProfile
    {
        Dictionary<String, String> parameters;
        /// <summary>
        /// This returns null for a missing key. Stored keys are lower-case and this getter does not
        /// lower-case its argument, so callers must pass lower-case keys.
        /// </summary>
        public String this[String key]
        {
            get
            {
                if (!parameters.ContainsKey(key))
                    return null;
                return parameters[key];
            }
        }

        public DriverProfile(string profileString, out String alias)
        {
            // Удалим \r, оставим \n.
            profileString = profileString.Replace("\r", "");

            parameters = new Dictionary<string, string>();
            // The key is the first run of non-space characters before '=', and the value is the
            // rest of the line. Greedy .* keeps trailing spaces, so "  Alias = Bob  " gives key
            // "alias" and value "Bob  ".
            Regex keyValueMatching = new Regex("^\\s*(?<key>\\S+)\\s*=\\s*(?<value>.*)\\s*$",
                RegexOptions.Multiline | RegexOptions.IgnoreCase);
            foreach (string line in profileString.Split('\n'))
            {
                Match m = keyValueMatching.Match(line);
                // Lines with no '=' after a key, including blank lines, are skipped.
                if (!m.Success)
                    continue;
                string key = m.Result("${key}").ToLower();
                string value = m.Result("${value}");
                // When a key repeats, the first occurrence wins and later ones are ignored.
                if (!parameters.ContainsKey(key))
                    parameters.Add(key, value);
            }
            if (parameters.ContainsKey("alias"))
                alias = parameters["alias"];
            else
                alias = null;
        }
    }
}
