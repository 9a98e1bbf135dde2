/*
 * Shows the price list screen, bound to a new ViewModel_PriceListView built from the caller's
 * ViewModel_PriceBase.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Setting.Price;

namespace Quavelio.View.Setting.Price
{
    /// <summary>
    /// PriceListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PriceListView : UserControlBase
    {
        public PriceListView(ViewModel_PriceBase pricebase)
        {
            InitializeComponent();
            DataContext = new ViewModel_PriceListView(pricebase);
        }
    }
}
