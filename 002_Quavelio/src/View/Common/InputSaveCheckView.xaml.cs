/*
 * Window that shows a save check for input data: the caller's hashtable goes to a save-check view
 * model, which becomes the data context for binding.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Common;

namespace Quavelio.View.Common
{
    /// <summary>
    /// InputSaveCheckView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InputSaveCheckView : Base.WindowBase
    {
        public InputSaveCheckView(Hashtable table)
        {
            InitializeComponent();
            DataContext = new Quavelio.ViewModel.Common.ViewModel_SaveCheckView(table);
        }
    }
}
