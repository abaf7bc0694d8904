using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Brarelor.WELVALIX;

namespace Brarelor.WELVALIX
{
  //// Example: pre-parse common format log files (=read as text file)
  public class Example : ICommonFormatConverter, ILogConverter
  {
    //// implementation of ICommonFormatConverter (=pre-parse of common format log files)
    List<string> ICommonFormatConverter.ConvertToCommonFormat(PluginContext context)
    {
      // Holds one entry per file, in fileNames order.
      List<string> fileContents = new List<string>();
      for (int i = 0; i < context.fileNames.Count; ++i)
      {
        string text;
        // The whole file is read into memory, and the StreamReader detects the encoding from a
        // byte order mark.
        using (System.IO.StreamReader sr = new System.IO.StreamReader(context.fileNames[i])) { text = sr.ReadToEnd(); };
        fileContents.Add(text);

        if (context.ReportProgress != null)
          context.ReportProgress(context.minProgress + (context.maxProgress - context.minProgress) * i / context.fileNames.Count);
      }
      return fileContents;
    }

    //// implementation of ILogConverter (=aspects used by mainly by converter menu and test output to files)
    string ILogConverter.GetAboutInfo()
    {
      return "Common Format (v1.3)";
    }
    public void Initialize(string dir) { }
    bool ILogConverter.IsSupportedLogFile(string fileName)
    {
      // Needs at least one character before ".cf1", so ".cf1" alone is rejected; "a.CF1.TXT"
      // matches.
      Regex re = new Regex(@"^.+\.cf1(\.txt)?$", RegexOptions.IgnoreCase);
      Match m = re.Match(fileName);
      return m.Success;
    }
  }
}
