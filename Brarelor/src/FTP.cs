using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;

namespace Brarelor
{
	/// <summary>
	/// This object suits the FTP protocol synchronization and connection.
	/// </summary>
	public class FTP
	{
		/// <summary>
		/// Size of the copy buffer used when saving downloads.
		/// </summary>
		private const int bufSize = 8 * 1024; //8KB

		/// <summary>
		/// The seed structure that is being passed with every <see cref="Brarelor.FTP.FeedBack"/> invocation.	
		/// </summary>
		public class FeedBackContext
		{
			/// <summary>
			/// Number of files to synchronize. This number symbolizes the number of files that has been found in the specified remote directory.
			/// </summary>
			public int totalFilesNumber;

			/// <summary>
			/// Number of already synchronized files. This number is in interval \x&lt;1;totalFilesNumber\x&gt;.
			/// </summary>
			public int synchronizedFilesNumber;

			/// <summary>
			/// Name of the file that has been downloaded on the last <see cref="Brarelor.FTP.FeedBack"/> invocation . 
			/// This file that were being downloaded can be associated with the synchronizedFilesNumber.
			/// </summary>
			public string statusMessage;

			/// <summary>
			/// This is the variable that should be set to true if the synchronization should be stopped before ending.
			/// </summary>
			public bool requestCancel;
		}

		/// <summary>
		/// This delegate type specification is being used in the <see cref="SynchronizeWithFTP"/> method. 
		/// If specified, the method is being invoked when <see cref="SynchronizeWithFTP"/> works and the number of already synchronized files change.
		/// </summary>
		/// <param name="context">This FeedBackContext structure holds all the necessary information about progress and synchronization status.</param>
		public delegate void FeedBack(FeedBackContext context);

		/// <summary>
		/// This delegate tells if the file named 'filename' is supported by FenbeTec.
		/// </summary>
		/// <param name="filename">Filename to check.</param>
		/// <returns>True if filename is supported, false otherwise.</returns>
		public delegate bool IsSupported(string filename);

		private static IsSupported isSupported;


