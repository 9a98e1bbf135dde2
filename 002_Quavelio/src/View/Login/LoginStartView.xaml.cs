/*
 * Builds the login start window and binds it to a view model made from the passed user id and
 * password; no other logic lives here.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.Model.Login;
using Quavelio.Base;
using Quavelio.ViewModel.Login;

namespace Quavelio.View.Login
{
    /// <summary>
    /// LoginStartView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginStartView : WindowBase
    {
        public LoginStartView(string user_id, string user_pass)
        {
            this.InitializeComponent();
            this.DataContext = new ViewModel_LoginStartView(user_id, user_pass);
        }
    }
}
