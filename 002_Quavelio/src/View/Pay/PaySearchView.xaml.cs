/*
 * Pay search panel that derives from UserControlBase rather than UserControl; its markup binds to
 * a search view model built from the given pay base.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.ViewModel.Pay;
namespace Quavelio.View.Pay
{
    /// <summary>
    /// PaySearchView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PaySearchView : UserControlBase
    {
        public PaySearchView(ViewModel_PayBase paybase)
        {
            InitializeComponent();
            DataContext = new ViewModel_PaySearchView(paybase);
        }
    }
}
