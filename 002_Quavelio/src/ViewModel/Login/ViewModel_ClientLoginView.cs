/*
 * Joins an existing store. LoginClick checks that a store ID was entered, asks the server for the
 * store's name and whether it has a PC administrator, and asks the user to confirm. It then logs
 * in with the ID and password this view was given, plus the OS name, and on success opens the main
 * window with the returned token and closes this window.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using Quavelio.View.Common;
using Quavelio.View.Login;
using Quavelio.View.Main;
using System;

namespace Quavelio.ViewModel.Login
{
    /// <summary>
    /// 기존 매장 합류: 매장 아이디를 확인(GET /join/pc)한 뒤 그 매장과 로그인한 아이디로 로그인(POST /auth/pc)합니다.
    /// </summary>
    public class ViewModel_ClientLoginView : ViewModelBase
    {
        #region Field
        /// <summary>
        /// The account's credentials from the previous screen. Nothing on this view edits them;
        /// they are only sent with the login.
        /// </summary>
        private string user_id;
        private string user_pass;
        #endregion
        #region Properties
        private string site_name = string.Empty;
        public string Site_name
        {
            get { return site_name; }
            set
            {
                SetProperty(ref site_name, value, nameof(Site_name));
            }
        }
        #endregion
        #region Command
        public DelegateCommand Cmd_LoginClick { get; set; }
        public DelegateCommand Cmd_CloseClick { get; set; }
        #endregion
        #region Constructor
        public ViewModel_ClientLoginView(int mode, string user_id, string user_pass)
        {
            this.user_id = user_id;
            this.user_pass = user_pass;
            Cmd_LoginClick = new DelegateCommand(LoginClick);
            Cmd_CloseClick = new DelegateCommand(CloseClick);
        }
        #endregion
        #region Method
        private void LoginClick(object parameter)
        {
            // The command parameter must be the ClientLoginView. It is used to focus the store-ID
            // box and to close the window after a successful login.
            ClientLoginView view = parameter as ClientLoginView;
            if (string.IsNullOrEmpty(Site_name))
            {
                MessageBoxView messageBox1 = new MessageBoxView("매장 아이디를 입력해주세요", 2);
                messageBox1.ShowDialog();
                view.siteid.Focus();
                return;
            }
            Boolean isPcAdmin = false;
            Boolean check = false;
            LoginHandler loginHandler = new LoginHandler();
            // check false means the lookup did not succeed, and the method stops without showing a
            // message of its own.
            String co_name = loginHandler.getSite(Site_name, out isPcAdmin, out check);
            if (!check)
                return;
            // PC 관리자가 등록되지 않은 매장에는 합류할 수 없습니다.
            if (!isPcAdmin)
            {
                MessageBoxView messageBox2 = new MessageBoxView("'" + co_name + "' 매장은 PC 관리자가 등록되지 않았습니다.", 5);
                messageBox2.ShowDialog();
                return;
            }
            // Only an explicit true from the confirmation box continues. false or null cancels the
            // join.
            MessageBoxView messageBox3 = new MessageBoxView("'" + co_name + "' 매장에 합류하시겠습니까?", 1);
            if (messageBox3.ShowDialog() != true)
                return;

            LoginData loginData = new LoginData();
            loginData.Site_name = Site_name;
            loginData.User_id = user_id;
            loginData.User_pass = user_pass;
            // The OS name is sent along with the login request.
            loginData.Pc_env = SystemInfoHandler.GetOSFriendlyName();
            String token = loginHandler.ClientLogin(loginData, out check);
            if (check)
            {
                // The main window is shown first, and only then is this window closed.
                MainView mainView = new MainView(token);
                mainView.Show();
                view.Close();
            }
        }
        private void CloseClick(object parameter)
        {
            RequestClose();
        }
        #endregion
    }
}
