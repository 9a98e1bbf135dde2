/*
 * Builds the outgoing search screen on Base.UserControlBase rather than UserControl, and binds it
 * to a new search view model built from the outgoing base.
 */
using Quavelio.ViewModel.Product.Outgoing;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.View.Product.Outgoing
{
    /// <summary>
    /// OutgoingSearchView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutgoingSearchView : Base.UserControlBase
    {
        public OutgoingSearchView(ViewModel_OutgoingBase outgoingbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_OutgoingSearchView(outgoingbase);
        }
    }
}
