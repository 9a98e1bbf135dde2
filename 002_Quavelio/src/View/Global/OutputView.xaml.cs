/*
 * Code-behind for a window whose data context is a ViewModel_OutputView built from the main view
 * model and the given collection of goods.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Global;
using Quavelio.ViewModel.Main;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Model.Product;
using Quavelio.Common.Component;

namespace Quavelio.View.Global
{
    /// <summary>
    /// OutputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutputView : WindowBase
    {
        #region Field

        /// <summary>
        /// Public field that starts as an empty string rather than null. It holds whatever outside
        /// code writes to it.
        /// </summary>
        public string result = string.Empty;

        /// <summary>
        /// Also public and starting empty, not null.
        /// </summary>
        public string Ship_id = string.Empty;
        #endregion
        #region Constructor

        /// <summary>
        /// 출고확인서작성
        /// </summary>
        public OutputView(ViewModel_MainBase mainbase, ObservableCollection<GoodsData> goodslist)
        {
            InitializeComponent();
            DataContext = new ViewModel_OutputView(mainbase, goodslist);
            
        }

        #endregion
    }
}
