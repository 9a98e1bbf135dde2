/*
 * Shows the pay left list, whose markup binds to a view model built from the given pay base.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Pay;
namespace Quavelio.View.Pay
{
    /// <summary>
    /// PayLeftListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PayLeftListView : UserControl
    {
        public PayLeftListView(ViewModel_PayBase paybase)
        {
            InitializeComponent();
            // Set after InitializeComponent so that the loaded bindings resolve against this view
            // model.
            DataContext = new ViewModel_PayLeftListView(paybase);
        }
    }
}
