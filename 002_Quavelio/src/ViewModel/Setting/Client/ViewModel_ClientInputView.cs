/*
 * Handles the input panel's commands: saving a new client, replacing an existing one, and
 * formatting a phone number as it is typed. Save and replace both send
 * ClientBase.OriginSelectedClient through ClientHandler. On success, each returns the shared
 * screen state to read-only with the default background. The phone formatter rewrites the text box
 * on every call: it drops a trailing non-digit, strips hyphens and reinserts them by length.
 */
using Quavelio.Base;
using Quavelio.Model.Client;
using System.Data;
using System.Windows;
using System;
using System.Windows.Media;
using System.Collections.Generic;
using RestSharp;
using Newtonsoft.Json;
using Quavelio.Model.Login;
using Quavelio.Common;
using Quavelio.Common.Component;
using System.Linq;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Setting.Client
{
	public class ViewModel_ClientInputView : ViewModelBase
	{
        // ClientBase
        private ViewModel_ClientBase clientBase;

        #region - Getter, Setter -
        // ClientBase
        public ViewModel_ClientBase ClientBase
        {
            get { return clientBase; }
            set { SetProperty(ref clientBase, value); }
        }

        // 교체버튼 클릭
        public DelegateCommand Cmd_ReplaceCompleteClick { get; set; }

        // 저장버튼 클릭
        public DelegateCommand Cmd_SaveClick { get; set; }

        // 숫자만 입력
        public DelegateCommand Cmd_NumericAccept { get; set; }
        #endregion

        // 저장버튼 이벤트
        private void SaveClick(object parameter)
        {
            // Set by SendNewClientToAPI; the list and screen change only when it comes back true.
            bool result = false;

            // 유효성 체크

            // 거래처명
            if (String.IsNullOrEmpty(ClientBase.OriginSelectedClient.Cus_Name.Replace(" ", "")))
            {
                new MessageBoxView("거래처를 입력하세요", 2).ShowDialog();
                return;
            }

            // 전화번호
            if (String.IsNullOrEmpty(ClientBase.OriginSelectedClient.Cus_Contact1.Replace(" ", "")))
            {
                new MessageBoxView("전화번호를 입력하세요", 2).ShowDialog();
                return;
            }

            new ClientHandler().SendNewClientToAPI(ClientBase.MainBase.User_Info, ClientBase.OriginSelectedClient, out result);
            if (result)
            {
                new MessageBoxView("거래처 저장이 완료되었습니다.", 2).ShowDialog();
                // The same object is put at the top of the displayed list and at the end of the
                // full list.
                ClientBase.ClientList.Insert(0, ClientBase.OriginSelectedClient);
                ClientBase.OriginClientList.Add(ClientBase.OriginSelectedClient);

                // 해당 항목으로 포커스
                ClientBase.SelectedClient = ClientBase.ClientList[0];

                // 새로운 거래처 입력이 완료되면 다시 점멸 막음
                ClientBase.IsEditable = false;

                // 버튼 가리기
                ClientBase.NewGroup = Visibility.Hidden;
                ClientBase.SaveGroup = Visibility.Hidden;

                // 인풋뷰 배경색
                ClientBase.InputBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
            }
        }

        // 교체버튼 이벤트
        private void ReplaceCompleteClick(object parameter)
        {
            bool result = false;
            ClientHandler ch = new ClientHandler();
            // Sends the edited copy, not the list item. Unlike SaveClick, no name or phone check
            // runs first.
            ch.SendReplaceClientToAPI(ClientBase.MainBase.User_Info, ClientBase.OriginSelectedClient, out result);
            if (result)
            {
                // 수정완료
                ClientBase.SelectedClient.SwapClientData(ClientBase.OriginSelectedClient);
                ClientBase.IsEditable = false;

                // 버튼 가리기
                ClientBase.NewGroup = Visibility.Hidden;
                ClientBase.SaveGroup = Visibility.Hidden;

                // 인풋뷰 배경색
                ClientBase.InputBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
            }
        }

        // 숫자만 가능하게
        private void NumericAccept(object parameter)
        {
            // The command parameter must be a MyTextBox, or the cast throws.
            MyTextBox mytext = (MyTextBox)parameter;
            if (String.IsNullOrEmpty(mytext.Text))
            {
                return;
            }
            int value;

            // 문자타입인지 체크
            if (!int.TryParse(mytext.Text.Substring(mytext.Text.Length - 1, 1), out value))
            {
                mytext.Text = mytext.Text.Remove(mytext.Text.Length - 1);
                mytext.CaretIndex = mytext.Text.Length;
            }

            string Num = mytext.Text.ToString().Replace("-", "");    // 문자열 '-' 없애기
            string newnum = string.Empty;
            try
            {
                // 02로 시작하는 것(서울 지역번호) 일 경우를 따로 처리
                if (Num.Length > 2 && Num.Substring(0, 2).Equals("02"))
                {
                    if (Num.Length > 10)
                    {
                        Num = Num.Substring(0, 10);
                    }

                    if (Num.Length == 10)
                    {
                        newnum = Num.Insert(2, "-");
                        newnum = newnum.Insert(7, "-");
                    }
                    else if (Num.Length > 6)    // 7자리 이상일경우
                    {
                        newnum = Num.Insert(2, "-");
                        newnum = newnum.Insert(6, "-");
                    }
                    else if (Num.Length > 3)    // 4자리 이상일 경우 (XX)34
                    {
                        newnum = Num.Insert(2, "-");
                    }
                    else
                    {
                        newnum = Num;
                    }
                }
                else
                {
                    // Digits past 12 are dropped. For example, 12 digits "123456789012" become
                    // "1234-5678-9012", 11 digits "01012345678" become "010-1234-5678", 10 digits
                    // "0311234567" become "031-123-4567", and "0101234" becomes "010-1234".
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
                }
                mytext.Text = newnum;
                // Moves the caret to the end of the reformatted text.
                mytext.Select(mytext.Text.Length, 0);
            }
            catch
            {
                // Any error leaves the text as it was after the trailing-character removal.
                return;
            }
        }

        public ViewModel_ClientInputView(ViewModel_ClientBase clientbase)
        {
            ClientBase = clientbase;
            Cmd_ReplaceCompleteClick = new DelegateCommand(ReplaceCompleteClick);
            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_NumericAccept = new DelegateCommand(NumericAccept);
        }
    }
}
