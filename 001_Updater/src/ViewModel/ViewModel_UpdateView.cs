/*
 * Runs the update check when the window's Loaded command fires and ends every path by launching a
 * program and calling RequestClose, so RequestClose must be wired before Loaded fires. The version
 * URL is fetched asynchronously, and the completion callback then downloads the new file, launches
 * the main executable, or reports an error. Every error shows a message box and then falls through
 * to launching the main executable. StatusText and Progress are bound state updated from these
 * callbacks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using Quavelio.Common;
using Updater.Base;
using Updater.Model;

namespace Updater.ViewModel
{
    /// <summary>
    /// 업데이트 서버에 버전을 묻고, 새 버전이 있으면 프로그램 폴더에 받아 실행합니다. 없으면 Quavelio.exe를 실행합니다.
    /// </summary>
    public class ViewModel_UpdateView : ViewModelBase
    {
        private string statusText;
        public string StatusText { get { return statusText; } set { SetProperty(ref statusText, value); } }

        private int progress;
        public int Progress { get { return progress; } set { SetProperty(ref progress, value); } }

        public DelegateCommand Cmd_Window_Loaded { get; set; }

        /// <summary>
        /// The base directory of the running updater; the config lookup, the downloaded file and
        /// the launched executable are all resolved against it, so the updater must sit in the
        /// program folder.
        /// </summary>
        private readonly string folder = AppDomain.CurrentDomain.BaseDirectory;

        public ViewModel_UpdateView()
        {
            Cmd_Window_Loaded = new DelegateCommand(Window_Loaded);
        }

        private void Window_Loaded(object parameter)
        {
            StatusText = "업데이트 확인 중";
            try
            {
                WebClient client = new WebClient { Encoding = Encoding.UTF8 };
                client.DownloadStringCompleted += VersionReceived;
                // Only errors raised while starting the request, such as a bad URI or an
                // unreadable config file, reach the catch below; network failures surface later
                // when VersionReceived reads e.Result.
                client.DownloadStringAsync(new Uri(UpdateHandler.GetVersionUrl(folder)));
            }
            catch (Exception ex)
            {
                Fail("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요\n" + ex.Message);
            }
        }

        private void VersionReceived(object sender, DownloadStringCompletedEventArgs e)
        {
            VersionData data;
            string msg;
            try
            {
                // Reading e.Result rethrows a failed download wrapped in
                // TargetInvocationException, which is why the catch unwraps InnerException; a JSON
                // parse error lands in the same catch.
                data = UpdateHandler.ReadVersionData(e.Result, out msg);
            }
            catch (Exception ex)
            {
                Fail("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요\n" + (ex.InnerException ?? ex).Message);
                return;
            }

            // A null result means the status was not "200"; msg then carries the server's own text
            // for the message box.
            if (data == null)
                Fail(msg);
            else if (data.has_latest_app)
                Download(data);
            else
                StartQuavelio();
        }

        /// <summary>
        /// down_url + file_name 을 프로그램 폴더에 받고, 다 받으면 실행한 뒤 닫습니다.
        /// </summary>
        private void Download(VersionData data)
        {
            StatusText = "다운로드 중 (" + data.latest_app_ver + ")";
            string path = Path.Combine(folder, data.file_name);
            WebClient client = new WebClient();
            client.DownloadProgressChanged += (s, e) => Progress = e.ProgressPercentage;
            client.DownloadFileCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    Fail("다운로드에 실패하였습니다.\n" + e.Error.Message);
                    return;
                }
                // The downloaded file is started instead of the main executable.
                Process.Start(path);
                RequestClose();
            };
            client.DownloadFileAsync(new Uri(data.down_url + data.file_name), path);
        }

        private void Fail(string message)
        {
            MessageBox.Show(message, "중가비 PC Manager");
            StartQuavelio();
        }

        private void StartQuavelio()
        {
            Process.Start(Path.Combine(folder, "Quavelio.exe"));
            RequestClose();
        }
    }
}
