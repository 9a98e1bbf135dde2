/*
 * Builds the client login window and binds it to a view model created from the given mode, user id
 * and password; the window itself holds no further logic.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.Model.Login;
using Quavelio.Base;
using Quavelio.ViewModel.Login;

namespace Quavelio.View.Login
{
    /// <summary>
    /// ClientLoginView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ClientLoginView : WindowBase
    {
        public ClientLoginView(int mode, string user_id, string user_pass)
        {
            this.InitializeComponent();
            this.DataContext = new ViewModel_ClientLoginView(mode, user_id, user_pass);
        }
    }
}
