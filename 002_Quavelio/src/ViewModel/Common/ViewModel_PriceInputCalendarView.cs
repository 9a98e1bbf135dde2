/*
 * Lets the user pick one date from a list loaded at construction. Mode 0 asks OptionHandler for
 * dates with grade price input; any other mode asks for dates with option price input of type "O".
 * OK hands the chosen date's Day to the calling PriceInputCalendarView and closes it with
 * DialogResult true, and Cancel closes it with false.
 */
using System.Collections.ObjectModel;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Login;
using Quavelio.Model.Product;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Common
{
    /// <summary>
    /// 매입가 불러오기 날짜 선택
    /// </summary>
    /// <remarks>
    /// mode 0: 등급(용량)별 매입가가 입력된 날짜, 1: 옵션별 매입가가 입력된 날짜
    /// </remarks>
    public class ViewModel_PriceInputCalendarView : ViewModelBase
    {
        public ObservableCollection<DateData> DateList { get; set; }

        private DateData selectedDate;
        public DateData SelectedDate { get { return selectedDate; } set { SetProperty(ref selectedDate, value); } }

        public DelegateCommand Cmd_OkClick { get; set; }
        public DelegateCommand Cmd_CancelClick { get; set; }

        public ViewModel_PriceInputCalendarView(LoginData logindata, int mode)
        {
            DateList = new ObservableCollection<DateData>();
            // Every mode other than 0 takes the option branch, not only mode 1.
            if (mode == 0)
                new OptionHandler().getGradeInputDateList(logindata, DateList);
            else
                new OptionHandler().getOptionInputDateList(logindata, DateList, "O");

            Cmd_OkClick = new DelegateCommand(OkClick);
            Cmd_CancelClick = new DelegateCommand(CancelClick);
        }

        /// <summary>
        /// 고른 날짜를 StandardDate에 넘기고 DialogResult true로 닫습니다.
        /// </summary>
        private void OkClick(object parameter)
        {
            // Without a selection the dialog stays open after the notice, so the caller never gets
            // true without a date.
            if (SelectedDate == null)
            {
                new MessageBoxView("날짜를 선택해주세요.", 2).ShowDialog();
                return;
            }
            PriceInputCalendarView view = parameter as PriceInputCalendarView;
            view.StandardDate = SelectedDate.Day;
            view.DialogResult = true;
        }

        private void CancelClick(object parameter)
        {
            (parameter as PriceInputCalendarView).DialogResult = false;
        }
    }
}
