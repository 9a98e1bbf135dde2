/*
 * Hosts the main window after login: it binds a view model built from the login token, registers
 * itself as the application's main window, and runs a timer that asks the update server whether a
 * newer version exists. When one does, the timer pauses while a dialog asks to update; accepting
 * launches an external program and closes the window, declining resumes the checks. The rest
 * handles borderless window chrome, namely dragging, double-click maximize, and minimize, maximize
 * and close buttons that keep two toggle buttons in step with the window state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Quavelio.Base;
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using Quavelio.ViewModel.Main;
using Quavelio.View.Common;
using Updater.Model;
namespace Quavelio.View.Main
{
    /// <summary>
    /// MainView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainView : WindowBase
    {
        public DispatcherTimer timer;

        public MainView(string Token)
        {
            this.InitializeComponent();
            this.DataContext = new ViewModel_MainBase(Token);
            Application.Current.MainWindow = this;

            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 5, 0); //시간간격 5분으로 설정
            timer.Tick += new EventHandler(Timer_Tick); 
            // The first version check runs only after one full interval, not at startup.
            timer.Start(); 
        }

        /// <summary>
        /// 윈도우 드래그
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void WindowDragMove(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down, so this handler suits
            // left-button-down events; a double-click also toggles maximize.
            this.DragMove();
            /// 프로그램 전체 창 최대화
            if (e.ClickCount == 2)
            {
                MaxNormalToggle();
            }
        }

        /// <summary>
        /// 최대화와 원래 크기를 바꾸고 maxbtn / normalbtn 중 하나만 보입니다.
        /// </summary>
        private void MaxNormalToggle()
        {
            // Restores to normal size: no border, resizing allowed, and maxbtn visible instead of
            // normalbtn.
            if (WindowState == WindowState.Maximized)
            {
                BorderThickness = new System.Windows.Thickness(0);
                WindowState = WindowState.Normal;
                this.maxbtn.Visibility = System.Windows.Visibility.Visible;
                this.normalbtn.Visibility = System.Windows.Visibility.Collapsed;
                this.ResizeMode = ResizeMode.CanResize;
                this.WindowStyle = System.Windows.WindowStyle.None;
            }
            else
            {
                // WindowStyle is SingleBorderWindow only while the state becomes Maximized and
                // returns to None afterwards, so the window ends borderless in both states, with
                // an 8-unit border and resizing disabled.
                BorderThickness = new System.Windows.Thickness(8);
                this.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
                this.WindowState = System.Windows.WindowState.Maximized;
                this.maxbtn.Visibility = System.Windows.Visibility.Collapsed;
                this.normalbtn.Visibility = System.Windows.Visibility.Visible;
                this.WindowStyle = System.Windows.WindowStyle.None;
                this.ResizeMode = ResizeMode.NoResize;
            }
        }

        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void MaxNormalButton_Click(object sender, RoutedEventArgs e)
        {
            MaxNormalToggle();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Timer_Tick(Object sender, EventArgs e)
        {
            // A new LoginHandler is created on every tick; nothing is kept between checks.
            LoginHandler handler = new LoginHandler();
            VersionData versionData;
            // getServerVersionInfo throws when the update server cannot be reached; the check is
            // then skipped until the next tick.
            try
            {
                versionData = handler.getServerVersionInfo(ConfigHandler.GetAppConfig("AppVersion"));
            }
            catch (Exception ex)
            {
                // The second argument carries the current date, for example "API오류-2024-01-31"
                // style text built as yyyy-MM-dd.
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
                return;
            }
            // If no newer version is reported, the timer keeps running and the next check follows
            // one interval later.
            if(versionData.has_latest_app == true)
            {
                // No tick while the prompt is open.
                timer.Stop();
                MessageBoxView dialog = new MessageBoxView("현재 프로그램이 업데이트 되었습니다.\n안정적인 사용을 위하여 프로그램 종료 후 업데이트 하시겠습니까?", 1);
                dialog.ShowDialog();
                if (dialog.DialogResult == true)
                {
                    // The path is relative, so the program to start is looked up from the
                    // process's working directory.
                    ProgramHandler.FileStart(@".\중가비 PC Manager.exe");
                    this.Close();
                }
                else
                {
                    timer.Start();
                }
            }
        }
    }
}
