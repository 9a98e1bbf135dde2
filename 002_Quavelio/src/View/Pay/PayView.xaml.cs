/*
 * Top-level pay screen that builds a ViewModel_PayBase from the main base as its DataContext; that
 * type is what the pay list and search views take.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Pay;
namespace Quavelio.View.Pay
{
    /// <summary>
    /// PayView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PayView : UserControl
    {

        public PayView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_PayBase(mainbase);
        }
    }
}
