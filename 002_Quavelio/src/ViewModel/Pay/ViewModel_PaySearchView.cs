/*
 * Drives the search bar of the transaction-history screen and does all of its data loading. The
 * constructor passes the shared client list to the client handler and runs a first search, so the
 * lists are full once the screen is built. SearchPayList fetches the period's purchase or shipping
 * records into ViewModel_PayBase, keeps those of the selected client and refills the bill and
 * total collections in place. The client box keeps PayBase.SelectedClient in step with its text:
 * typing clears the choice and rebuilds the dropdown from ClientList, and a click or Cmd_DownClick
 * picks an entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Bill;
using Quavelio.Model.Client;
using Quavelio.Model.Enum;
using Quavelio.View.Pay;

namespace Quavelio.ViewModel.Pay
{
    /// <summary>
    /// 거래내역 검색: 기간, 거래처 찾기(드롭다운), 합계 조회
    /// </summary>
    public class ViewModel_PaySearchView : ViewModelBase
    {
        #region Field
        private ViewModel_PayBase payBase;
        /// <summary>
        /// Matches for the typed text shown in the dropdown; setSearchClientList clears and refills
        /// it in place.
        /// </summary>
        private ObservableCollection<ClientData> searchClientList;
        private string searchClient;
        /// <summary>
        /// Starts Hidden; it becomes Visible only after a text change leaves SearchClient
        /// non-empty, and a pick hides it again.
        /// </summary>
        private Visibility searchClientVisibility;
        #endregion

        #region Property
        public ViewModel_PayBase PayBase
        {
            get { return payBase; }
            set { SetProperty(ref payBase, value); }
        }
        #region 거래처 검색
        public ObservableCollection<ClientData> SearchClientList
        {
            get { return searchClientList; }
            set { SetProperty(ref searchClientList, value); }
        }
        public string SearchClient
        {
            get { return searchClient; }
            set { SetProperty(ref searchClient, value); }
        }
        public Visibility SearchClientVisibility
        {
            get { return searchClientVisibility; }
            set { SetProperty(ref searchClientVisibility, value); }
        }
        #endregion
        #endregion

        public DelegateCommand Cmd_SearchClick { get; set; }
        public DelegateCommand Cmd_DatePickerClick { get; set; }
        public DelegateCommand Cmd_ClientTextChange { get; set; }
        public DelegateCommand Cmd_ClientClick { get; set; }
        public DelegateCommand Cmd_DownClick { get; set; }

        public ViewModel_PaySearchView(ViewModel_PayBase paybase)
        {
            PayBase = paybase;

            Cmd_SearchClick = new DelegateCommand(SearchClick);
            Cmd_DatePickerClick = new DelegateCommand(DatePickerClick);
            Cmd_ClientTextChange = new DelegateCommand(ClientTextChange);
            Cmd_ClientClick = new DelegateCommand(ClientClick);
            Cmd_DownClick = new DelegateCommand(DownClick);

            SearchClientList = new ObservableCollection<ClientData>();
            SearchClientVisibility = Visibility.Hidden;
            new ClientHandler().GetClientListSync(PayBase.MainBase.User_Info, PayBase.ClientList, SearchClientList);

            // First search with the defaults: last month's 1st to today with an empty client, so
            // every record of the period is listed.
            SearchPayList();
        }

        private void SearchClick(object parameter)
        {
            SearchPayList();
        }
        /// <summary>
        /// The command parameter must be the DatePicker itself; setting IsDropDownOpen shows its
        /// calendar.
        /// </summary>
        private void DatePickerClick(object parameter)
        {
            ((DatePicker)parameter).IsDropDownOpen = true;
        }
        /// <summary>
        /// 글자를 고치면 고른 거래처를 비우고(전체), 이름이 맞는 거래처를 드롭다운에 보입니다.
        /// </summary>
        private void ClientTextChange(object parameter)
        {
            // Any edit drops the current choice, so a search after typing without picking lists
            // all clients.
            PayBase.SelectedClient = new ClientData();

            if (string.IsNullOrEmpty(SearchClient))
            {
                SearchClientVisibility = Visibility.Hidden;
            }
            else
            {
                setSearchClientList();
                SearchClientVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 드롭다운에서 고른 거래처를 검색 거래처로 정합니다.
        /// </summary>
        private void ClientClick(object parameter)
        {
            // Does nothing when the dropdown is empty or no client is selected.
            if (SearchClientList.Count > 0 && PayBase.SelectedClient != null)
            {
                // The id is saved before SearchClient changes. If that change runs
                // ClientTextChange, which puts in an empty ClientData, the loop can still restore
                // the pick.
                string cus_id = PayBase.SelectedClient.Cus_ID;
                SearchClient = PayBase.SelectedClient.Cus_Name;

                // Re-selects the dropdown entry with the same Cus_ID so SelectedClient ends as the
                // instance held in SearchClientList; with no match it stays as it is.
                foreach (ClientData Client in SearchClientList)
                {
                    if (Client.Cus_ID.Equals(cus_id))
                    {
                        PayBase.SelectedClient = Client;
                        break;
                    }
                }
                SearchClientVisibility = Visibility.Hidden;
            }
        }
        private void DownClick(object parameter)
        {
            // The parameter is expected to be the PaySearchView whose ClientList grid shows the
            // dropdown.
            PaySearchView view = parameter as PaySearchView;

            if (SearchClientList.Count > 0)
            {
                // Picks the first match, then moves keyboard focus from the grid's first row to
                // the next element.
                PayBase.SelectedClient = SearchClientList[0];
                ((DataGridRow)view.ClientList.ItemContainerGenerator.ContainerFromIndex(0)).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        /// <summary>
        /// 기간의 합계를 불러(매입: GET /receiving/sum, 출고: GET /shipping/sum) 고른 거래처의 전표만
        /// 왼쪽 목록에, 거래처별 합계를 오른쪽 목록에 채웁니다.
        /// </summary>
        public void SearchPayList()
        {
            // Both dates as yyyy-MM-dd joined by a comma with no spaces, e.g.
            // "2024-05-01,2024-06-15" for a search from the 1st of May to the 15th of June; time
            // of day is dropped.
            string date = PayBase.SelectedDate1.ToString("yyyy-MM-dd") + "," + PayBase.SelectedDate2.ToString("yyyy-MM-dd");
            // A null SelectedClient or an empty Cus_ID gives no filter, and every record is kept
            // below.
            string cus_id = PayBase.SelectedClient == null ? null : PayBase.SelectedClient.Cus_ID;

            // Both result collections are emptied first, so the lists show only this search's
            // rows.
            PayBase.BillList.Clear();
            PayBase.TotalBillList.Clear();
            List<TotalBillData> totalList;
            // Any state other than Input_Receivables takes the shipping branch.
            if (PayBase.State == SubMenuState.Input_Receivables)
            {
                new IncomingHandler().getTotalIncoming(PayBase.MainBase.User_Info, date, PayBase.IncomingList);
                // Purchase records match the client on Vendor_cus_id, shipping records on
                // Buyer_cus_id.
                List<IncomingData> list = PayBase.IncomingList.Where(item => string.IsNullOrEmpty(cus_id) || cus_id.Equals(item.Vendor_cus_id)).ToList();
                foreach (IncomingData incoming in list)
                {
                    PayBase.BillList.Add(new BillData(incoming));
                }
                // Totals are built from the filtered list, so the right list follows the client
                // filter too.
                totalList = TotalBillData.GetTotalBillList(list);
            }
            else
            {
                new OutgoingHandler().getTotalOutgoing(PayBase.MainBase.User_Info, date, PayBase.OutgoingList);
                List<OutgoingData> list = PayBase.OutgoingList.Where(item => string.IsNullOrEmpty(cus_id) || cus_id.Equals(item.Buyer_cus_id)).ToList();
                foreach (OutgoingData outgoing in list)
                {
                    PayBase.BillList.Add(new BillData(outgoing));
                }
                totalList = TotalBillData.GetTotalBillList(list);
            }
            foreach (TotalBillData total in totalList)
            {
                PayBase.TotalBillList.Add(total);
            }
            // Set last, after both lists are filled.
            PayBase.SearchDate = PayBase.SelectedDate1.ToString("yyyy-MM-dd") + " ~ " + PayBase.SelectedDate2.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 거래처명 앞부분으로 찾습니다 (공백, 대소문자 무시).
        /// </summary>
        public void setSearchClientList()
        {
            // With a null ClientList the dropdown keeps its previous contents.
            if (PayBase.ClientList != null)
            {
                SearchClientList.Clear();

                // Spaces are removed from both sides and the prefix is compared ignoring case.
                // Typing "ab c" matches "AB Cafe", since "ABCafe" starts with "abc". An empty text
                // would match every client.
                IEnumerable<ClientData> FindClient = from item in PayBase.ClientList
                                                     where string.IsNullOrEmpty(SearchClient) || item.Cus_Name.Replace(" ", "").StartsWith(SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) == true
                                                     select item;

                foreach (ClientData Client in FindClient)
                {
                    SearchClientList.Add(Client);
                }
            }
        }
    }
}
