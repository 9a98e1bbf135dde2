/*
 * Backs the dialog that registers a new user. The constructor binds an empty UserData for editing.
 * Save sends it with the site id and token from the main base; when that succeeds, it adds the
 * user to the program's user list and closes the dialog with a true result. Cancel sets the result
 * to false and closes the dialog.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Login;
using Quavelio.View.Common;
using Quavelio.ViewModel.Setting.Program;

namespace Quavelio.ViewModel.Common
{
    public class ViewModel_CreateUserView : ViewModelBase
    {
        private ViewModel_ProgramBase programBase;
        private UserData selectedUser;

        public ViewModel_ProgramBase ProgramBase
        {
            get { return programBase; }
            set { SetProperty(ref programBase, value); }
        }

        public UserData SelectedUser
        {
            get { return selectedUser; }
            set { SetProperty(ref selectedUser, value); }
        }

        public DelegateCommand Cmd_SaveClick { get; set; }
        public DelegateCommand Cmd_CancelClick { get; set; }

        private void SaveClick(object parameter)
        {
            CreateUserView userView = parameter as CreateUserView;

            // isSuccess is filled only through the out parameter. The message, the list add and
            // the dialog close all depend on it being true.
            bool isSuccess = false;
            new UserHandler().SaveNewUser(ProgramBase.MainBase.User_Info.Site_id, ProgramBase.MainBase.User_Info.Token, SelectedUser, out isSuccess);

            if (isSuccess)
            {
                new MessageBoxView("등록이 완료되었습니다.", 2).ShowDialog();

                // The bound UserData object itself goes into the list. On failure nothing is
                // added, and DialogResult stays unset, so the dialog remains open for another try.
                ProgramBase.UserList.Add(SelectedUser);
                userView.DialogResult = true;
            }
        }

        private void CancelClick(object parameter)
        {
            (parameter as CreateUserView).DialogResult = false;
            (parameter as CreateUserView).Close();
        }

        public ViewModel_CreateUserView(ViewModel_ProgramBase programbase)
        {
            ProgramBase = programbase;
            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_CancelClick = new DelegateCommand(CancelClick);

            SelectedUser = new UserData();
        }
    }
}