		/// <summary>
		/// Adds only supported logs to ftp folder. Supported logs may be detecet with the isSupported delegate.
		/// The logs that already exist in the local directory will not be synchronized again.
		/// </summary>
		/// <param name="directory">Local directory to synchronize.</param>
		/// <param name="ftpDirectory">FTP remote directory to synchronize.</param>
		/// <param name="includeSubdirectories">Include subdirectories of the ftp directory.</param>
		/// <param name="feedBack">Delegate to get the feedback of this procedure.</param>
		/// <param name="isSupported">Delegate that tells if the certain file is supported and should be synchronized.</param>
		public static void SynchronizeWithFTP(string directory, string ftpDirectory, bool includeSubdirectories, FeedBack feedBack, IsSupported isSupported)
		{
			// Kept in a static field, so concurrent calls overwrite each other's filter.
			FTP.isSupported = isSupported;
			List<string> fs;
			fs = FTP.ListFiles(ftpDirectory, includeSubdirectories);
			List<string> fc = new List<string>();
			// Only the top level of the local folder is checked, by file name only; equal names in
			// different remote subfolders count as one file.
			foreach (string filepath in System.IO.Directory.GetFiles(directory))
			{
				fc.Add(System.IO.Path.GetFileName(filepath));
			}
			List<string> fr = new List<string>();
			foreach (string ftpFile in fs)
			{
				string localFilename = ExtractFilename(ftpFile);
				// A file already present locally is never downloaded again, even if the remote
				// copy changed.
				if (!fc.Contains(localFilename))
				{
					// With no filter, every missing remote file is fetched.
					if (isSupported != null)
					{
						if (isSupported(localFilename))
						{
							fr.Add(ftpFile);
						}
					}
					else
					{
						fr.Add(ftpFile);
					}
				}
			}
			// Progress is reported after each file is saved; a cancel keeps the files already
			// written.
			for (int i = 0; i < fr.Count; i++)
			{
				FTP.DownloadFile(fr[i], directory);
				if (feedBack != null)
				{
					FeedBackContext context = new FeedBackContext();
					context.totalFilesNumber = fr.Count;
					context.synchronizedFilesNumber = i + 1;
					context.statusMessage = fr[i];
					context.requestCancel = false;
					feedBack(context);
					if (context.requestCancel)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Downloads a file over FTP.
		/// </summary>
		/// <param name="ftpFilename">FTP file URL to download from.</param>
		/// <param name="destinationDir">Destination directory to store the downloaded file in.</param>
		public static void DownloadFile(string ftpFilename, string destinationDir)
		{
			// Get the object used to communicate with the server.
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpFilename);
			request.Method = WebRequestMethods.Ftp.DownloadFile;
			Regex ftpCredentialsToParse = new Regex(@"^ftp://(?<login>.+):(?<password>.+)@.+$");
			Match match = ftpCredentialsToParse.Match(ftpFilename);
			string login = "anonymous";
			string password = "anonymous";
			if (match.Success)
			{
				login = match.Result("${login}");
				password = match.Result("${password}");
			}
			request.Credentials = new NetworkCredential(login, password);

			string localFilename = FTP.ExtractFilename(ftpFilename);
			// The name comes from the server listing, so it must be a single plain file name
			// before it is joined to the local folder.
			if (!IsPlainFileName(localFilename))
			{
				throw new IOException("The remote file name '" + localFilename + "' is not a valid local file name.");
			}

			FtpWebResponse response = (FtpWebResponse)request.GetResponse();
			Stream responseStream = response.GetResponseStream();

			// The folder is concatenated without a separator, so destinationDir must end with a
			// backslash.
			FTP.SaveStreamAsFile(destinationDir + localFilename, responseStream);
			responseStream.Close();

			response.Close();

		}

		private static bool IsPlainFileName(string filename)
		{
			if (string.IsNullOrEmpty(filename) || filename == "." || filename == "..")
			{
				return false;
			}
			if (filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				return false;
			}
			// Rejects anything that still carries a directory part.
			return Path.GetFileName(filename) == filename;
		}

		private static void SaveStreamAsFile(string filename, Stream stream)
		{

			using (Stream file = System.IO.File.Create(filename))
			{
				byte[] buffer = new byte[FTP.bufSize];
				int readCount;
				// Copies until Read returns zero, which marks the end of the stream.
				while ((readCount = stream.Read(buffer, 0, FTP.bufSize)) != 0)
				{
					file.Write(buffer, 0, readCount);
				}
				file.Close();
			}
		}



		private static string ExtractFilename(string ftpFilename)
		{
			// Takes everything after the last slash; a URL ending in a slash or without one gives
			// an empty name.
			Regex filenamePattern = new Regex(@"^.*/(?<filename>.+)$");

			Match match = filenamePattern.Match(ftpFilename);
			if (match.Success)
			{
				return match.Result("${filename}");
			}
			else
			{
				return "";
			}
		}

		internal static string TransformFtpDirectoryNameToLocalFolderName(string ftpDirectory)
		{
			string directoryName = DB.options.ftpCacheFolder + @"\" + ftpDirectory.Replace(@"ftp://", "").Replace(@"/", "_") + @"\";
			Regex ftpCredentialsToParse = new Regex(@"^\w+://(?<login>.+)\:(?<password>.+)\@.+$");
			Match match = ftpCredentialsToParse.Match(ftpDirectory);
			// Credentials are removed first so they do not appear in the folder name.
			if (match.Success)
			{
				string login = match.Result("${login}");
				string password = match.Result("${password}");
				string ftpAdr = ftpDirectory.Replace(login + ":" + password + "@", "");
				directoryName = DB.options.ftpCacheFolder + @"\" + ftpAdr.Replace(@"ftp://", "").Replace(@"/", "_") + @"\";
			}
			return directoryName;
		}

		/// <summary>
		/// Browses ftp directory to list the filenames
		/// </summary>
		/// <param name="ftpDirectory">ftp directory to list</param>
		/// <param name="includeSubdirectories">Include subdirectories of the ftp directory</param>
		/// <returns>List of files to download</returns>
		public static List<string> ListFiles(string ftpDirectory, bool includeSubdirectories)
		{
			List<string> directories;
			List<string> files;
			FTP.ListDirectory(ftpDirectory, out directories, out files);
			// Recurses into every subfolder; a cycle of links on the server would never end.
			if (includeSubdirectories & directories.Count > 0)
			{
				foreach (string directory in directories)
				{
					List<string> newFiles = ListFiles(directory, true);
					files.AddRange(newFiles);
				}
			}
			return files;
		}

		/// <summary>
		/// Browses ftp directory and divides the list into directories and the list of filenames.
		/// </summary>
		/// <param name="ftpDirectory">ftp directory to list</param>
		/// <param name="directories">Lists the directories</param>
		/// <param name="files">Lists the files</param>
		public static void ListDirectory(string ftpDirectory, out List<string> directories, out List<string> files)
		{
			// Get the object used to communicate with the server.
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpDirectory);
			request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;

			Regex ftpCredentialsToParse = new Regex(@"^ftp://(?<login>.+):(?<password>.+)@.+$");
			Match match = ftpCredentialsToParse.Match(ftpDirectory);
			string login = "anonymous";
			string password = "anonymous";
			if (match.Success)
			{
				login = match.Result("${login}");
				password = match.Result("${password}");
			}
			request.Credentials = new NetworkCredential(login, password);
			// Ask the server to keep the connection open
			request.KeepAlive = true;

			
			FtpWebResponse response = (FtpWebResponse)request.GetResponse();
			
			Stream responseStream = response.GetResponseStream();
			StreamReader reader = new StreamReader(responseStream);
			
			directories = new List<string>();
			files = new List<string>();

			string tmpline;
			while ((tmpline = reader.ReadLine()) != null)
			{
				// Keeps only lines starting with 'd' or '-' that are long enough to hold a name
				// after column 55.
				if( tmpline.Length > 55 && (tmpline[0] == 'd' || tmpline[0] == '-') )
				{
					// Assumes a fixed-width Unix-style listing whose name starts at column 55;
					// other server formats give wrong names.
					string filename = tmpline.Substring(55);
					if (filename != "." && filename != "..")
					{
						// Everything that is not a directory is treated as a file.
						if (tmpline[0] == 'd')
						{
							directories.Add(ftpDirectory + "/" + filename);
						}
						else
						{
							files.Add(ftpDirectory + "/" + filename);
						}
					}
				}
			}
			reader.Close();
			response.Close();
		}
	}
}
