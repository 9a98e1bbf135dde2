/*
 * Builds the dashboard screen straight from the main base object, binding the loaded XAML layout
 * to a new dashboard view model that wraps it.
 */
using System.Windows;
using System.Windows.Controls;

using Quavelio.ViewModel.Main;
using Quavelio.Common.Component;
using Quavelio.ViewModel.Report.DashBoard;

namespace Quavelio.View.Report.DashBoard
{
    /// <summary>
    /// DashBoardView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DashBoardView : UserControl
    {
        public DashBoardView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            this.DataContext = new ViewModel_DashBoardView(mainbase);
        }
    }
}
