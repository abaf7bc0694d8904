/*
 * Modal progress dialog that synchronizes an FTP directory into a local folder on a
 * BackgroundWorker, starting as soon as it is constructed. FTP_FeedBack is called back during the
 * sync and forwards progress to the UI thread, which updates the bar, label and log. On success a
 * one-second timer closes the dialog with OK after the caller's file list has been extended; on
 * failure the error is logged and Retry and Close are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Brarelor.WELVALIX;

namespace Brarelor.Forms
{
    public partial class FormFTP : Form
    {
        /// <summary>
        /// Set once the worker completes or a cancel is handed to the FTP layer; until then
        /// FormClosing refuses to close.
        /// </summary>
        bool formCouldBeClosed = false;
        string ftpDirectory;
        /// <summary>
        /// Caller's list; after a successful sync every file directly in the local folder is
        /// appended to it.
        /// </summary>
        List<string> fileNames;

        public FormFTP(string ftpDirectory, List<string> fileNames)
        {
            InitializeComponent();

            this.ftpDirectory = ftpDirectory;
            this.fileNames = fileNames;

            Start();
        }

        void Start()
        {
            buttonRetry.Enabled = false;
            buttonStop.Enabled = false;
            buttonStop.Text = "Stop";
            progressBarFTP.Value = progressBarFTP.Minimum;
            Text = "Synchronizing with " + ftpDirectory + " ...";
            labelProgress.Text = "Checking for new files...";

            backgroundWorker1.RunWorkerAsync();
        }

        bool IsSupported(string filename)
        {
            bool ret = false;

            foreach (ILogConverter c in Plugins.converters)
            {
                if (c.IsSupportedLogFile(filename))
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        internal void FTP_FeedBack(FTP.FeedBackContext context)
        {
            // Percent done, e.g. 15 of 60 files gives 25; the context itself travels as UserState.
            backgroundWorker1.ReportProgress((int)(context.synchronizedFilesNumber / (double)context.totalFilesNumber * 100), context);
            
            // Stop's CancelAsync only raises this flag, so cancellation reaches the FTP code
            // through the shared context's requestCancel.
            if (backgroundWorker1.CancellationPending)
            {
                context.requestCancel = true;
                formCouldBeClosed = true;
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            string localDirectory = FTP.TransformFtpDirectoryNameToLocalFolderName(ftpDirectory);

            if (!Directory.Exists(localDirectory))
            {
                Directory.CreateDirectory(localDirectory);
            }

            // Sync exceptions are returned as the Result instead of thrown; RunWorkerCompleted
            // checks both this and e.Error.
            try
            {
                FTP.SynchronizeWithFTP(localDirectory, ftpDirectory, DB.options.ftpCheckSubfolders, new FTP.FeedBack(FTP_FeedBack), new FTP.IsSupported(IsSupported));
            }
            catch (Exception exc)
            {
                e.Result = exc;
                return;
            }

            fileNames.AddRange(Directory.GetFiles(localDirectory));

            e.Result = null;
        }

        void Error(Exception e)
        {
            labelProgress.Text = "Error";
            textBoxDetails.AppendText(e.Message + "\r\n\r\n");
            buttonStop.Text = "Close";
            buttonStop.Enabled = true;
            buttonRetry.Enabled = true;
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            buttonStop.Enabled = true;

            FTP.FeedBackContext context = e.UserState as FTP.FeedBackContext;

            // Reports with a total of -1 leave the bar, label and log unchanged.
            if (context.totalFilesNumber != -1)
            {
                progressBarFTP.Value = e.ProgressPercentage;

                textBoxDetails.AppendText(context.statusMessage + "\r\n");
                labelProgress.Text = "Downloaded: " + context.synchronizedFilesNumber + " of " + context.totalFilesNumber;
            }
        }

        /// <summary>
        /// The timer is enabled only after success, so OK is set when formCouldBeClosed is already
        /// true.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Exception exception = e.Error != null ? e.Error : e.Result as Exception;
            if (exception != null)
            {
                Error(exception);
            }
            else
            {
                timer1.Enabled = true;
            }

            formCouldBeClosed = true;
        }

        /// <summary>
        /// Acts as Stop while the worker runs and as Close afterwards, once Error has relabeled it.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
            }
            else
            {
                Close();
            }
        }

        private void FormFTP_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !formCouldBeClosed;
        }

        private void buttonRetry_Click(object sender, EventArgs e)
        {
            Application.DoEvents();

            Start();
        }
    }
}
