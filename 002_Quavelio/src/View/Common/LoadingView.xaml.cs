/*
 * Loading window that fetches a remote support client on a background worker, starts it and then
 * closes itself. The constructor shows the loading adorner and starts the worker. DoWork reads the
 * file name from the download response header and skips the download if that file already exists
 * locally. Otherwise it downloads the client and launches it. Any exception opens the support web
 * page instead.
 */
using Quavelio.Common.Component.Loading;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;


namespace Quavelio.View.Common
{
    /// <summary>
    /// LoadingView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoadingView : Window
    {
        private BackgroundWorker backworker;
        public LoadingView()
        {
            InitializeComponent();
            // Flips the adorner's visibility, so it is shown only if it starts out hidden.
            LoadingAdorner.IsAdornerVisible = !LoadingAdorner.IsAdornerVisible;
            backworker = new BackgroundWorker();
            UpdateStart();
        }

        private void backworker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                System.Net.WebResponse response = System.Net.WebRequest.Create("https://remote-support.example/client/download?relayUri=quavelio").GetResponse();
                string filename = response.Headers["Content-Disposition"];
                response.Close();
                // Strips the header down to a bare name, e.g. attachment; fileName="x.exe";
                // becomes x.exe; a missing header makes Replace throw and sends control to the
                // catch.
                filename = filename.Replace("attachment; fileName=", "");
                filename = filename.Replace("\"", "");
                filename = filename.Replace(";", "");
                filename = Path.GetFileName(filename);
                if (string.IsNullOrEmpty(filename) || filename == "." || filename == "..")
                {
                    throw new IOException("Invalid file name.");
                }
                FileInfo fileInfo = new FileInfo(".\\\\" + filename);
                if (fileInfo.Exists)
                {
                    // DoWork runs off the UI thread, so closing the window and showing the message
                    // go through the dispatcher.
                    Dispatcher.Invoke(() =>
                    {
                        this.Close();
                        MessageBoxView messageBoxView = new MessageBoxView("원격지원이 이미 실행중입니다.", 2);
                        messageBoxView.ShowDialog();
                    });
                    return;
                }
                System.Net.WebClient wc = new System.Net.WebClient();
                wc.DownloadFile("https://remote-support.example/client/download?relayUri=quavelio", ".\\\\" + filename);
                Quavelio.Common.Utility.ProgramHandler.FileStart(".\\\\" + filename);
            }
            catch
            {
                System.Diagnostics.Process.Start("https://remote-support.example/quavelio");
            }
        }

        private void backworker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
         }

        /// <summary>
        /// Runs on the UI thread after DoWork finishes, so the loading window is closed on every
        /// path.
        /// </summary>
        private void backworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }

        private void UpdateStart()
        {
            backworker.DoWork += new DoWorkEventHandler(backworker_DoWork);
            backworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backworker_RunWorkerCompleted);
            backworker.WorkerReportsProgress = true;
            backworker.ProgressChanged += new ProgressChangedEventHandler(backworker_ProgressChanged);
            backworker.RunWorkerAsync();
        }
    }
}
