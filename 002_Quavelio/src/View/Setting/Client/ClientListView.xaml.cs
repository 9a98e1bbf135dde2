/*
 * Builds the client list screen by binding its XAML layout to a new list view model that receives
 * the given client base.
 */
using Quavelio.ViewModel.Setting.Client;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.View.Setting.Client
{
    /// <summary>
    /// ClientListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClientListView : UserControl
    {
        public ClientListView(ViewModel_ClientBase clientbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_ClientListView(clientbase);
        }
    }
}
