/*
 * Code-behind for a window that shows one goods item. Its data context is a
 * ViewModel_GoodsDetailView built from the main view model and that item. The wheel handler
 * scrolls the outer ScrollViwer by hand.
 */
using Quavelio.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quavelio.ViewModel.Global;
using Quavelio.ViewModel.Main;
using Quavelio.Model.Product;

namespace Quavelio.View.Global
{
    /// <summary>
    /// GoodsDetailView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GoodsDetailView : WindowBase
    {
        #region Constructor

        /// <summary>
        /// 상품상세
        /// </summary>
        /// <param name="goodsdata"></param>
        public GoodsDetailView(ViewModel_MainBase mainbase, GoodsData goodsdata)
        {
            InitializeComponent();
            DataContext = new ViewModel_GoodsDetailView(mainbase, goodsdata);
            
        }

        #endregion

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Subtracting Delta turns wheel-down (negative) into a larger offset. For example, a
            // delta of -120 at offset 200 gives 320.
            ScrollViwer.ScrollToVerticalOffset(ScrollViwer.VerticalOffset - e.Delta);
        }
    }
}
