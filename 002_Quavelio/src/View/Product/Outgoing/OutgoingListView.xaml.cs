/*
 * Builds the outgoing list screen by binding its XAML layout to a new list view model that
 * receives the same outgoing base object.
 */
using Quavelio.ViewModel.Product.Outgoing;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.View.Product.Outgoing
{
    /// <summary>
    /// OutgoingListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutgoingListView : UserControl
    {
        public OutgoingListView(ViewModel_OutgoingBase outgoingbase)
        {
            InitializeComponent();
            this.DataContext = new ViewModel_OutgoingListView(outgoingbase);
        }
    }
}
