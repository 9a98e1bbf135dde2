/*
 * Shows a message dialog whose content comes from ViewModel_MessageBoxView and, in mode 2, closes
 * itself after a short countdown. The constructors store the mode and set CloseTimeSecond to 1 for
 * mode 2 and to 0 otherwise. Window_Loaded starts the DispatcherTimer only when that value is
 * above zero. Each tick then counts the second field down on the OK button until the window
 * closes.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Common;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Quavelio.Common.Component;

namespace Quavelio.View.Common
{
    public partial class MessageBoxView
    {
        public int CloseTimeSecond { get; set; }
        public string OutputText = string.Empty;
        private int Mode = 0;
        private DispatcherTimer closeTimer;
        /// <summary>
        /// Countdown start shared by the ticks. At a 1-second interval the button shows (1) after
        /// one second, and the window closes after two.
        /// </summary>
        private int second = 2;
        public MessageBoxView()
        {
            InitializeComponent();
        }

        public MessageBoxView(string message, int mode) : this()
        {

            this.Mode = mode;

            this.DataContext = new ViewModel_MessageBoxView(message, mode);
            if (this.Mode == 2)
            {
                CloseTimeSecond = 1;
            }
            else
            {
                CloseTimeSecond = 0;
            }


            Okbtn.Content = "확인";
        }
        public MessageBoxView(string title, string message, int mode) : this()
        {

            this.Mode = mode;

            this.DataContext = new ViewModel_MessageBoxView(title, message, Mode);
            if (this.Mode == 2)
            {
                CloseTimeSecond = 1;
                Okbtn.Content = "확인";
            }
            else
            {
                CloseTimeSecond = 0;
            }
        }


        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (CloseTimeSecond > 0)
            {
                CloseTimerStart();
            }
        }

        private void CloseTimerTick(object sender, EventArgs e)
        {
            try
            {
                second--;

                Okbtn.Content = $"확인({second})";

                if (second == 0)
                {
                    // Ticks stop before the close so the handler cannot fire again for a window
                    // that is already closed.
                    closeTimer.IsEnabled = false;
                    // A timed-out dialog reports false to whoever called ShowDialog.
                    this.DialogResult = false;
                    this.Close();
                }
            }
            catch { }
        }

        private void CloseTimerStart()
        {
            closeTimer = new DispatcherTimer();
            closeTimer.Interval = new TimeSpan(0, 0, CloseTimeSecond);
            closeTimer.Tick += this.CloseTimerTick;
            closeTimer.IsEnabled = true;
            closeTimer.Start();
        }
    }
}
