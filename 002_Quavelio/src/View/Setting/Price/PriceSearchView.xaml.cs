/*
 * Builds the price search screen on Base.UserControlBase, binding its layout to a new search view
 * model created from the price base.
 */
using Quavelio.ViewModel.Setting.Price;

namespace Quavelio.View.Setting.Price
{
    /// <summary>
    /// PriceSearchView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PriceSearchView : Base.UserControlBase
    {
        public PriceSearchView(ViewModel_PriceBase pricebase)
        {
            InitializeComponent();
            DataContext = new ViewModel_PriceSearchView(pricebase);
        }
    }
}
