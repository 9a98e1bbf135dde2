/*
 * Progress window whose bar runs from zero to a maximum given by the caller. Callers push values
 * through Process, and the window closes itself once the bar reaches its maximum. It also closes
 * when the cancel button is pressed, which clears check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quavelio.View.Common
{
    /// <summary>
    /// ProgressBarView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProgressBarView : Window
    {
        public ProgressBar pgbar;
        /// <summary>
        /// Stays true until the cancel button is clicked, letting the caller tell a cancel from a
        /// normal finish.
        /// </summary>
        public bool check = true;

        public ProgressBarView(int Maximum, String title)
        {
            InitializeComponent();
            this.title.Text = title;
            pgbar = pbStatus;
            pgbar.Minimum = 0;
            pgbar.Maximum = Maximum;
            pgbar.Value = 0;
        }
        public ProgressBarView(int Maximum, String title,bool Cancel)
        {
            InitializeComponent();
            this.title.Text = title;
            pgbar = pbStatus;
            pgbar.Minimum = 0;
            pgbar.Maximum = Maximum;
            pgbar.Value = 0;
            // Only this constructor shows the cancel button.
            CancelBtn.Visibility = Visibility.Visible;
        }

        // Delegate to use for Cross Thread Operation  
        private delegate void UpdateProgressBarDelegate(
            System.Windows.DependencyProperty dp, Object value);

        public void Process(double value)
        {
            UpdateProgressBarDelegate updatePbDelegate =
                new UpdateProgressBarDelegate(pgbar.SetValue);
            // Invoke is synchronous, so the value is set before the comparison below runs.
            Application.Current.Dispatcher.Invoke(updatePbDelegate,
                System.Windows.Threading.DispatcherPriority.Background,
                new object[] { ProgressBar.ValueProperty, value });
            // WPF coerces Value into the range, so with Maximum 10 both Process(10) and
            // Process(12) close the window, while Process(9.5) does not.
            if (pgbar.Value == pgbar.Maximum)
            {
                this.Close();
            }
        }

        private void WindowBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            check = false;
            this.Close();
        }
    }
}
