/*
 * Backs the staff-and-site settings screen. The constructor assigns MainBase first, then loads the
 * site record into SiteData and the staff list into UserList, using the site id and token from
 * MainBase.User_Info. Registering hands this view model to CreateUserView so that window can add
 * to UserList. Sending a join code reloads the list only after a confirmed dialog, and saving
 * passes the edited SiteData to the server before MainBase receives a new SiteData built from it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Login;
using Quavelio.View.Common;
using Quavelio.View.Setting.Program;
using Quavelio.ViewModel.Main;

namespace Quavelio.ViewModel.Setting.Program
{
    /// <summary>
    /// 회원(직원)정보 관리: 직원 목록, 직원 등록(CreateUserView), 참여코드 발송(SendCodeView), 매장 정보 저장
    /// </summary>
    public class ViewModel_ProgramBase : ViewModelBase
    {
        /// <summary>
        /// 메인 ViewModel을 연결해주는 속성입니다.
        /// </summary>
        ViewModel_MainBase mainBase;
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set { SetProperty(ref mainBase, value); }
        }

        ObservableCollection<UserData> userList;
        public ObservableCollection<UserData> UserList
        {
            get { return userList; }
            set { SetProperty(ref userList, value); }
        }

        /// <summary>
        /// 화면에서 고치는 매장 정보 (저장 전까지 MainBase.Site_Data와 따로)
        /// </summary>
        SiteData siteData;
        public SiteData SiteData
        {
            get { return siteData; }
            set { SetProperty(ref siteData, value); }
        }

        public DelegateCommand Cmd_NewUserClick { get; set; }
        public DelegateCommand Cmd_SendCodeClick { get; set; }
        public DelegateCommand Cmd_SaveClick { get; set; }

        public ViewModel_ProgramBase(ViewModel_MainBase mainbase)
        {
            //ViewModel_MainBase를 연결합니다.
            MainBase = mainbase;
            UserList = new ObservableCollection<UserData>();

            Cmd_NewUserClick = new DelegateCommand(NewUserClick);
            Cmd_SendCodeClick = new DelegateCommand(SendCodeClick);
            Cmd_SaveClick = new DelegateCommand(SaveClick);

            bool result = false;
            // The out result is not read here, so SiteData is whatever getSiteInfo returns even
            // when loading fails.
            SiteData = new LoginHandler().getSiteInfo(MainBase.User_Info.Site_id, MainBase.User_Info.Token, out result);
            // The existing UserList instance is passed in to be filled, so the collection object
            // bound to the screen stays the same.
            new UserHandler().getUserList(MainBase.User_Info.Site_id, MainBase.User_Info.Token, UserList);
        }

        /// <summary>
        /// 직원 등록: 등록되면 CreateUserView가 UserList에 추가합니다.
        /// </summary>
        private void NewUserClick(object parameter)
        {
            CreateUserView view = new CreateUserView(this);
            // Owning the dialog by the main window keeps it above that window while it is open.
            view.Owner = Application.Current.MainWindow;
            view.ShowDialog();
        }

        /// <summary>
        /// 참여코드 발송: 보낸 번호는 초대중인 직원으로 목록에 다시 읽어옵니다.
        /// </summary>
        private void SendCodeClick(object parameter)
        {
            SendCodeView view = new SendCodeView(MainBase.User_Info);
            view.Owner = Application.Current.MainWindow;
            // ShowDialog returns a nullable bool, so a false or null result (closed without
            // confirming) skips the reload.
            if (view.ShowDialog() == true)
            {
                new UserHandler().getUserList(MainBase.User_Info.Site_id, MainBase.User_Info.Token, UserList);
            }
        }

        /// <summary>
        /// 매장 정보 저장 (PUT /pc/{site_id}); 저장되면 메인의 Site_Data도 바꿉니다.
        /// </summary>
        private void SaveClick(object parameter)
        {
            bool result = false;
            new LoginHandler().SaveSiteInfo(MainBase.User_Info.Token, SiteData, out result);
            // On a failed save nothing is shown here and MainBase.Site_Data keeps its previous
            // value.
            if (result)
            {
                MainBase.Site_Data = new SiteData(SiteData);
                new MessageBoxView("저장이 완료되었습니다.", 2).ShowDialog();
            }
        }
    }
}
