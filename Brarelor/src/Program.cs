using System;
using System.IO;
using System.Windows.Forms;

namespace Brarelor
{
	static class Program
	{
		/// <summary>
		/// LapLabels.txt, options.bin and the templates are read relative to the current
		/// directory, so it is set to the exe folder first.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
			MainForm mainForm = new MainForm();
			// The start-up checks run here, not in MainForm, so a MainForm made elsewhere (tests)
			// reaches no server.
			mainForm.Shown += delegate
			{
				mainForm.CheckForUpdates();
				MainForm.FindGamesPaths();
				mainForm.VerifyExtraStats();
			};
			Application.Run(mainForm);
		}
	}
}
