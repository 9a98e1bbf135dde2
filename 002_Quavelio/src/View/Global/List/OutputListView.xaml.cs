/*
 * User control that loads its XAML and binds it to a list view model built from the shared input
 * view model the caller passes in.
 */
using System.Windows;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Component;
using Quavelio.ViewModel.Global;
using Quavelio.ViewModel.Global.List;

namespace Quavelio.View.Global.List
{
    /// <summary>
    /// OutputListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutputListView : UserControlBase
    {
        public OutputListView(ViewModel_InputView inputbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_OutputListView(inputbase);
        }
    }
}
