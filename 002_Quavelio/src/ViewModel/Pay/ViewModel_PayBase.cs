/*
 * Holds the state shared by the transaction-history screen: purchase or shipping mode, search
 * period and client, the client list, and the collections its two lists display. The constructor
 * takes the mode from the main view model's selected submenu, fills in defaults and creates every
 * collection. Only then does it build the three views, handing each this same object.
 * ViewModel_PaySearchView does all loading and rewrites the collections here, while the left and
 * right list view models only keep a reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Model.Bill;
using Quavelio.Model.Client;
using Quavelio.Model.Enum;
using Quavelio.ViewModel.Main;
using Quavelio.View.Pay;

namespace Quavelio.ViewModel.Pay
{
    /// <summary>
    /// 거래내역 화면(매입거래내역 / 출고거래내역): 검색, 전표 목록, 거래처별 합계 화면이 함께 씁니다.
    /// 어느 내역인지는 화면을 연 서브 메뉴가 정합니다.
    /// </summary>
    public class ViewModel_PayBase : ViewModelBase
    {
        #region Field
        private UserControl searchUserControl;
        private UserControl leftListUserControl;
        private UserControl rightListUserControl;
        private ViewModel_MainBase mainBase;
        private SubMenuState state;
        private Visibility inputVisibility;
        private Visibility outputVisibility;
        /// <summary>
        /// The user's clients, handed to the client handler when the search view is built;
        /// setSearchClientList filters it by name to fill the dropdown.
        /// </summary>
        public List<ClientData> ClientList;
        private DateTime selectedDate1;
        private DateTime selectedDate2;
        private ClientData selectedClient;
        private string searchDate;
        /// <summary>
        /// Raw records of the last searched period before the client filter; SearchPayList reads
        /// IncomingList in purchase mode and OutgoingList otherwise.
        /// </summary>
        public ObservableCollection<IncomingData> IncomingList = new ObservableCollection<IncomingData>();
        public ObservableCollection<OutgoingData> OutgoingList = new ObservableCollection<OutgoingData>();
        private ObservableCollection<BillData> billList;
        private ObservableCollection<TotalBillData> totalBillList;
        #endregion

        #region Property
        public UserControl SearchUserControl
        {
            get { return searchUserControl; }
            set { SetProperty(ref searchUserControl, value); }
        }
        public UserControl LeftListUserControl
        {
            get { return leftListUserControl; }
            set { SetProperty(ref leftListUserControl, value); }
        }
        public UserControl RightListUserControl
        {
            get { return rightListUserControl; }
            set { SetProperty(ref rightListUserControl, value); }
        }
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set { SetProperty(ref mainBase, value); }
        }
        /// <summary>
        /// Input_Receivables (매입거래내역) 또는 Output_Receivables (출고거래내역)
        /// </summary>
        public SubMenuState State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }
        /// <summary>
        /// 매입거래내역에서만 보이는 열
        /// </summary>
        public Visibility InputVisibility
        {
            get { return inputVisibility; }
            set { SetProperty(ref inputVisibility, value); }
        }
        /// <summary>
        /// 출고거래내역에서만 보이는 열
        /// </summary>
        public Visibility OutputVisibility
        {
            get { return outputVisibility; }
            set { SetProperty(ref outputVisibility, value); }
        }
        public DateTime SelectedDate1
        {
            get { return selectedDate1; }
            set { SetProperty(ref selectedDate1, value); }
        }
        public DateTime SelectedDate2
        {
            get { return selectedDate2; }
            set { SetProperty(ref selectedDate2, value); }
        }
        public ClientData SelectedClient
        {
            get { return selectedClient; }
            set { SetProperty(ref selectedClient, value); }
        }
        /// <summary>
        /// Display text "start ~ end" of the period last searched, written at the end of
        /// SearchPayList; the handlers get a comma-joined string instead.
        /// </summary>
        public string SearchDate
        {
            get { return searchDate; }
            set { SetProperty(ref searchDate, value); }
        }
        /// <summary>
        /// 왼쪽 목록: 기간 안의 전표
        /// </summary>
        public ObservableCollection<BillData> BillList
        {
            // SearchPayList clears and refills this collection in place, so the setter runs only
            // in the constructor and bound lists keep the same instance.
            get { return billList; }
            set { SetProperty(ref billList, value); }
        }
        /// <summary>
        /// 오른쪽 목록: 거래처별 합계
        /// </summary>
        public ObservableCollection<TotalBillData> TotalBillList
        {
            get { return totalBillList; }
            set { SetProperty(ref totalBillList, value); }
        }
        #endregion

        /// <summary>
        /// mainbase must already have a SelectedSubMenu, because the mode is read from it once,
        /// here.
        /// </summary>
        public ViewModel_PayBase(ViewModel_MainBase mainbase)
        {
            MainBase = mainbase;
            State = MainBase.SelectedSubMenu.State;
            // Both visibilities are computed only here, so a later change to State does not update
            // them; a state other than the two receivables hides both columns.
            InputVisibility = State == SubMenuState.Input_Receivables ? Visibility.Visible : Visibility.Collapsed;
            OutputVisibility = State == SubMenuState.Output_Receivables ? Visibility.Visible : Visibility.Collapsed;

            // 기본 기간은 지난달 1일부터 오늘까지 (매입관리, 출고관리와 같습니다).
            SelectedDate1 = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
            // Formatting and parsing back drops the time of day, so both bounds are midnight. For
            // example, at 14:30 on the 15th, SelectedDate1 is the 1st of the previous month and
            // SelectedDate2 is the 15th. In January, AddMonths(-1) gives December of the year
            // before.
            SelectedDate2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
            // 빈 거래처는 전체 거래처입니다.
            SelectedClient = new ClientData();
            // Created before the views because the search view's constructor passes
            // PayBase.ClientList to GetClientListSync.
            ClientList = new List<ClientData>();

            BillList = new ObservableCollection<BillData>();
            TotalBillList = new ObservableCollection<TotalBillData>();

            // 검색 화면이 만들어지며 첫 검색을 하므로 목록을 먼저 만듭니다.
            SearchUserControl = new PaySearchView(this);
            // The list views are built after the first search and get the same collections that
            // search just filled.
            LeftListUserControl = new PayLeftListView(this);
            RightListUserControl = new PayRightListView(this);
        }
    }
}
