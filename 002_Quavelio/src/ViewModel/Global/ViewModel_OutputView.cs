/*
 * Backs a dialog that gathers stock units into a shipment list, picks a receiving client and a
 * date, lets the user edit sale prices per unit, and then records the shipment through server
 * handlers. Units arrive as copies from the caller or are added by a stock-number search.
 * SelectedList mirrors the ticked rows and drives deletion and the IMEI check. Totals are stored
 * sums, so every change to the list or to a price must be followed by ChangePrice. Picking a
 * client runs text change, then the suggestion list, then a click, and Stockshipped then makes
 * three server calls in order, each only after the previous one reported success.
 */
using Quavelio.Common;
using Quavelio.Model.Bill;
using Quavelio.Model.Client;
using Quavelio.Model.Global;
using Quavelio.Model.Login;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.View.Global;
using Quavelio.ViewModel.Main;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quavelio.ViewModel.Global
{
    public class ViewModel_OutputView : Base.ViewModelBase
    {
        #region # Constructor
        /// <summary>
        /// Needs a MainBase whose User_Info is set, since every server call here sends User_Info.
        /// The order matters: SelectedList has to exist before the copy loop because CheckClick
        /// writes to it, and ReplaceList is filled before anything reads SelectedReplace.
        /// </summary>
        public ViewModel_OutputView(ViewModel_MainBase mainbase, ObservableCollection<GoodsData> goodslist)
        {
            this.MainBase = mainbase;
            this.User_Info = mainbase.User_Info;

            // The bulk price editor starts hidden; PriceReplaceClick shows and hides it.
            this.PriceChange = Visibility.Collapsed;

            this.GoodsList = new ObservableCollection<GoodsData>();
            this.SelectedList = new ObservableCollection<GoodsData>();
            // Each item is added as a new GoodsData built from the caller's item rather than as
            // the caller's own instance. Price edits made here then act on the objects in this
            // list. CheckClick puts a copy that comes in ticked into SelectedList.
            foreach (GoodsData g in goodslist)
            {
                GoodsData item = new GoodsData(g);
                GoodsList.Add(item);
                CheckClick(item);
            }
            this.ClientList = new List<ClientData>(); //거래처 리스트
            this.SearchClientList = new ObservableCollection<ClientData>();
            // ClientTextChange also assigns a fresh ClientData, and OutputClick treats a null or
            // empty Cus_ID as no client chosen.
            this.SelectedClient = new ClientData();
            // Holds the current hour and minute too, and Stockshipped sends both as part of
            // ship_date.
            this.SelectedDate = DateTime.Now;
            this.SearchClientVisibility = Visibility.Hidden;
            this.ReplaceList = new ObservableCollection<OptionData>();
            // Fills the two bulk-price modes and preselects the first, so SelectedReplace is
            // already set when AcceptClick reads it.
            this.SetRepaceList();
            // Brings the totals in line with the copied items before the view shows them.
            ChangePrice();


            #region 클릭이벤트
            this.Cmd_ExitClick = new DelegateCommand(ExitClick);
            this.Cmd_AcceptClick = new DelegateCommand(AcceptClick);
            this.Cmd_CheckClick = new DelegateCommand(CheckClick);
            this.Cmd_DeleteClick = new DelegateCommand(DeleteClick);
            this.Cmd_ClientTextChange = new DelegateCommand(ClientTextChange);
            this.Cmd_ClientClick = new DelegateCommand(ClientClick);
            this.Cmd_DownClick = new DelegateCommand(DownClick);
            this.Cmd_StockuuidSearchClick = new DelegateCommand(StockuuidSearchClick);
            this.Cmd_OutputClick = new DelegateCommand(OutputClick);
            this.Cmd_CostChange = new DelegateCommand(CostChange);
            this.Cmd_QuickAddClick = new DelegateCommand(QuickAddClick);
            this.Cmd_DatePickerClick = new DelegateCommand(DatePickerClick);
            this.Cmd_InfoClick = new DelegateCommand(InfoClick);
            this.Cmd_NumericAccept = new DelegateCommand(NumericAccept);
            this.Cmd_BaseDoubleClick = new DelegateCommand(BaseDoubleClick);
            this.Cmd_AdjDoubleClick = new DelegateCommand(AdjDoubleClick);
            this.Cmd_CheckImeiClick = new DelegateCommand(CheckImeiClick);
            this.Cmd_PriceReplaceClick = new DelegateCommand(PriceReplaceClick);
            this.Cmd_PriceInfoClick = new DelegateCommand(PriceInfoClick);
            #endregion

            // Loads clients into both ClientList and SearchClientList in one synchronous call,
            // after the commands are wired. QuickAddClick reuses the same call to refresh after it
            // creates a client.
            ClientHandler handler = new ClientHandler();
            handler.GetClientListSync(User_Info, ClientList, SearchClientList);

        }
        #endregion


        #region # Property
        /// <summary>
        /// 최상위 ViewModel
        /// </summary>
        private ViewModel_MainBase mainBase;
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set { SetProperty(ref mainBase, value); }
        }
        /// <summary>
        /// 로그인 정보
        /// </summary>
        private LoginData User_Info;
        /// <summary>
        /// 출고 리스트
        /// </summary>
        private ObservableCollection<GoodsData> goodsList;
        public ObservableCollection<GoodsData> GoodsList
        {
            get { return this.goodsList; }
            set { SetProperty(ref goodsList, value); }
        }
        /// <summary>
        /// 체크된 품목 리스트
        /// </summary>
        private ObservableCollection<GoodsData> selectedList;
        public ObservableCollection<GoodsData> SelectedList
        {
            get { return this.selectedList; }
            set { SetProperty(ref selectedList, value); }
        }
        /// <summary>
        /// 거래처 리스트
        /// </summary>
        private List<ClientData> ClientList;
        /// <summary>
        /// 출고처 검색 리스트
        /// </summary>
        private ObservableCollection<ClientData> searchClientList;
        /// <summary>
        /// Holds the current matches shown in the suggestion grid, filtered from the private
        /// ClientList by setSearchClientList.
        /// </summary>
        public ObservableCollection<ClientData> SearchClientList
        {
            get { return this.searchClientList; }
            set { SetProperty(ref searchClientList, value); }
        }
        /// <summary>
        /// 선택된 출고목록 1개
        /// </summary>
        private GoodsData selectedGoodsData;
        public GoodsData SelectedGoodsData
        {
            get { return selectedGoodsData; }
            set { SetProperty(ref selectedGoodsData, value); }
        }
        /// <summary>
        /// 매입 최종가
        /// </summary>
        private int recv_price_final_sum;
        /// <summary>
        /// Each of the five totals is the sum of the matching GoodsData field over all of
        /// GoodsList, rebuilt by ChangePrice. A value assigned directly here is replaced on the
        /// next ChangePrice.
        /// </summary>
        public int Recv_price_final_sum
        {
            get { return recv_price_final_sum; }
            set { SetProperty(ref recv_price_final_sum, value); }
        }
        /// <summary>
        /// 판매 조정가
        /// </summary>
        private int ship_price_adj_sum;
        public int Ship_price_adj_sum
        {
            get { return ship_price_adj_sum; }
            set { SetProperty(ref ship_price_adj_sum, value); }
        }
        /// <summary>
        /// 판매가
        /// </summary>
        private int ship_price_base_sum;
        public int Ship_price_base_sum
        {
            get { return this.ship_price_base_sum; }
            set { SetProperty(ref ship_price_base_sum, value); }
        }
        /// <summary>
        /// 최종 판매가
        /// </summary>
        private int ship_price_final_sum;
        public int Ship_price_final_sum
        {
            get { return this.ship_price_final_sum; }
            set { SetProperty(ref ship_price_final_sum, value); }
        }
        /// <summary>
        /// 출고 손익금액
        /// </summary>
        private int price_profit_sum;
        public int Price_profit_sum
        {
            get { return this.price_profit_sum; }
            set { SetProperty(ref price_profit_sum, value); }
        }
        /// <summary>
        /// 메모
        /// </summary>
        private string memo = string.Empty;
        public string Memo
        {
            get { return memo; }
            set { SetProperty(ref memo, value); }
        }
        /// <summary>
        /// 출고처 신속등록 체크박스
        /// </summary>
        private bool quickAdd;
        public bool QuickAdd
        {
            get { return quickAdd; }
            // Turning quick-add on moves whatever was typed in the search box into the quick-add
            // name and clears the search. Turning it off changes no text. This setter assigns
            // SearchClient directly and does not call ClientTextChange, so it leaves
            // SelectedClient and the suggestion list as they were.
            set
            {
                SetProperty(ref quickAdd, value);
                if (value == true)
                {
                    QuickClientName = SearchClient;
                    SearchClient = "";
                }
            }
        }
        /// <summary>
        /// 출고처 신속등록 업체명
        /// </summary>
        private string quickClientName = string.Empty;
        public string QuickClientName
        {
            get { return quickClientName; }
            set { SetProperty(ref quickClientName, value); }
        }
        /// <summary>
        /// 출고처 신속등록 전화번호
        /// </summary>
        private string quickClientPhone = string.Empty;
        public string QuickClientPhone
        {
            get { return quickClientPhone; }
            set { SetProperty(ref quickClientPhone, value); }
        }
        /// <summary>
        /// 출고처 검색
        /// </summary>
        private string searchClient = string.Empty;
        public string SearchClient
        {
            get { return searchClient; }
            set { SetProperty(ref searchClient, value); }
        }
        /// <summary>
        /// 출고처 리스트 1개 선택
        /// </summary>
        private ClientData selectedClient;
        public ClientData SelectedClient
        {
            get { return this.selectedClient; }
            set { SetProperty(ref selectedClient, value); }
        }
        /// <summary>
        /// 선택된 날짜
        /// </summary>
        private DateTime? selectedDate;
        /// <summary>
        /// Nullable for the date picker, but Stockshipped reads .Value, so it has to hold a date
        /// when shipping.
        /// </summary>
        public DateTime? SelectedDate
        {
            get { return selectedDate; }
            set { SetProperty(ref selectedDate, value); }
        }
        /// <summary>
        /// 출고처 검색 리스트
        /// </summary>
        private Visibility searchClientVisibility;
        /// <summary>
        /// Visible means typed text has not yet been resolved to a client, and OutputClick refuses
        /// to ship while it is Visible.
        /// </summary>
        public Visibility SearchClientVisibility
        {
            get { return this.searchClientVisibility; }
            set { SetProperty(ref searchClientVisibility, value); }
        }
        /// <summary>
        /// 기기 검색
        /// </summary>
        private string searchDevice = string.Empty;
        public string SearchDevice
        {
            get { return searchDevice; }
            set { SetProperty(ref searchDevice, value); }
        }
        /// <summary>
        ///  가격 변경 구분 리스트
        /// </summary>
        private ObservableCollection<OptionData> replaceList;
        public ObservableCollection<OptionData> ReplaceList
        {
            get { return this.replaceList; }
            set { SetProperty(ref replaceList, value); }
        }
        private OptionData selectedReplace;
        public OptionData SelectedReplace
        {
            get { return this.selectedReplace; }
            set { SetProperty(ref selectedReplace, value); }
        }
        /// <summary>
        /// 일괄 출고금액
        /// </summary>
        private int price;
        /// <summary>
        /// The amount AcceptClick writes into every row, either into the base field or into the
        /// adjustment field depending on SelectedReplace.
        /// </summary>
        public int Price
        {
            get { return this.price; }
            set { SetProperty(ref price, value); }
        }
        /// <summary>
        /// 전체 체크 박스
        /// </summary>
        private bool is_AllChecked = false;
        public bool Is_AllChecked
        {
            get { return this.is_AllChecked; }
            // Rebuilds SelectedList from scratch rather than toggling rows one by one. Checked
            // leaves every row in GoodsList order in it; unchecked leaves it empty. With an empty
            // GoodsList only the flag changes.
            set
            {
                SetProperty(ref is_AllChecked, value);
                if (GoodsList.Count > 0)
                {
                    SelectedList.Clear();

                    foreach (GoodsData g in GoodsList)
                    {
                        g.Is_Checked = value;
                        if (value)
                            SelectedList.Add(g);
                    }
                }
            }
        }
        /// <summary>
        /// 금액 변경 버튼
        /// </summary>
        private Visibility priceChange;
        public Visibility PriceChange
        {
            get { return this.priceChange; }
            set { SetProperty(ref priceChange, value); }
        }
        #endregion

        #region # Command
        /// <summary>
        /// Each command is created once in the constructor. Several handlers cast their parameter
        /// to a view or control type, so the binding must pass the matching element.
        /// </summary>
        public DelegateCommand Cmd_ExitClick { get; set; }
        public DelegateCommand Cmd_AcceptClick { get; set; }
        public DelegateCommand Cmd_CheckClick { get; set; }
        public DelegateCommand Cmd_DeleteClick { get; set; }
        public DelegateCommand Cmd_ClientTextChange { get; set; }
        public DelegateCommand Cmd_ClientClick { get; set; }
        public DelegateCommand Cmd_DownClick { get; set; }
        public DelegateCommand Cmd_StockuuidSearchClick { get; set; }
        public DelegateCommand Cmd_OutputClick { get; set; }
        public DelegateCommand Cmd_CostChange { get; set; }
        public DelegateCommand Cmd_QuickAddClick { get; set; }
        public DelegateCommand Cmd_DatePickerClick { get; set; }
        public DelegateCommand Cmd_InfoClick { get; set; }
        public DelegateCommand Cmd_NumericAccept { get; set; }
        public DelegateCommand Cmd_BaseDoubleClick { get; set; }
        public DelegateCommand Cmd_AdjDoubleClick { get; set; }
        public DelegateCommand Cmd_CheckImeiClick { get; set; }
        public DelegateCommand Cmd_PriceReplaceClick { get; set; }
        public DelegateCommand Cmd_PriceInfoClick { get; set; }
        #endregion

        #region # Method
        /// <summary>
        /// 출고리스트에서 창 닫기
        /// </summary>
        /// <param name="parameter"></param>
        private void ExitClick(object parameter)
        {
            // Sets DialogResult to false so the opener sees a cancel, then closes. The collect,
            // wait, collect sequence forces a full collection, lets pending finalizers run, and
            // collects again to reclaim what those finalizers released.
            OutputView ov = parameter as OutputView;
            ov.DialogResult = false;
            RequestClose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// 일괄 출고금액 적용
        /// </summary>
        /// <param name="parameter"></param>
        private void AcceptClick(object parameter)
        {
            // Opt_ID "1" is the first ReplaceList entry and writes the base price; any other ID
            // writes the adjustment. Every row in GoodsList changes, checked or not. Example:
            // Price 50000 with the second option gives each row Ship_price_adj 50000, and
            // ChangePrice then sums them.
            if (SelectedReplace.Opt_ID.Equals("1"))
            {
                foreach (GoodsData g in GoodsList)
                    g.Ship_price_base = this.Price;
            }
            else
            {
                foreach (GoodsData g in GoodsList)
                    g.Ship_price_adj = this.Price;
            }

            ChangePrice();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// 선택 출고리스트 클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckClick(object parameter)
        {
            // Is_Checked is read as the row's new state: true adds the row and false removes that
            // same instance. It adds without looking for an existing entry, so SelectedList stays
            // one-per-row only if this runs once per state change.
            GoodsData g = parameter as GoodsData;
            if (g.Is_Checked)
                SelectedList.Add(g);
            else
                SelectedList.Remove(g);
        }

        /// <summary>
        /// 출고리스트에서 선택삭제
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteClick(object parameter)
        {
            // SelectedList holds the same instances that sit in GoodsList, so removing g by
            // reference finds the row; the Stock_uuid match confirms it is still listed. The break
            // right after Remove stops the inner loop before it steps on over the modified
            // collection.
            foreach (GoodsData g in SelectedList)
            {
                foreach (GoodsData g2 in GoodsList)
                {
                    if (g.Stock_uuid.Equals(g2.Stock_uuid))
                    {
                        GoodsList.Remove(g);
                        break;
                    }
                }
            }

            // Cleared only after the outer loop, which is still enumerating SelectedList. The
            // totals are then rebuilt for the shorter list.
            SelectedList.Clear();
            ChangePrice();
        }

        /// <summary>
        /// 출고처 검색창 변경
        /// </summary>
        /// <param name="parameter"></param>
        private void ClientTextChange(object parameter)
        {
            // Any edit of the search text drops the chosen client, so a name typed after picking
            // one does not ship under the old client. Empty text hides the suggestions; otherwise
            // they are filtered again and shown.
            SelectedClient = new ClientData();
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
        /// 검색한 출고처 클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void ClientClick(object parameter)
        {
            if (SearchClientList.Count > 0)
            {
                // SelectedClient here is the row picked in the suggestion grid. Its Cus_ID is used
                // to fetch the matching entry from SearchClientList, and its Cus_Info becomes the
                // search text. OutputClick checks that the list is hidden afterwards to know the
                // choice was confirmed. With no suggestions nothing happens.
                string clientID = SelectedClient.Cus_ID;
                SearchClient = SelectedClient.Cus_Info;
                foreach (ClientData c in SearchClientList)
                {
                    if (c.Cus_ID.Equals(clientID))
                    {
                        SelectedClient = c;
                        break;
                    }
                }
                SearchClientVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 검색한 출고처 방향키 클릭시
        /// </summary>
        /// <param name="parameter"></param>
        private void DownClick(object parameter)
        {
            // Preselects the first suggestion and asks WPF to move focus onward from that row's
            // container in the Next direction. Nothing happens when there are no suggestions.
            OutputView v = parameter as OutputView;

            if (SearchClientList.Count > 0)
            {
                SelectedClient = SearchClientList[0];
                DataGridRow row = v.ClientList.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

        }

        /// <summary>
        /// 재고번호/IMEI로 검색
        /// </summary>
        /// <param name="parameter"></param>
        private void StockuuidSearchClick(object parameter)
        {
            // The trimmed value is written back to the box. Because && binds tighter than ||, the
            // check rejects empty text or any length other than 12 or 15; for example, a
            // 13-character entry shows the prompt.
            SearchDevice = SearchDevice.Trim();
            if (string.IsNullOrEmpty(SearchDevice) || SearchDevice.Length != 15 && SearchDevice.Length != 12)
            {
                new MessageBoxView("재고번호 또는 IMEI번호를 입력해주세요", 2).ShowDialog();
                return;
            }
            ObservableCollection<GoodsData> result = new ObservableCollection<GoodsData>();
            Hashtable ht = new Hashtable();
            // Sends the text as search_no with stock_status "2"; the handler fills result in
            // place.
            ht.Add("search_no", SearchDevice);
            ht.Add("stock_status", "2");
            GoodsHandler handler = new GoodsHandler();
            handler.getGoodsList(User_Info, result, ht);
            if (result.Count == 0)
            {
                new MessageBoxView("해당 제품은 존재하지 않습니다.", 2).ShowDialog();
                return;
            }
            GoodsData found = result[0];
            // With several matches the user picks one in GoodsListView. The pending-output list is
            // fetched first with a default date (DateTime.MinValue) and an empty client, and the
            // picked unit is refused if its Stock_uuid is already in it. Cancelling the picker
            // leaves the list unchanged.
            if (result.Count > 1) //여러 제품 중 선택
            {
                DateTime? datet = default(DateTime);
                ClientData clientdata = new ClientData();
                ObservableCollection<GoodsData> Templist = new ObservableCollection<GoodsData>();
                GlobalHandler globalHandler = new GlobalHandler();
                globalHandler.getOutputTempList(MainBase.User_Info, Templist, datet, clientdata);

                GoodsListView dig = new GoodsListView(1, result);
                dig.ShowDialog();
                if (dig.DialogResult == true)
                {
                    if (Templist.Where(data => data.Stock_uuid.Equals(dig.goods.Stock_uuid)).Count() > 0)
                    {
                        new MessageBoxView("출고등록 대기리스트에 추가되어있어\n출고할 수 없습니다.", 2).ShowDialog();
                        return;
                    }
                    found = dig.goods;
                }
                else return;
            }
            // The found unit is looked up among the rows already listed, before it is added. If it
            // is there, that row is focused and the totals and search text are left as they are.
            IEnumerable<GoodsData> dup = GoodsList.Where(data => data.Stock_uuid.Equals(found.Stock_uuid));

            if (dup.Count() > 0) // 리스트에 중복된경우
            {
                new MessageBoxView("이미 리스트에 추가되었습니다.", 2).ShowDialog();
                foreach (GoodsData g in dup)
                {
                    SelectedGoodsData = g;
                    break;
                }
                return;
            }
            // Adds a copy, as the constructor does, so edits here do not touch the search result.
            // The search box is cleared only once the unit is added.
            GoodsList.Add(new GoodsData(found));
            ChangePrice();
            SearchDevice = string.Empty;

        }

        /// <summary>
        /// 출고버튼 클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void OutputClick(object parameter)
        {
            OutputView v = parameter as OutputView;
            // The client check fails in three cases: there is no client object, the client has no
            // Cus_ID (as ClientTextChange leaves it), or the suggestions are still open, which
            // means typed text was never confirmed. Focus then goes back to the client box.
            if (SelectedClient == null || string.IsNullOrEmpty(SelectedClient.Cus_ID) || this.SearchClientVisibility == Visibility.Visible)
            {
                new MessageBoxView("출고처를 선택해주세요.", 2).ShowDialog();
                v.InputClient.Focus();
                return;
            }
            if (GoodsList.Count == 0)
            {
                new MessageBoxView("출고할 제품이 없습니다.", 2).ShowDialog();
                return;
            }

            // 출고처 등록 및 출고 등록 작업
            Hashtable hashtable = new Hashtable();
            // The confirmation dialog gets only a summary: client name, unit count, and the
            // purchase and sale totals as ChangePrice last left them. A false result aborts before
            // any server call.
            hashtable.Add("ClientName", SelectedClient.Cus_Name);
            hashtable.Add("Qty", GoodsList.Count);
            hashtable.Add("Recv_price_final", Recv_price_final_sum);
            hashtable.Add("Ship_price_final", Ship_price_final_sum);
            OutputSaveCheckView save = new OutputSaveCheckView(hashtable);
            save.Owner = System.Windows.Application.Current.MainWindow;
            save.ShowDialog();
            if (save.DialogResult == false)
            {
                hashtable.Clear();
                return;
            }
            // Only when Stockshipped returns true is the dialog closed with DialogResult true. The
            // caller then receives Ship_id and, in result, the listed Stock_uuids joined by
            // commas; rows A1, B2, C3 give "A1,B2,C3". On failure the dialog stays open with the
            // list intact.
            if (Stockshipped())
            {
                new MessageBoxView("출고가 완료되었습니다.", 5).ShowDialog();
                v.DialogResult = true;
                v.result = string.Empty;
                v.Ship_id = this.Ship_id;
                foreach (GoodsData g in GoodsList)
                {
                    v.result += string.IsNullOrEmpty(v.result) ? g.Stock_uuid : ("," + g.Stock_uuid);
                }
                RequestClose();
            }
            else
            {
                new MessageBoxView("출고에 실패하였습니다.", 2).ShowDialog();
                return;
            }
        }

        /// <summary>
        /// 출고처 신속등록 클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void QuickAddClick(object parameter)
        {
            // Name and phone count as missing when they are empty or only spaces; the stored
            // values keep their spaces.
            if (string.IsNullOrEmpty(QuickClientName.Replace(" ", "")))
            {
                new MessageBoxView("거래처명을 입력해주세요", 2).ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(QuickClientPhone.Replace(" ", "")))
            {
                new MessageBoxView("연락처를 입력해주세요", 2).ShowDialog();
                return;
            }

            ClientData clientdata = new ClientData();
            clientdata.Cus_Name = QuickClientName;
            clientdata.Cus_Contact1 = QuickClientPhone;

            ClientHandler handler = new ClientHandler();
            bool result = false;
            // The server reports success through the out flag. On failure the method returns
            // without showing any message of its own.
            handler.SendNewClientToAPIQuick(User_Info, clientdata, out result);
            if (result)
            {
                // Reloads both client lists so the new client can be found locally. It is then
                // matched by exact Cus_Name and Cus_Contact1 against the quick-add text as
                // entered, hyphens included.
                handler.GetClientListSync(User_Info, ClientList, SearchClientList);
            }
            else
            {
                return;
            }

            foreach (ClientData c in ClientList)
            {
                if (QuickClientName.Equals(c.Cus_Name) && QuickClientPhone.Equals(c.Cus_Contact1))
                {
                    // Selecting the match, switching quick-add off and calling ClientClick repeat
                    // a manual pick: the search text is set from Cus_Info and the suggestions are
                    // hidden. ClientClick does that work only while SearchClientList is not empty.
                    // If no client matches, nothing is selected.
                    SelectedClient = c;
                    QuickAdd = false;
                    ClientClick("");
                    break;
                }
            }
        }

        /// <summary>
        /// 수수료 변경
        /// </summary>
        /// <param name="parameter"></param>
        private void CostChange(object parameter)
        {
            // Recomputes all five totals from the current row values.
            ChangePrice();
        }

        /// <summary>
        /// 날짜 선택창 클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void DatePickerClick(object parameter)
        {
            // Opens the picker's calendar popup directly.
            DatePicker cal = parameter as DatePicker;
            cal.IsDropDownOpen = true;
        }

        /// <summary>
        /// 바코드 안내창 오픈
        /// </summary>
        /// <param name="parameter"></param>
        private void InfoClick(object parameter)
        {
            BarcodeInformationView dig = new BarcodeInformationView();
            dig.ShowDialog();
        }

        /// <summary>
        /// 연락처 자동 하이픈 생성
        /// </summary>
        /// <param name="parameter"></param>
        private void NumericAccept(object parameter)
        {
            // Runs on the phone box. A last character that does not parse as a digit, a typed
            // hyphen included, is stripped and the caret moved to the end. The digits are then
            // regrouped with hyphens and written to QuickClientPhone.
            var v = parameter as Quavelio.Common.Component.MyTextBox;
            string text = v.Text;

            if (string.IsNullOrEmpty(text))
                return;
            //숫자 외 문자열 걸러내기
            #region
            int temp = 0;
            if (!int.TryParse(v.Text.Substring(text.Length - 1, 1), out temp))
            {
                QuickClientPhone = v.Text.Remove(text.Length - 1);
                v.CaretIndex = v.Text.Length;
            }
            #endregion
            //전화번호 하이픈 형식 만들기.

            string digits = v.Text.ToString().Replace("-", "");

            // digits is the box text with every hyphen removed, so each pass regroups from scratch
            // wherever earlier hyphens were.
            string resulttemp = string.Empty;
            //02는 글자수 10자리가 넘으면 10자리잘라주고 10자리 미만이면 2/3/3으로 수정, 기본 3/3/4로 글자수 12자리가 넘으면 12자리로 잘라준다
            if (digits.Length > 2 && digits.Substring(0, 2).Equals("02"))
            {

                // Numbers starting with 02 are capped at 10 digits. 10 digits give 2-4-4, so
                // 0212345678 becomes 02-1234-5678 (the second insert at index 7 counts the first
                // hyphen). 7 to 9 digits give 2-3-rest, so 021234567 becomes 02-123-4567. 4 to 6
                // digits give 02- plus the rest, and 3 or fewer stay as typed.
                if (digits.Length > 10) digits = digits.Substring(0, 10);
                if (digits.Length == 10)
                {

                    resulttemp = digits.Insert(2, "-");
                    resulttemp = resulttemp.Insert(7, "-");
                }
                else if (digits.Length > 6)
                {
                    resulttemp = digits.Insert(2, "-");
                    resulttemp = resulttemp.Insert(6, "-");
                }
                else if (digits.Length > 3)
                {
                    resulttemp = digits.Insert(2, "-");
                }
                else
                {
                    resulttemp = digits;
                }
            }
            else
            {
                // Other numbers are capped at 12 digits. 12 give 4-4-4, so 123456789012 becomes
                // 1234-5678-9012. 11 give 3-4-4, so 01012345678 becomes 010-1234-5678. 8 to 10
                // give 3-3-rest, so 0311234567 becomes 031-123-4567. 5 to 7 give 3-rest, and 4 or
                // fewer stay without hyphens.
                if (digits.Length > 12) digits = digits.Substring(0, 12);
                if (digits.Length == 12)
                {
                    resulttemp = digits.Insert(4, "-");
                    resulttemp = resulttemp.Insert(9, "-");
                }
                else if (digits.Length == 11)
                {
                    resulttemp = digits.Insert(3, "-");
                    resulttemp = resulttemp.Insert(8, "-");
                }
                else if (digits.Length > 7)
                {
                    resulttemp = digits.Insert(3, "-");
                    resulttemp = resulttemp.Insert(7, "-");
                }
                else if (digits.Length > 4)
                {
                    resulttemp = digits.Insert(3, "-");
                }
                else
                {
                    resulttemp = digits;
                }
            }
            QuickClientPhone = resulttemp;
            // Selecting zero characters at the end puts the caret after the reformatted text.
            v.Select(QuickClientPhone.Length, 0); // SelectionStart int 커서위치 조정하는 부분
        }

        /// <summary>
        /// 출고처 금액 헤더 출고가 우측 더블클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void BaseDoubleClick(object parameter)
        {
            // Fills down through the grid's items in their displayed order, which after sorting
            // can differ from GoodsList order. From the selected row onward it copies that row's
            // Ship_price_base into each row whose Stock_status is "2" or "3", and rows above stay
            // untouched. Example: with A, B, C displayed and B selected at 100000, B and C get
            // 100000 if their status allows, while A is left alone.
            var v = parameter as Quavelio.Common.Component.MyDataGrid;
            var items = v.ItemContainerGenerator.Items;

            bool start = false;
            foreach (GoodsData data in items)
            {
                if (SelectedGoodsData.Stock_uuid.Equals(data.Stock_uuid))
                {
                    start = true;
                }
                if (start)
                {
                    // Each displayed item is matched back to its GoodsList entry by Stock_uuid. A
                    // match with any other status is skipped, and the scan goes on.
                    foreach (GoodsData listed in GoodsList)
                    {
                        if (listed.Stock_uuid.Equals(data.Stock_uuid))
                        {
                            if (listed.Stock_status.Equals("2") || listed.Stock_status.Equals("3"))
                            {
                                listed.Ship_price_base = SelectedGoodsData.Ship_price_base;
                                break;
                            }
                        }
                    }
                }
            }

            ChangePrice();
        }

        /// <summary>
        /// 출고처 금액 헤더 조정금액 우측 더블클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void AdjDoubleClick(object parameter)
        {
            // The same fill-down as BaseDoubleClick, copying Ship_price_adj instead of the base
            // price.
            var v = parameter as Quavelio.Common.Component.MyDataGrid;
            var items = v.ItemContainerGenerator.Items;

            bool start = false;
            foreach (GoodsData data in items)
            {
                if (SelectedGoodsData.Stock_uuid.Equals(data.Stock_uuid))
                {
                    start = true;
                }
                if (start)
                {
                    foreach (GoodsData listed in GoodsList)
                    {
                        if (listed.Stock_uuid.Equals(data.Stock_uuid))
                        {
                            if (listed.Stock_status.Equals("2") || listed.Stock_status.Equals("3"))
                            {
                                listed.Ship_price_adj = SelectedGoodsData.Ship_price_adj;
                                break;
                            }
                        }
                    }
                }
            }

            ChangePrice();
        }
        /// <summary>
        /// IMEI 조회 클릭
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckImeiClick(object parameter)
        {

            // The number of selected rows must not exceed the site's Imei_credit: 5 rows with 3
            // credits are refused, while 3 rows with 3 credits open the check. With nothing
            // selected nothing happens.
            if (SelectedList.Count() > 0)
            {
                if (SelectedList.Count() > this.MainBase.Site_Data.Imei_credit)
                {
                    new MessageBoxView("IMEI 조회 횟수를 충전해주세요", 2).ShowDialog();
                    return;
                }
                ImeiCheckView ic = new ImeiCheckView(this.MainBase.User_Info, this.MainBase.Site_Data, this.SelectedList);
                ic.ShowDialog();
            }
        }

        /// <summary>
        /// 출고리스트 일괄 출고금액, 차감정리 수정창 활성화
        /// </summary>
        /// <param name="parameter"></param>
        private void PriceReplaceClick(object parameter)
        {
            // Toggles the bulk price panel and relabels the clicked button to match; an empty list
            // leaves both unchanged.
            if (GoodsList.Count > 0)
            {
                Button button = parameter as Button;
                if (PriceChange == Visibility.Collapsed)
                {
                    PriceChange = Visibility.Visible;
                    button.Content = "수정완료";
                }
                else
                {
                    PriceChange = Visibility.Collapsed;
                    button.Content = "금액수정";
                }
            }
        }

        /// <summary>
        /// 출고리스트 일괄적용 안내
        /// </summary>
        /// <param name="parameter"></param>
        private void PriceInfoClick(object parameter)
        {
            // Shows the help dialog for the double-click fill-down.
            PriceDoubleClickView dig = new PriceDoubleClickView();
            dig.ShowDialog();
        }

        /// <summary>
        /// 등록된 출고 ID
        /// </summary>
        public string Ship_id = string.Empty;

        /// <summary>
        /// 가격 조정
        /// </summary>
        private void ChangePrice()
        {
            // Zeroes the five totals and sums them again over all of GoodsList, checked or not.
            // Example: two rows with Ship_price_base 100 and 200 give Ship_price_base_sum 300.
            // Ship_price_final and Profit are read as each GoodsData reports them.
            this.Recv_price_final_sum = 0;
            this.Ship_price_adj_sum = 0;
            this.Ship_price_base_sum = 0;
            this.Ship_price_final_sum = 0;
            this.Price_profit_sum = 0;
            foreach (GoodsData g in this.GoodsList)
            {
                this.Recv_price_final_sum += g.Recv_price_final;
                this.Ship_price_adj_sum += g.Ship_price_adj;
                this.Ship_price_base_sum += g.Ship_price_base;
                this.Ship_price_final_sum += g.Ship_price_final;
                this.Price_profit_sum += g.Profit;
            }
        }

        /// <summary>
        /// 일괄금액 리스트 세팅
        /// </summary>
        private void SetRepaceList()
        {
            // AcceptClick writes the base price for Opt_ID "1" and the adjustment for "2"; the
            // first is preselected.
            ReplaceList.Add(new OptionData { Opt_ID = "1", Opt_Name = "출고금액" });
            ReplaceList.Add(new OptionData { Opt_ID = "2", Opt_Name = "차감금액" });
            SelectedReplace = ReplaceList[0];
        }

        /// <summary>
        /// 출고 등록 수행
        /// </summary>
        public bool Stockshipped()
        {
            // Returns false on an empty list before any server call.
            if (GoodsList.Count == 0)
            {
                new MessageBoxView("출고할 제품이 없습니다.", 2).ShowDialog();
                return false;
            }
            Hashtable ht = new Hashtable();
            // cus_id comes from the confirmed client, ship_date is SelectedDate to the minute (a
            // quarter past two in the afternoon ends in 14:15), and ship_memo is Memo.
            ht.Add("cus_id", SelectedClient.Cus_ID);
            ht.Add("ship_date", this.SelectedDate.Value.ToString("yyyy-MM-dd HH:mm"));
            ht.Add("ship_memo", this.Memo);

            bool result = true;
            OutgoingHandler handler = new OutgoingHandler();
            // The first call creates the shipment record and returns its ID into Ship_id; its out
            // flag decides whether the next steps run.
            this.Ship_id = handler.OutgoingCreated(this.User_Info, ht, out result);
            if (result)
            {
                // The second step sends each unit's base, adjustment and final sale price keyed by
                // stock_uuid.
                List<Hashtable> stockUUidandShipPrice = new List<Hashtable>();
                foreach (GoodsData goods in GoodsList)
                {
                    Hashtable StockuuidRes = new Hashtable();
                    StockuuidRes.Add("stock_uuid", goods.Stock_uuid);
                    StockuuidRes.Add("ship_price_base", goods.Ship_price_base);
                    StockuuidRes.Add("ship_price_adj", goods.Ship_price_adj);
                    StockuuidRes.Add("ship_price_final", goods.Ship_price_final);
                    stockUUidandShipPrice.Add(StockuuidRes);
                }

                GoodsHandler goodsHandler = new GoodsHandler();
                goodsHandler.ShipPriceUpdated(this.User_Info, stockUUidandShipPrice, out result);
                stockUUidandShipPrice.Clear();
                if (result)
                {
                    // The third step links each stock_uuid to the new Ship_id. The method returns
                    // the flag from the last call it made, so true means all three calls
                    // succeeded.
                    List<StockuuidShipAPI> stocklist = new List<StockuuidShipAPI>();
                    foreach (GoodsData goods in GoodsList)
                    {
                        StockuuidShipAPI api = new StockuuidShipAPI();
                        api.stock_uuid = goods.Stock_uuid;
                        api.ship_id = this.Ship_id;
                        stocklist.Add(api);
                    }
                    goodsHandler.StockShipped(this.User_Info, stocklist, out result);
                }
            }
            return result;
        }
        #endregion

        #region # Handler
        /// <summary>
        /// 출고처 리스트에서 거래처 명 중복 검색 
        /// </summary>
        public void setSearchClientList()
        {
            // Refills SearchClientList with clients whose Cus_Info starts with the search text,
            // with spaces removed on both sides and case ignored, so typing "ab c" matches
            // Cus_Info "A Bc". Empty search text keeps every client. Nothing changes while
            // ClientList is null.
            if (this.ClientList != null)
            {
                this.SearchClientList.Clear();

                IEnumerable<ClientData> list = this.ClientList.Where(item => string.IsNullOrEmpty(this.SearchClient) || item.Cus_Info.Replace(" ", "").StartsWith(SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase));

                foreach (ClientData cd in list)
                    this.SearchClientList.Add(cd);
            }
        }
        #endregion

        private delegate void AddDelegate();
    }
}
