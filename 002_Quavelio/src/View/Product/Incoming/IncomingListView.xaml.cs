/*
 * Incoming list panel; its bindings resolve against a list view model built from the incoming base
 * passed in.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Product.Incoming;
namespace Quavelio.View.Product.Incoming
{
    /// <summary>
    /// IncomingListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IncomingListView : UserControl
    {
        public IncomingListView(ViewModel_IncomingBase incomingbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_IncomingListView(incomingbase);
        }
    }
}
