/*
 * View model for the shared message dialog. The two-argument constructor sets the text and shows
 * Cancel only in mode 1. The three-argument constructor runs it first, then sets the title and,
 * for modes 5, 6 and 9, moves the text into an editable input. OK and Cancel receive the dialog
 * window as their parameter and close it through DialogResult; OK also copies the input back.
 */
using System.Windows;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Common
{
    /// <summary>
    /// 메시지창
    /// </summary>
    /// <remarks>
    /// mode 1: 예/아니오, 2: 알림(자동닫힘), 5: 알림. 제목이 있는 5, 6, 9는 입력창이며 message가 입력 초기값입니다.
    /// </remarks>
    public class ViewModel_MessageBoxView : ViewModelBase
    {
        private string title;
        public string Title { get { return title; } set { SetProperty(ref title, value); } }

        private string message;
        public string Message { get { return message; } set { SetProperty(ref message, value); } }

        private string inputText;
        public string InputText { get { return inputText; } set { SetProperty(ref inputText, value); } }

        private Visibility inputVisibility = Visibility.Collapsed;
        public Visibility InputVisibility { get { return inputVisibility; } set { SetProperty(ref inputVisibility, value); } }

        private Visibility cancelVisibility = Visibility.Collapsed;
        public Visibility CancelVisibility { get { return cancelVisibility; } set { SetProperty(ref cancelVisibility, value); } }

        public DelegateCommand Cmd_OkClick { get; set; }
        public DelegateCommand Cmd_CancelClick { get; set; }

        public ViewModel_MessageBoxView(string message, int mode)
        {
            Message = message;
            if (mode == 1) CancelVisibility = Visibility.Visible;
            Cmd_OkClick = new DelegateCommand(OkClick);
            Cmd_CancelClick = new DelegateCommand(CancelClick);
        }

        public ViewModel_MessageBoxView(string title, string message, int mode) : this(message, mode)
        {
            Title = title;
            // Example: (title, "abc", 5) first sets Message to "abc", then clears it and puts
            // "abc" in InputText, so the text shows in the input box instead of the label. Any
            // other mode with a title keeps the message, and Cancel shows only for mode 1.
            if (mode == 5 || mode == 6 || mode == 9)
            {
                Message = string.Empty;
                InputText = message;
                InputVisibility = Visibility.Visible;
                CancelVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 입력값을 OutputText에 넘기고 DialogResult true로 닫습니다.
        /// </summary>
        private void OkClick(object parameter)
        {
            MessageBoxView view = parameter as MessageBoxView;
            // When no input box was shown, InputText was never set, so OutputText receives null.
            view.OutputText = InputText;
            view.DialogResult = true;
        }

        private void CancelClick(object parameter)
        {
            (parameter as MessageBoxView).DialogResult = false;
        }
    }
}
