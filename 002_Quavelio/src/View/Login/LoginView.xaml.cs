using Quavelio.Base;
using Quavelio.ViewModel.Login;
using System.Windows;
using System.Windows.Controls;
using System.Security.Principal;
using Quavelio.View.Main;
using Newtonsoft.Json.Linq;

namespace Quavelio.View.Login
{
    /// <summary>
    /// LoginView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginView : WindowBase
    {
        #region Field

        /// <summary>
        /// Not assigned anywhere in this file; it starts empty so reads before any assignment get
        /// an empty string rather than null.
        /// </summary>
        public string Token = string.Empty;

        #endregion
        #region Constructor

        /// <summary>
        /// 로그인
        /// </summary>
        public LoginView()
        {
            InitializeComponent();
            // Set after InitializeComponent so the named controls exist before bindings to the
            // view model resolve.
            DataContext = new ViewModel_LoginView();
        }

        #endregion

        /// <summary>
        /// 비밀번호 입력상자의 내용이 변경되었을 때 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PW_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // 비밀번호 입력상자의 내용이 변경되었을 때
            if (((PasswordBox)sender).Password.Length > 0)
            {
                // PasswordView and PW sit stacked in separate borders; the hint grid is hidden
                // once any character is typed.
                PasswordView.Visibility = Visibility.Collapsed;
            }
            else
            {
                // An emptied box shows the hint again, so clearing the password restores the
                // placeholder.
                PasswordView.Visibility = Visibility.Visible;
            }
        }
    }
}
