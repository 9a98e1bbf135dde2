/*
 * First-time setup for an account with no store. Each of the three navigation commands opens the
 * next window and closes this one, which must be passed as the command parameter. Only the join
 * window receives the account's ID and password; the store-creation and store-login windows start
 * without them.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.View.Login;

namespace Quavelio.ViewModel.Login
{
    /// <summary>
    /// 매장이 없는 계정의 최초 설정: 기존 매장 합류, 신규 매장 등록, 매장 계정 로그인 중 하나로 넘어갑니다.
    /// </summary>
    public class ViewModel_LoginStartView : ViewModelBase
    {
        #region Field
        /// <summary>
        /// Kept only to pass on to ClientLoginView when the user chooses to join a store.
        /// </summary>
        private string user_id;
        private string user_pass;
        #endregion
        #region Command
        public DelegateCommand Cmd_JoinClick { get; set; }
        public DelegateCommand Cmd_CreateClick { get; set; }
        public DelegateCommand Cmd_SiteLoginClick { get; set; }
        public DelegateCommand Cmd_CloseClick { get; set; }
        #endregion
        #region Constructor
        public ViewModel_LoginStartView(string user_id, string user_pass)
        {
            this.user_id = user_id;
            this.user_pass = user_pass;
            Cmd_JoinClick = new DelegateCommand(JoinClick);
            Cmd_CreateClick = new DelegateCommand(CreateClick);
            Cmd_SiteLoginClick = new DelegateCommand(SiteLoginClick);
            Cmd_CloseClick = new DelegateCommand(CloseClick);
        }
        #endregion
        #region Method
        /// <summary>
        /// 로그인한 아이디와 비밀번호로 기존 매장에 합류합니다.
        /// </summary>
        private void JoinClick(object parameter)
        {
            // The 0 fills ClientLoginView's mode argument. The credentials go along so the join
            // can log in without asking again.
            ClientLoginView view = new ClientLoginView(0, user_id, user_pass);
            view.Show();
            (parameter as LoginStartView).Close();
        }
        private void CreateClick(object parameter)
        {
            // Store creation starts empty, because the user types the ID and company name there.
            UserCreateView view = new UserCreateView();
            view.Show();
            (parameter as LoginStartView).Close();
        }
        private void SiteLoginClick(object parameter)
        {
            // A store-account login uses its own credentials, so none are passed.
            LoginView view = new LoginView();
            view.Show();
            (parameter as LoginStartView).Close();
        }
        private void CloseClick(object parameter)
        {
            RequestClose();
        }
        #endregion
    }
}
