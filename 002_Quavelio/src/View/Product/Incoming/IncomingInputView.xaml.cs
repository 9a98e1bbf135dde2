/*
 * Incoming input form whose markup binds to an input view model created from the given incoming
 * base.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Product.Incoming;
namespace Quavelio.View.Product.Incoming
{
    /// <summary>
    /// IncomingInputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IncomingInputView : UserControl
    {
        public IncomingInputView(ViewModel_IncomingBase incomingbase)
        {
            InitializeComponent();
            // Each instance of the form gets its own newly created view model.
            DataContext = new ViewModel_IncomingInputView(incomingbase);
        }
    }
}
