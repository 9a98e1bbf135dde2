/*
 * Drives a login window. The constructor restores the saved-site preference and checks the API
 * through APIHandler, and ends the process if that check fails. LoginClick fills LoginData from
 * the bound fields and the view's password box, validates it and calls LoginHandler.Login. On
 * success it saves preferences, opens MainView with the returned token and closes the login view.
 * The "ID_Save_Check" setting is also read and written by ViewModel_UserLoginView.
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
    public class ViewModel_LoginView : ViewModelBase
    {
        #region Properties
        private LoginData loginData;
        public LoginData LoginData
        {
            get { return loginData; }
            set
            {
                SetProperty(ref loginData, value, nameof(LoginData));
            }
        }
        private bool iD_Save;
        public bool ID_Save
        {
            get { return iD_Save; }
            set
            {
                SetProperty(ref iD_Save, value, nameof(ID_Save));
            }
        }
        #endregion
        #region Command
        public DelegateCommand Cmd_LoginClick { get; set; }
        public DelegateCommand Cmd_ExitClick { get; set; }
        #endregion
        #region Constructor
        public ViewModel_LoginView()
        {
            Cmd_LoginClick = new DelegateCommand(LoginClick);
            Cmd_ExitClick = new DelegateCommand(ExitClick);

            // LoginData must exist before Site_name is assigned below, so this line has to stay
            // ahead of that assignment.
            LoginData = new LoginData();
            ID_Save = ConfigHandler.GetAppConfig("ID_Save_Check").Equals("1");
            LoginData.Site_name = ConfigHandler.GetAppConfig("Site_Name");
            Boolean check = false;
            // APIHandler reports its result through the out parameter; when it is false the whole
            // process ends with exit code 0 before the window can be used.
            new APIHandler(out check);
            if (!check)
            {
                Environment.Exit(0);
            }
        }

        #region Method
        private void LoginClick(object parameter)
        {
            // The command parameter is expected to be the LoginView itself, since both the
            // password and the Close call come from it.
            LoginView view = parameter as LoginView;
            LoginData.User_pass = view.PW.Password;
            LoginData.Pc_env = SystemInfoHandler.GetOSFriendlyName();
            // Site name, user id and password must all be non-empty; otherwise a message box is
            // shown and no login request is made.
            if (string.IsNullOrEmpty(LoginData.Site_name) == true ||
                string.IsNullOrEmpty(LoginData.User_id) == true ||
                string.IsNullOrEmpty(LoginData.User_pass) == true)
            {
                MessageBoxView messageBox1 = new MessageBoxView("로그인정보를 모두 입력해주세요", 2);
                messageBox1.ShowDialog();
                return;
            }
            Boolean check = false;
            LoginHandler loginHandler = new LoginHandler();
            String token = loginHandler.Login(LoginData, out check);
            if (check)
            {
                view.Token = token;
                // The site name is stored only when ID_Save is on; otherwise it is overwritten
                // with an empty string, so the next start shows an empty field.
                ConfigHandler.SetAppConfig("ID_Save_Check", ID_Save ? "1" : "0");
                if (ID_Save)
                {
                    ConfigHandler.SetAppConfig("Site_Name", LoginData.Site_name);
                }
                else
                {
                    ConfigHandler.SetAppConfig("Site_Name", "");
                }
                MainView mainView = new MainView(token);
                mainView.Show();
                view.Close();
            }
            else
            {
                MessageBoxView messageBox1 = new MessageBoxView("로그인에 실패하였습니다", 2);
                messageBox1.ShowDialog();
            }
        }
        private void ExitClick(object parameter)
        {
            LoginView view = parameter as LoginView;
            view.Close();
        }
        #endregion
        #endregion
    }
}
