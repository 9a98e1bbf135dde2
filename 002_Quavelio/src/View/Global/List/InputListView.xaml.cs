/*
 * User control whose data context is a ViewModel_InputListView built from the given
 * ViewModel_InputView. This ties the list's model to its parent window's model.
 */
using Quavelio.Base;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Quavelio.ViewModel.Global;
using Quavelio.ViewModel.Global.List;

namespace Quavelio.View.Global.List
{
    /// <summary>
    /// InputListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InputListView : UserControlBase
    {
        #region Constructor

        public InputListView(ViewModel_InputView inputbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_InputListView(inputbase);
        }

        #endregion
    }
}
