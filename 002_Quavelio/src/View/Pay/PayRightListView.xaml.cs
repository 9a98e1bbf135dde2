/*
 * Shows the pay right list; its bindings target a right-list view model built from the pay base
 * passed in.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Pay;
namespace Quavelio.View.Pay
{
    /// <summary>
    /// PayRightListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PayRightListView : UserControl
    {
        public PayRightListView(ViewModel_PayBase paybase)
        {
            InitializeComponent();
            DataContext = new ViewModel_PayRightListView(paybase);
        }
    }
}
