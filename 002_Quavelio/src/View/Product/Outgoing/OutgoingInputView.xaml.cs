/*
 * Builds the outgoing input screen by binding its XAML layout to a new input view model created
 * from the outgoing base it is given.
 */
using System.Windows;
using System.Windows.Controls;

using Quavelio.ViewModel.Product.Outgoing;

namespace Quavelio.View.Product.Outgoing
{
    /// <summary>
    /// OutgoingInputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutgoingInputView : UserControl
    {
        public OutgoingInputView(ViewModel_OutgoingBase outgoingbase)
        {
            InitializeComponent();
            this.DataContext = new ViewModel_OutgoingInputView(outgoingbase);
        }
    }
}
