/*
 * Incoming search panel on UserControlBase, bound to a search view model made from the given
 * incoming base, as the other incoming views are.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.ViewModel.Product.Incoming;
namespace Quavelio.View.Product.Incoming
{
    /// <summary>
    /// IncomingSearchView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IncomingSearchView : UserControlBase
    {
        public IncomingSearchView(ViewModel_IncomingBase incomingbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_IncomingSearchView(incomingbase);
        }
    }
}
