/*
 * Runs the dialog that sends a participation code to a phone number. The user's site ID and token
 * come from the LoginData given to the constructor. Typed input is formatted with hyphens into
 * Phone_no. OK sends the code through UserHandler.SendUserCode and, on success, shows a message
 * and closes the window with a true DialogResult. Close only requests closing.
 */
using System;
using Quavelio.Base;
using Visibility = System.Windows.Visibility;
using Quavelio.Model.Login;
using Quavelio.Common;
using Quavelio.View.Setting.Program;
using Quavelio.Common.Component;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Setting.Program
{
    public class ViewModel_SendCodeView : ViewModelBase
    {

        // 전화번호
        private string phone_no = string.Empty;
        public string Phone_no
        {
            get { return phone_no; }
            set { SetProperty(ref phone_no, value); }
        }

        // 사용자 정보
        private LoginData User_Info = new LoginData();
        
        public DelegateCommand Cmd_CloseClick { get; set; }

        public DelegateCommand Cmd_OKClick { get; set; }

        public DelegateCommand Cmd_InsertHyphen { get; set; }

        private void OKClick(object parameter)
        {
            // The dialog window is passed as the command parameter so its DialogResult can be set.
            SendCodeView window = parameter as SendCodeView;
            bool result = false;
            new UserHandler().SendUserCode(User_Info.Site_id, User_Info.Token, Phone_no, out result);
            if (result)
            {
                new MessageBoxView("참여코드가 발송되었습니다.", 5).ShowDialog();
                window.DialogResult = true;
                RequestClose();
            }
        }

        private void CloseClick(object parameter)
        {
            RequestClose();
        }

        private void InsertHyphen(object parameter)
        {
            // Follows the same trailing-character check and length rules as the client input
            // formatter, with no "02" case. For example, "021234567" becomes "021-234-567".
            MyTextBox mytext = (MyTextBox)parameter;
            if (String.IsNullOrEmpty(mytext.Text))
            {
                return;
            }
            int value;

            // 문자타입인지 체크
            if (!int.TryParse(mytext.Text.Substring(mytext.Text.Length - 1, 1), out value))
            {
                // The result goes to Phone_no, not directly to the text box.
                Phone_no = mytext.Text.Remove(mytext.Text.Length - 1);
                mytext.CaretIndex = mytext.Text.Length;
            }

            string Num = mytext.Text.ToString().Replace("-", "");    // 문자열 '-' 없애기
            string newnum = string.Empty;
            try
            {
                // Digits past 12 are dropped. For example, "01012345678" becomes "010-1234-5678".
                if (Num.Length > 12)            // 12자리 넘어갈경우
                {
                    // 12자리 이후에 입력된 숫자는 무시한다.
                    Num = Num.Substring(0, 12);
                }

                if (Num.Length == 12)            // 12자리
                {
                    newnum = Num.Insert(4, "-");
                    newnum = newnum.Insert(9, "-");
                }
                else if (Num.Length == 11)            // 11자리
                {
                    newnum = Num.Insert(3, "-");
                    newnum = newnum.Insert(8, "-");
                }
                else if (Num.Length > 7)    // 8자리 이상일경우 (XXX-XXXX-)45
                {
                    newnum = Num.Insert(3, "-");
                    newnum = newnum.Insert(7, "-");
                }
                else if (Num.Length > 4)    // (XX)34
                {
                    newnum = Num.Insert(3, "-");
                }
                else // 4자리 이하
                {
                    newnum = Num;
                }

                Phone_no = newnum;
                // Places the caret after the last character of the formatted number.
                mytext.Select(Phone_no.Length, 0);
            }
            catch
            {
                return;
            }
        }

        public ViewModel_SendCodeView(LoginData user_info)
        {
            // Replaces the empty LoginData from the field initializer. OKClick reads the site ID
            // and token from it.
            this.User_Info = user_info;
            Cmd_CloseClick = new DelegateCommand(CloseClick);
            Cmd_OKClick = new DelegateCommand(OKClick);
            Cmd_InsertHyphen = new DelegateCommand(InsertHyphen);
        }
    }
}
