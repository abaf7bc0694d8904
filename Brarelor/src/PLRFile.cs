/*
 * Keeps a text file's whole content in memory and exposes quoted key="value" lines through a regex
 * indexer; Save writes the edited content back. FindAllPLRs loads every .plr file under a folder,
 * subfolders included.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace Brarelor
{
    class PLRFile
    {
        string content;
        string filename;

        /// <summary>
        /// Driver name is the file name without extension, or empty if the file is gone.
        /// </summary>
        public string GetDriverName()
        {
            if (File.Exists(filename))
            {
                return Path.GetFileNameWithoutExtension(filename);
            }
            else
                return "";
        }

        /// <summary>
        /// Writes to a randomly named file in the same folder first, and replaces the original only
        /// after that write succeeds; does nothing if the original no longer exists.
        /// </summary>
        public void Save()
        {
            if (!File.Exists(filename))
            {
                return;
            }

            bool success = false;
            string tempFilename = Path.GetDirectoryName(filename) + "\\" + Path.GetRandomFileName();
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(File.Create(tempFilename));
                sw.Write(content);

                success = true;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }

            if (success)
            {
                File.Delete(filename);
                File.Copy(tempFilename, filename, true);
                File.Delete(tempFilename);
            }
        }

        static public List<PLRFile> FindAllPLRs(string folder)
        {
            List<PLRFile> list = new List<PLRFile>();

            if (!Directory.Exists(folder))
            {
                return list;
            }

            string[] filenames = Directory.GetFiles(folder, "*.plr", SearchOption.AllDirectories);

            foreach (string filename in filenames)
            {
                list.Add(GetPLRFile(filename));
            }

            return list;
        }

        /// <summary>
        /// Read errors propagate to the caller, so one unreadable file makes FindAllPLRs throw.
        /// </summary>
        static public PLRFile GetPLRFile(string filename)
        {
            PLRFile ret = null;
            StreamReader stream = null;

            try
            {
                stream = new StreamReader(filename);

                ret = new PLRFile();
                ret.filename = filename;
                ret.content = stream.ReadToEnd();
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Keys match at a line start, case-insensitively, with each space allowing any run of
        /// whitespace; the value runs to the last quote on that line.
        /// </summary>
        public string this[string param]
        {
            get
            {
                Regex re = new Regex("^\\s*" + param.Replace(" ", "\\s+") + "\\s*=\\s*\"(?<value>.*)\"", RegexOptions.Multiline | RegexOptions.IgnoreCase);

                Match m = re.Match(content);
                if (!m.Success)
                {
                    return null;
                }
               
                return m.Result("${value}").Trim();
            }
            set
            {
                Regex re = new Regex("^(?<param>\\s*" + param.Replace(" ", "\\s+") + "\\s*=\\s*\".*\")", RegexOptions.Multiline | RegexOptions.IgnoreCase);

                Match m = re.Match(content);
                if (!m.Success)
                {
                    return;
                }
                
                // Every matching line is rewritten in normalized form, e.g. '  Race Laps = "5"'
                // set to 10 becomes 'Race Laps="10"'; a missing key is not added.
                content = re.Replace(content, param + "=\"" + value + "\"");
            }
        }
    }
}
