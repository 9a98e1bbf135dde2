/*
 * Window whose constructor only loads the markup and sets the binding source, a view model built
 * from the given mode and goods collection.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Product;
using Quavelio.ViewModel.Common;
using System.Collections.ObjectModel;

namespace Quavelio.View.Common
{
    /// <summary>
    /// GoodsListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GoodsListView : WindowBase
    {
        public GoodsData goods = new GoodsData();

        public GoodsListView(int mode, ObservableCollection<GoodsData> list)
        {
            InitializeComponent();
            // Assigned after InitializeComponent so bindings declared in the XAML resolve against
            // this view model.
            DataContext = new ViewModel_GoodsListView(mode, list);
        }
    }
}
