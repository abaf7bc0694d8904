/*
 * Holds the text of a .plr file and reads or rewrites quoted name = "value" settings in it with
 * regular expressions. GetPLRFile and FindAllPLRs load files into memory. The indexer changes only
 * that in-memory text, and Save writes it back to disk through a temporary file in the same
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace Brarelor.WELVALIX
{
	/// <summary>
	/// Has methods to work with PLR files
	/// </summary>
	class PLRFile
	{
		string content;
		string filename;
		public string this[string param]
		{
			get
			{
				// Spaces in the name match any run of whitespace, and case is ignored. Characters
				// with regex meaning in the name act as pattern syntax. The first value found is
				// returned trimmed, or null.
				Regex reg = new Regex("^\\s*" + param.Replace(" ", "\\s+") + "\\s*=\\s*\"(?<value>.*)\"",
					RegexOptions.IgnoreCase | RegexOptions.Multiline);
				Match m = reg.Match(content);
				if (!m.Success)
					return null;
				return m.Result("${value}").Trim();
			}
			set
			{
				// Setting an absent name does nothing. Every matching line is replaced, without
				// its leading whitespace, by the name exactly as given followed by ="value".
				Regex reg = new Regex("^(?<param>\\s*" + param.Replace(" ", "\\s+") + "\\s*=\\s*\".*\")",
										RegexOptions.IgnoreCase | RegexOptions.Multiline);
				Match m = reg.Match(content);
				if (!m.Success)
					return;
				content = reg.Replace(content, param + "=\"" + value + "\"");
			}
		}

		/// <summary>
		/// Returns driver name calculated from its filename
		/// </summary>
		public string GetDriverName()
		{
			// Returns the file name without extension only while the file still exists; otherwise
			// it returns an empty string.
			if (File.Exists(filename))
				return Path.GetFileNameWithoutExtension(filename);
			return "";
		}

		public void Save()
		{
			if (!File.Exists(filename))
				return;
			// The content is first written to a randomly named file, and the original is replaced
			// only after that write has finished.
			bool saved = false;
			string tmpFilename = Path.GetDirectoryName(filename) + "\\" + Path.GetRandomFileName();
			StreamWriter sw = null;
			try
			{
				sw = new StreamWriter(File.Create(tmpFilename));
				sw.Write(content);
				saved = true;
			}
			finally
			{
				if (sw != null)
					sw.Close();
			}
			if (saved)
			{
				// Deletes the original, copies the temporary file into its place, then removes the
				// temporary file.
				File.Delete(filename);
				File.Copy(tmpFilename, filename, true);
				File.Delete(tmpFilename);
			}
		}

		/// <summary>
		/// Scans the folder for PLR files
		/// </summary>
		/// <param name="folder">Folder to scan</param>
		/// <returns>List of PLRFile objects</returns>
		public static List<PLRFile> FindAllPLRs(string folder)
		{
			List<PLRFile> files = new List<PLRFile>();
			if (!Directory.Exists(folder))
				return files;
			// Subfolders are searched too; a missing folder gives an empty list.
			string[] all = Directory.GetFiles(folder, "*.plr", SearchOption.AllDirectories);
			foreach (string plr in all)
				files.Add(GetPLRFile(plr));
			return files;
		}

		/// <summary>
		/// Returns PLRFile object
		/// </summary>
		public static PLRFile GetPLRFile(string filename)
		{
			PLRFile plr = null;
			StreamReader sr = null;
			try
			{
				// A read failure propagates after the reader is closed, so no PLRFile is returned.
				sr = new StreamReader(filename);
				plr = new PLRFile();
				plr.filename = filename;
				plr.content = sr.ReadToEnd();
			}
			finally
			{
				if (sr != null)
					sr.Close();
			}
			return plr;
		}
	}
}
