/*
 * Reads every listed file whole into a list of strings, one entry per file, and accepts files by
 * their name pattern.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Brarelor
{
    public class Example : ICommonFormatConverter, ILogConverter
    {
        List<string> ICommonFormatConverter.ConvertToCommonFormat(PluginContext context)
        {
            List<string> result = new List<string>();
            for (int i = 0; i < context.fileNames.Count; i++)
            {
                string line;
                System.IO.StreamReader file = new System.IO.StreamReader(context.fileNames[i]);
                line = file.ReadToEnd();
                file.Close();
                // Each file's full text becomes one entry, in fileNames order.
                result.Add(line);
                // Progress is reported after each file; with min 0, max 100 and four files it
                // reports 0, 25, 50, 75, so maxProgress is never reached here.
                if (context.ReportProgress != null)
                    context.ReportProgress(context.minProgress+(context.maxProgress-context.minProgress)*i/context.fileNames.Count);
            }
            return result;
        }
        string ILogConverter.GetAboutInfo()
        {
            return "Common Format (v1.3)";
        }
        public void Initialize(string dir)
        {
        }
        bool ILogConverter.IsSupportedLogFile(string fileName)
        {
            // Matches names ending in .cf1 or .cf1.txt in any case, such as "a.CF1.TXT"; a bare
            // ".cf1" fails because .+ needs a character first.
            Regex re = new Regex("^.+\\.cf1(\\.txt)?$", RegexOptions.IgnoreCase);
            Match m = re.Match(fileName);
            return m.Success;
        }
    }
}
