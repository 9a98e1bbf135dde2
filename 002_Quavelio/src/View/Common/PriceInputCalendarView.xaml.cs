/*
 * Calendar window for price input: login data and a mode number are passed to its view model, and
 * the grid's mouse handler lets the user drag the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quavelio.Model.Login;

namespace Quavelio.View.Common
{
    /// <summary>
    /// PriceInputCalendarView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PriceInputCalendarView : Window
    {
        public DateTime StandardDate;

        public PriceInputCalendarView(LoginData logindata,int mode)
        {
            InitializeComponent();
            DataContext = new Quavelio.ViewModel.Common.ViewModel_PriceInputCalendarView(logindata, mode);
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down, which this event guarantees.
            DragMove();
        }
    }
}
