using System;
using System.IO;
using Brarelor;
using Brarelor.WELVALIX;
using Xunit;

// The program keeps its state in static classes (DB, Plugins): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brarelor.Tests
{
	/// <summary>
	/// Points the program at bin/app, where the build lays out the exe, its data and Plugins/,
	/// as Program.Main does by starting there. Every test that touches DB calls Init first.
	/// </summary>
	internal static class TestApp
	{
		internal static readonly string Dir = FindAppDir();
		private static bool done;

		private static string FindAppDir()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
			return Path.Combine(dir, "bin", "app");
		}

		internal static void Init()
		{
			lock (Dir)
			{
				Directory.SetCurrentDirectory(Dir);
				if (done)
					return;
				DB.rootDirectory = Dir;
				// The tests never save the user's settings (Options saves itself when finalized).
				GC.SuppressFinalize(DB.options);
				DB.championship = new Championship();
				done = true;
			}
		}

		/// <summary>A fresh temporary folder for a test's own files.</summary>
		internal static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "brarelor-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
