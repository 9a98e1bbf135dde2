/*
 * Registers a new store. SaveClick requires both the web account ID and the company name, sends
 * them through LoginHandler.CreateAdmin, and on success tells the user to log in again, opens
 * UserLoginView and closes this window. On failure the window stays open with the entered values.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Login;
using Quavelio.View.Common;
using Quavelio.View.Login;
using System;
using System.Collections;

namespace Quavelio.ViewModel.Login
{
    /// <summary>
    /// 신규 매장 등록: 웹에서 가입한 아이디를 업체명과 함께 매장 관리자로 등록(POST /join/pc)합니다.
    /// </summary>
    public class ViewModel_UserCreateView : ViewModelBase
    {
        #region Properties
        private string user_id = string.Empty;
        public string User_id
        {
            get { return user_id; }
            set
            {
                SetProperty(ref user_id, value, nameof(User_id));
            }
        }
        private string co_name = string.Empty;
        public string Co_name
        {
            get { return co_name; }
            set
            {
                SetProperty(ref co_name, value, nameof(Co_name));
            }
        }
        #endregion
        #region Command
        public DelegateCommand Cmd_SaveClick { get; set; }
        public DelegateCommand Cmd_CloseClick { get; set; }
        #endregion
        #region Constructor
        public ViewModel_UserCreateView()
        {
            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_CloseClick = new DelegateCommand(CloseClick);
        }
        #endregion
        #region Method
        /// <summary>
        /// 등록이 끝나면 로그인 화면으로 돌아가 다시 로그인합니다.
        /// </summary>
        private void SaveClick(object parameter)
        {
            // Stops before any request when either field is empty.
            if (string.IsNullOrEmpty(User_id) || string.IsNullOrEmpty(Co_name))
            {
                MessageBoxView messageBox1 = new MessageBoxView("아이디와 업체명을 모두 입력해주세요", 2);
                messageBox1.ShowDialog();
                return;
            }
            // The keys "user_id" and "co_name" are the field names sent with the request.
            Hashtable ht = new Hashtable();
            ht.Add("user_id", User_id);
            ht.Add("co_name", Co_name);
            Boolean check = false;
            LoginHandler loginHandler = new LoginHandler();
            // Only the success flag is used; the method's return value is ignored.
            loginHandler.CreateAdmin(ht, out check);
            if (check)
            {
                MessageBoxView messageBox2 = new MessageBoxView("매장이 등록되었습니다.\n다시 로그인해주세요.", 5);
                messageBox2.ShowDialog();
                // The user must sign in again, so a fresh login window is opened and this one
                // closed, which requires the parameter to be the UserCreateView.
                UserLoginView view = new UserLoginView();
                view.Show();
                (parameter as UserCreateView).Close();
            }
        }
        private void CloseClick(object parameter)
        {
            RequestClose();
        }
        #endregion
    }
}
