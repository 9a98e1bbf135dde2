/*
 * Output counterpart of the input save check window, built on the same save-check view model type,
 * which receives the caller's hashtable and serves as data context.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Common;

namespace Quavelio.View.Common
{
    /// <summary>
    /// OutputSaveCheckView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutputSaveCheckView : Base.WindowBase
    {
        public OutputSaveCheckView(Hashtable table)
        {
            InitializeComponent();
            DataContext = new Quavelio.ViewModel.Common.ViewModel_SaveCheckView(table);
        }
    }
}
