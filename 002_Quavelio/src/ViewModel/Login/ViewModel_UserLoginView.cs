/*
 * Backs the user login window, whose bound fields and commands cover signing up in an embedded
 * browser, logging in, and expanding the window into a find-ID/find-password panel. It also
 * formats a phone number with hyphens as it is typed. Window_Loaded and LoginClick share state
 * through the app config: "ID_Save_Check" and "User_id" are restored on load and rewritten after
 * each successful login. Commands expect the window or a text box as their parameter. The server
 * calls go through LoginHandler, which reports success through an out flag.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Component;
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using Quavelio.View.Common;
using Quavelio.View.Login;
using Quavelio.View.Main;
using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Windows;

namespace Quavelio.ViewModel.Login
{
    public class ViewModel_UserLoginView : ViewModelBase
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
        /// <summary>
        /// True while the window is expanded to show the find panels; FindClick sets it and
        /// FoldClick clears it.
        /// </summary>
        private bool findVisibility;
        public bool FindVisibility
        {
            get { return findVisibility; }
            set
            {
                SetProperty(ref findVisibility, value, nameof(FindVisibility));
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
        /// <summary>
        /// Rewritten by InsertHyphen as the user types, so the value can contain hyphens.
        /// </summary>
        private string phone_Number = string.Empty;
        public string Phone_Number
        {
            get { return phone_Number; }
            set
            {
                SetProperty(ref phone_Number, value, nameof(Phone_Number));
            }
        }
        private string find_id = string.Empty;
        public string Find_id
        {
            get { return find_id; }
            set
            {
                SetProperty(ref find_id, value, nameof(Find_id));
            }
        }
        private string site_name = string.Empty;
        public string Site_name
        {
            get { return site_name; }
            set
            {
                SetProperty(ref site_name, value, nameof(Site_name));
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
        public DelegateCommand Cmd_NewClick { get; set; }
        public DelegateCommand Cmd_FindClick { get; set; }
        public DelegateCommand Cmd_LoginClick { get; set; }
        public DelegateCommand Cmd_FoldClick { get; set; }
        public DelegateCommand Cmd_FindIDClick { get; set; }
        public DelegateCommand Cmd_FindPWClick { get; set; }
        public DelegateCommand Cmd_CloseClick { get; set; }
        public DelegateCommand Cmd_InsertHyphen { get; set; }
        public DelegateCommand Cmd_Window_Loaded { get; set; }
        #endregion
        #region Constructor
        public ViewModel_UserLoginView()
        {
            Cmd_NewClick = new DelegateCommand(NewClick);
            Cmd_FindClick = new DelegateCommand(FindClick);
            Cmd_LoginClick = new DelegateCommand(LoginClick);
            Cmd_FoldClick = new DelegateCommand(FoldClick);

            Cmd_FindIDClick = new DelegateCommand(FindIDClick);
            Cmd_FindPWClick = new DelegateCommand(FindPWClick);
            Cmd_CloseClick = new DelegateCommand(CloseClick);
            Cmd_InsertHyphen = new DelegateCommand(InsertHyphen);
            Cmd_Window_Loaded = new DelegateCommand(Window_Loaded);
        }
        #endregion
        #region Method
        private void NewClick(object parameter)
        {
            // The sign-up URL is read from the "Join_Url" setting before the network check, but
            // the browser window opens only when a network is available.
            String url = ConfigHandler.GetAppConfig("Join_Url");
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                MessageBoxView messageBox1 = new MessageBoxView("인터넷 연결을 확인하세요.", 2);
                messageBox1.ShowDialog();
                return;
            }
            WebBrowserView wb = new WebBrowserView(url);
            // 가입이 끝나면 가입한 아이디를 아이디 입력란에 넣습니다.
            if (wb.ShowDialog() == true && !string.IsNullOrEmpty(wb.Output))
            {
                User_id = wb.Output;
            }
        }
        /// <summary>
        /// Grows the window to 650 units and centers it vertically; on a primary screen 1080 high,
        /// Top becomes 540 - 325 = 215.
        /// </summary>
        private void FindClick(object parameter)
        {
            (parameter as UserLoginView).Height = 650;
            UserLoginView view = parameter as UserLoginView;
            FindVisibility = true;
            view.Top = (SystemParameters.PrimaryScreenHeight / 2) - (650 / 2);
        }
        private void LoginClick(object parameter)
        {
            // The starting value is overwritten by UserLogin through its out parameter.
            Boolean check = true;
            UserLoginView view = parameter as UserLoginView;
            Hashtable ht = new Hashtable();
            ht.Add("user_id", User_id);
            ht.Add("user_pass", view.PW.Password.ToString());
            ht.Add("pc_env", "pc_env");
            LoginHandler loginHandler = new LoginHandler();
            var token = loginHandler.UserLogin(ht,out check);
            if (check)
            {
                // The flag and the id are saved together so Window_Loaded restores a consistent
                // pair; with ID_Save off, the stored id is blanked.
                if (ID_Save)
                {
                    ConfigHandler.SetAppConfig("ID_Save_Check", "1");
                    ConfigHandler.SetAppConfig("User_id", User_id);
                }
                else
                {
                    ConfigHandler.SetAppConfig("ID_Save_Check", "0");
                    ConfigHandler.SetAppConfig("User_id", "");
                }

                // A successful login with an empty token opens LoginStartView with the entered id
                // and password, while a non-empty token goes straight to MainView; on a failed
                // login nothing is shown and the window stays open.
                if (string.IsNullOrEmpty(token))
                {
                    LoginStartView startView = new LoginStartView(User_id, view.PW.Password.ToString());
                    startView.Show();
                    view.Close();
                }
                else
                {
                    MainView mainView = new MainView(token);
                    mainView.Show();
                    view.Close();
                }
            }
        }
        /// <summary>
        /// Shrinks the window back to 333 units and hides the find panels; Top becomes half the
        /// screen height minus 165, e.g. 540 - 165 = 375 on a 1080-high screen.
        /// </summary>
        private void FoldClick(object parameter)
        {
            (parameter as UserLoginView).Height = 333;
            UserLoginView view = parameter as UserLoginView;
            FindVisibility = false;
            view.Top = (SystemParameters.PrimaryScreenHeight / 2) - 165;
        }
        private void FindPWClick(object parameter)
        {
            UserLoginView view = parameter as UserLoginView;
            // An empty id shows a message and moves focus to the FindID box without calling the
            // server.
            if (string.IsNullOrEmpty(Find_id) == true)
            {
                MessageBoxView messageBox1 = new MessageBoxView("아이디를 입력해주세요", 2);
                messageBox1.ShowDialog();
                view.FindID.Focus();
                return;
            }
            Boolean check = false;
            LoginHandler loginHandler = new LoginHandler();
            String phoneNo = loginHandler.Find_Pass(Find_id, out check);
            // When check is false this method shows no message of its own.
            if (check)
            {
                // On success phoneNo holds the phone the password was sent to, not the password.
                MessageBoxView messageBox2 = new MessageBoxView("'" + phoneNo + "'로 비밀번호를 발송하였습니다.", 5);
                messageBox2.ShowDialog();
            }
        }
        private void FindIDClick(object parameter)
        {
            UserLoginView view = parameter as UserLoginView;
            // Company name is checked before phone number, so with both empty only the company
            // prompt appears and focus goes to the UserName box.
            if (string.IsNullOrEmpty(Co_name) == true)
            {
                MessageBoxView messageBox1 = new MessageBoxView("업체명을 입력해주세요", 2);
                messageBox1.ShowDialog();
                view.UserName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(Phone_Number) == true)
            {
                MessageBoxView messageBox1 = new MessageBoxView("휴대전화번호를 입력해주세요", 2);
                messageBox1.ShowDialog();
                view.Phone.Focus();
                return;
            }
            Boolean check = false;
            LoginHandler loginHandler = new LoginHandler();
            String id = loginHandler.Find_ID(Co_name, Phone_Number, out check);
            if (check)
            {
                MessageBoxView messageBox2 = new MessageBoxView("해당아이디는 '" + id + "' 입니다.", 5);
                messageBox2.ShowDialog();
            }
        }
        private void InsertHyphen(object parameter)
        {
            // The parameter is the phone text box; empty text returns without touching
            // Phone_Number.
            MyTextBox txt = parameter as MyTextBox;
            if (string.IsNullOrEmpty(txt.Text))
                return;

            int lastDigit;
            // When the last typed character is not a digit, Phone_Number is set to the text
            // without that character and the caret is moved to the end of the box.
            if (int.TryParse(txt.Text.Substring(txt.Text.Length - 1, 1), out lastDigit) == false)
            {
                Phone_Number = txt.Text.Remove(txt.Text.Length - 1);
                txt.CaretIndex = txt.Text.Length;
            }
            // Formatting starts from the box text with existing hyphens removed, cut to at most 12
            // characters.
            var phone = txt.Text.ToString().Replace("-", "");
            var result = string.Empty;

            if (phone.Length > 12)
                phone = phone.Substring(0, 12);
            if (phone.Length == 12)
            {
                // 12 characters give a 4-4-4 split: "123456789012" becomes "1234-5678-9012"; index
                // 9 already counts the first hyphen.
                result = phone.Insert(4, "-");
                result = result.Insert(9, "-");
            }
            else if (phone.Length == 11)
            {
                // 11 characters give 3-4-4: "01012345678" becomes "010-1234-5678".
                result = phone.Insert(3, "-");
                result = result.Insert(8, "-");
            }
            else if (phone.Length > 7)
            {
                // 8 to 10 characters give 3-3-rest: "0212345678" becomes "021-234-5678".
                result = phone.Insert(3, "-");
                result = result.Insert(7, "-");
            }
            else if (phone.Length > 4)
            {
                // 5 to 7 characters get one hyphen after the third: "12345" becomes "123-45"; 4 or
                // fewer are left as they are.
                result = phone.Insert(3, "-");
            }
            else
                result = phone;
            Phone_Number = result;
            // Places the caret after the last character of the formatted number.
            txt.Select(Phone_Number.Length, 0);
        }

        private void CloseClick(object parameter)
        {
            // Closes through ViewModelBase's RequestClose rather than through the view parameter.
            RequestClose();
        }

        private void Window_Loaded(object parameter)
        {
            UserLoginView view = parameter as UserLoginView;

            // Reads the same "ID_Save_Check" key that LoginClick writes; when it is "1" the saved
            // id is filled in and focus goes to the password box, otherwise focus goes to the id
            // box.
            ID_Save = ConfigHandler.GetAppConfig("ID_Save_Check").Equals("1");
            if (ID_Save)
            {
                User_id = ConfigHandler.GetAppConfig("User_id");
                view.PW.Focus();
            }
            else
            {
                view.user_id.Focus();
            }
        }
        #endregion
    }
}
