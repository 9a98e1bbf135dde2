/*
 * Builds the client input screen on Base.UserControlBase and binds its layout to a new input view
 * model built from the client base.
 */
using Quavelio.ViewModel.Setting.Client;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.View.Setting.Client
{
    /// <summary>
    /// ClientInputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClientInputView : Base.UserControlBase
    {
        public ClientInputView(ViewModel_ClientBase clientbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_ClientInputView(clientbase);
        }
    }
}
