/*
 * Builds the price screen from the main base, using a new ViewModel_PriceBase as its DataContext,
 * the type PriceSearchView's constructor takes.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Main;
using Quavelio.Common.Component;
using Quavelio.ViewModel.Setting.Price;

namespace Quavelio.View.Setting.Price
{
    /// <summary>
    /// PriceView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PriceView : UserControl
    {
        public PriceView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            this.DataContext = new ViewModel_PriceBase (mainbase);
        }
    }
}
