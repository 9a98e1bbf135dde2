/*
 * Builds the client search screen on Base.UserControlBase, binding its layout to a new search view
 * model created from the client base.
 */
using Quavelio.ViewModel.Setting.Client;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.View.Setting.Client
{
    /// <summary>
    /// ClientSearchView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClientSearchView : Base.UserControlBase
    {
        public ClientSearchView(ViewModel_ClientBase clientbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_ClientSearchView(clientbase);
        }
    }
}
