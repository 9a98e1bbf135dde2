/*
 * Backs the goods-receiving list screen. It keeps a checked selection of goods drawn from the
 * parent InputBase's GoodsList and provides commands that save the receipt as a slip, cancel, hold
 * or release, ship, search and price-edit those goods, and pick or quickly register a client. The
 * checkbox command and the select-all property keep SelectedList in step with each row's
 * Is_Checked flag. After the selection or a selected item's Stock_status changes,
 * setButtonVisibility recomputes the opacities and hold-button label, and the delete, hold and
 * ship handlers read these back as their enabled state. Handler calls report success through an
 * out flag, and statuses and lists are updated only when that flag is true.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Component;
using Quavelio.Common.Utility;
using Quavelio.Model.Client;
using Quavelio.Model.Global;
using Quavelio.Model.Product;
using Quavelio.Model.Status;
using Quavelio.View.Common;
using Quavelio.View.Global;
using Quavelio.View.Global.List;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quavelio.ViewModel.Global.List
{
    public class ViewModel_InputListView : ViewModelBase
    {
        #region PROPERTIES
        /// <summary>
        /// The parent view model whose GoodsList, DeletedGoodsList, SelectedGoods, client lists and
        /// MainBase this class reads and changes; nearly every command works through it.
        /// </summary>
        private ViewModel_InputView inputBase;

        /// <summary>
        /// Goods whose checkbox is ticked, kept in step by CheckClick and Is_AllChecked; this is
        /// the set that delete, hold, ship and the batch IMEI lookup act on.
        /// </summary>
        private ObservableCollection<GoodsData> selectedList;

        private ObservableCollection<OptionData> replaceList;

        /// <summary>
        /// Chooses which price field AllPriceReplaceClick writes; SetRepaceList sets it to the
        /// Opt_ID "1" option at construction.
        /// </summary>
        private OptionData selectedReplace;
        private bool is_AllChecked;

        /// <summary>
        /// Amount that AllPriceReplaceClick writes into every row of GoodsList.
        /// </summary>
        private int price;
        private string searchText = string.Empty;
        /// <summary>
        /// 1-based position in GoodsList of the last search hit; SearchClick tests only rows after
        /// it, and 0 means start from the top.
        /// </summary>
        private int SearchIndex;

        /// <summary>
        /// The three opacities double as enabled flags: DeleteClick, ReturnClick and OutgoingClick
        /// return at once when theirs equals 0.3, and setButtonVisibility sets them from the
        /// current selection.
        /// </summary>
        private double deleteOpacity;
        private double returnOpacity;
        private double outputOpacity;
        /// <summary>
        /// Label of the hold button; ReturnClick compares it to "입고보류" to choose between holding
        /// and releasing, so the label text decides the action.
        /// </summary>
        private string returnBtnText;

        /// <summary>
        /// Visible while PriceReplaceClick's price edit mode is on, collapsed otherwise.
        /// </summary>
        private Visibility priceChange;


        public ViewModel_InputView InputBase
        {
            get { return inputBase; }
            set { SetProperty(ref inputBase, value); }
        }

        public ObservableCollection<GoodsData> SelectedList
        {
            get { return selectedList; }
            set { SetProperty(ref selectedList, value); }
        }

        public ObservableCollection<OptionData> ReplaceList
        {
            get { return replaceList; }
            set { SetProperty(ref replaceList, value); }
        }

        public OptionData SelectedReplace
        {
            get { return selectedReplace; }
            set { SetProperty(ref selectedReplace, value); }
        }

        public bool Is_AllChecked
        {
            get { return is_AllChecked; }
            set
            {
                // The selection is rebuilt from scratch: it is cleared, then every row gets the
                // new check state and, when checking, is added, so afterwards SelectedList holds
                // all rows or none. With an empty GoodsList the current selection is left
                // unchanged, but the buttons are refreshed either way.
                SetProperty(ref is_AllChecked, value);
                if (InputBase.GoodsList.Count > 0)
                {
                    SelectedList.Clear();
                    foreach (GoodsData g in InputBase.GoodsList)
                    {
                        g.Is_Checked = value;
                        if (value)
                        {
                            SelectedList.Add(g);
                        }
                    }
                }
                setButtonVisibility();
            }
        }

        public int Price
        {
            get { return price; }
            set { SetProperty(ref price, value); }
        }

        public string SearchText
        {
            get { return searchText; }
            // Resetting SearchIndex makes the next SearchClick for the new term start again from
            // the first row.
            set { SetProperty(ref searchText, value); SearchIndex = 0; }
        }

        public string ReturnBtnText
        {
            get { return returnBtnText; }
            set { SetProperty(ref returnBtnText, value); }
        }

        public double DeleteOpacity
        {
            get { return deleteOpacity; }
            set { SetProperty(ref deleteOpacity, value); }
        }

        public double ReturnOpacity
        {
            get { return returnOpacity; }
            set { SetProperty(ref returnOpacity, value); }
        }

        public double OutputOpacity
        {
            get { return outputOpacity; }
            set { SetProperty(ref outputOpacity, value); }
        }

        public Visibility PriceChange
        {
            get { return priceChange; }
            set { SetProperty(ref priceChange, value); }
        }

        /// <summary>
        /// Name and phone typed for quick client registration; QuickAddClick validates and sends
        /// both.
        /// </summary>
        private string quickClientName = string.Empty;

        public string QuickClientName
        {
            get { return quickClientName; }
            set { SetProperty(ref quickClientName, value); }
        }

        private string quickClientPhone = string.Empty;

        public string QuickClientPhone
        {
            get { return quickClientPhone; }
            set { SetProperty(ref quickClientPhone, value); }
        }
        private bool quickAdd;

        public bool QuickAdd
        {
            get { return quickAdd; }
            set
            {
                SetProperty(ref quickAdd, value);
                // Turning quick add on moves the typed client search text into the new client's
                // name field and clears the search box; turning it off leaves both fields
                // untouched.
                if (value)
                {
                    QuickClientName = InputBase.SearchClient;
                    InputBase.SearchClient = "";
                }
            }
        }


        public DelegateCommand Cmd_SaveClick { get; set; }

        public DelegateCommand Cmd_CheckClick { get; set; }

        public DelegateCommand Cmd_DeleteClick { get; set; }

        public DelegateCommand Cmd_CheckImeiClick { get; set; }

        public DelegateCommand Cmd_AllPriceReplaceClick { get; set; }

        public DelegateCommand Cmd_ClientTextChange { get; set; }

        public DelegateCommand Cmd_SearchClick { get; set; }

        public DelegateCommand Cmd_PriceReplaceClick { get; set; }

        public DelegateCommand Cmd_CostChange { get; set; }

        public DelegateCommand Cmd_BaseDoubleClick { get; set; }

        public DelegateCommand Cmd_AdjDoubleClick { get; set; }

        public DelegateCommand Cmd_ReturnClick { get; set; }

        public DelegateCommand Cmd_DeletedListClick { get; set; }

        public DelegateCommand Cmd_OutgoingClick { get; set; }

        public DelegateCommand Cmd_DatePickerClick { get; set; }

        public DelegateCommand Cmd_QuickAddClick { get; set; }

        public DelegateCommand Cmd_NumericAccept { get; set; }

        public DelegateCommand Cmd_ClientDownClick { get; set; }

        public DelegateCommand Cmd_ClientClick { get; set; }

        public DelegateCommand Cmd_PriceInfoClick { get; set; }
        public DelegateCommand Cmd_CopyStockuuidClick { get; set; }
        public DelegateCommand Cmd_PrintClick { get; set; }
        public DelegateCommand Cmd_CheckImeiOneClick { get; set; }
        public DelegateCommand Cmd_HoldOneClick { get; set; }
        public DelegateCommand Cmd_EnterClick { get; set; }

        #endregion PROPERTIES

        #region METHODS

        public ViewModel_InputListView(ViewModel_InputView inputbase)
        {
            InputBase = inputbase;
            // These starting values match what setButtonVisibility sets for an empty selection:
            // delete and hold enabled, ship dimmed, and the hold label.
            PriceChange = Visibility.Collapsed;
            DeleteOpacity = 1d;
            ReturnOpacity = 1d;
            OutputOpacity = 0.3;
            ReturnBtnText = "입고보류";
            SelectedList = new ObservableCollection<GoodsData>();
            ReplaceList = new ObservableCollection<OptionData>();


            // Each command wraps one private handler below; handlers cast the command parameter
            // with as to the control or row they expect.
            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_CheckClick = new DelegateCommand(CheckClick);
            Cmd_DeleteClick = new DelegateCommand(DeleteClick);
            Cmd_CheckImeiClick = new DelegateCommand(CheckImeiClick);
            Cmd_AllPriceReplaceClick = new DelegateCommand(AllPriceReplaceClick);
            Cmd_SearchClick = new DelegateCommand(SearchClick);
            Cmd_PriceReplaceClick = new DelegateCommand(PriceReplaceClick);
            Cmd_CostChange = new DelegateCommand(CostChange);
            Cmd_BaseDoubleClick = new DelegateCommand(BaseDoubleClick);
            Cmd_AdjDoubleClick = new DelegateCommand(AdjDoubleClick);
            Cmd_ReturnClick = new DelegateCommand(ReturnClick);
            Cmd_DeletedListClick = new DelegateCommand(DeletedListClick);
            Cmd_OutgoingClick = new DelegateCommand(OutgoingClick);
            Cmd_DatePickerClick = new DelegateCommand(DatePickerClick);
            Cmd_ClientTextChange = new DelegateCommand(ClientTextChange);
            Cmd_QuickAddClick = new DelegateCommand(QuickAddClick);
            Cmd_NumericAccept = new DelegateCommand(NumericAccept);
            Cmd_ClientClick = new DelegateCommand(ClientClick);
            Cmd_ClientDownClick = new DelegateCommand(ClientDownClick);
            Cmd_PriceInfoClick = new DelegateCommand(PriceInfoClick);
            Cmd_CopyStockuuidClick = new DelegateCommand(CopyStockuuidClick);
            Cmd_PrintClick = new DelegateCommand(PrintClick);
            Cmd_CheckImeiOneClick = new DelegateCommand(CheckImeiOneClick);
            Cmd_HoldOneClick = new DelegateCommand(HoldOneClick);
            Cmd_EnterClick = new DelegateCommand(EnterClick);

            // Must run after ReplaceList is created above, because it fills that list and selects
            // its first entry.
            SetRepaceList();
        }

        /// <summary>
        /// 입고일괄저장
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveClick(object parameter)
        {
            InputListView view = parameter as InputListView;

            // A client with a non-empty Cus_ID must be chosen and the suggestion list must be
            // closed; an open list means the typed text was not confirmed, so focus returns to the
            // client box.
            if (InputBase.SelectedClient == null || string.IsNullOrEmpty(InputBase.SelectedClient.Cus_ID) || InputBase.SearchClientVisibility == Visibility.Visible)
            {
                MessageBoxView msgBox = new MessageBoxView("매입처를 선택하세요", 2);
                msgBox.ShowDialog();
                view.InputClient.Focus();
                return;
            }
            if (InputBase.GoodsList.Count == 0)
            {
                MessageBoxView msgBox = new MessageBoxView("입고할 제품이 없습니다.", 2);
                msgBox.ShowDialog();
                return;
            }

            bool msgIssued = false;

            // The same Hashtable first carries the summary shown in the confirmation dialog
            // (client name, item count, final price sum), then is cleared and refilled with the
            // save request fields.
            Hashtable param = new Hashtable();
            param.Add("ClientName", InputBase.SelectedClient.Cus_Name);
            param.Add("Qty", InputBase.GoodsList.Count);
            param.Add("Recv_price_final", InputBase.Recv_price_final_sum);

            InputSaveCheckView saveCheckView = new InputSaveCheckView(param);
            saveCheckView.Owner = Application.Current.MainWindow;
            saveCheckView.ShowDialog();
            // DialogResult is a nullable bool; only an explicit false cancels here, anything else
            // proceeds to save.
            if (saveCheckView.DialogResult == false)
            {
                param.Clear();
                return;
            }
            else
            {
                param.Clear();
                param.Add("cus_id", InputBase.SelectedClient.Cus_ID);
                param.Add("recv_date", InputBase.SelectedDate.Value.ToString("yyyy-MM-dd HH:mm"));
                param.Add("recv_memo", InputBase.Memo);
                param.Add("is_issuing_slip", true);

                GlobalHandler CommonHandler = new GlobalHandler();
                // setInputTemp returns a bill id and reports success through msgIssued; only on
                // success is a non-empty id stored on MainBase, the dialog hidden and the window
                // closed.
                string msgBillID = CommonHandler.setInputTemp(InputBase.MainBase.User_Info, param, out msgIssued);

                if (msgIssued)
                {
                    MessageBoxView msgBox = new MessageBoxView("전표가 생성되었습니다.", 5);
                    msgBox.ShowDialog();
                    if (!string.IsNullOrEmpty(msgBillID))
                    {
                        InputBase.MainBase.Bill_id = msgBillID;
                    }
                    InputBase.MainBase.DialogVisibility = Visibility.Hidden;
                    InputBase.RequestClose();
                }
                else
                {
                    MessageBoxView msgBox = new MessageBoxView("입고전표생성오류.", 2);
                    msgBox.ShowDialog();
                }
            }
        }
        /// <summary>
        /// 체크박스 체크시 발생하는 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckClick(object parameter)
        {
            // Adds or removes the clicked row according to its current Is_Checked value, then
            // recomputes button state from the new selection.
            GoodsData g = parameter as GoodsData;

            if (g.Is_Checked)
            {
                SelectedList.Add(g);
            }
            else
            {
                SelectedList.Remove(g);
            }

            setButtonVisibility();
        }

        /// <summary>
        /// 삭제버튼 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteClick(object parameter)
        {
            // 0.3 means setButtonVisibility disabled delete because a selected item has status
            // "3", "4" or "6".
            if (DeleteOpacity == 0.3)
            {
                return;
            }

            if (SelectedList.Count > 0)
            {
                // The cancel request carries only the stock UUIDs of the selected goods.
                List<StockuuidAPI> mlist = new List<StockuuidAPI>();

                foreach (GoodsData g in SelectedList)
                {
                    mlist.Add(new StockuuidAPI { stock_uuid = g.Stock_uuid });
                }

                bool msgRequest = false;
                GoodsHandler GHandler = new GoodsHandler();
                GHandler.Recv_Canceled(InputBase.MainBase.User_Info, mlist, out msgRequest);


                if (msgRequest)
                {
                    // Runs only after the cancel succeeds: each selected item is inserted at the
                    // front of DeletedGoodsList, so selecting A then B leaves the list starting B,
                    // A, and its matching row leaves GoodsList.
                    foreach (GoodsData g2 in SelectedList)
                    {
                        InputBase.DeletedGoodsList.Insert(0, g2);
                        foreach (GoodsData g in InputBase.GoodsList)
                        {
                            if (g2.Stock_uuid.Equals(g.Stock_uuid))
                            {
                                // Remove changes GoodsList while it is being enumerated; the break
                                // right after leaves the foreach before the changed collection is
                                // read again, which would otherwise throw.
                                InputBase.GoodsList.Remove(g2);
                                break;
                            }
                        }
                    }
                    SelectedList.Clear();
                    InputBase.OriginSelectedGoods = new GoodsData();
                }
            }

            // These run even when nothing was selected or the cancel failed, so totals and the
            // grid's items are re-read from GoodsList in every case.
            setButtonVisibility();
            InputBase.ChangePrice();

            ((InputListView)InputBase.ListUserControl).GoodsList.Items.Refresh();
        }

        /// <summary>
        /// IMEI조회버튼 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckImeiClick(object parameter)
        {
            if (SelectedList.Count > 0)
            {
                // One credit is needed per selected item: with 3 selected and Imei_credit 2 the
                // lookup is refused, while 2 selected with 2 credits is allowed.
                if (SelectedList.Count > InputBase.MainBase.Site_Data.Imei_credit)
                {
                    MessageBoxView msgBox = new MessageBoxView("IMEI 조회 횟수를 충전해주세요", 2);
                    msgBox.ShowDialog();
                    return;
                }

                ImeiCheckView view = new ImeiCheckView(InputBase.MainBase.User_Info, InputBase.MainBase.Site_Data, SelectedList);
                view.ShowDialog();
            }
        }

        /// <summary>
        /// 보류, 보류해제 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void ReturnClick(object parameter)
        {
            // Returns when setButtonVisibility disabled hold, which happens for a selection
            // containing "3", "4" or "6" or one that is neither all "2" nor all "5".
            if (ReturnOpacity == 0.3)
            {
                return;
            }

            bool msgRequest = false;
            List<StockuuidAPI> mlist = new List<StockuuidAPI>();

            foreach (GoodsData g in SelectedList)
            {
                mlist.Add(new StockuuidAPI { stock_uuid = g.Stock_uuid });
            }

            GoodsHandler GHandler = new GoodsHandler();

            // setButtonVisibility sets "입고보류" for an all-"2" or empty selection and "보류취소" for an
            // all-"5" one. Holding moves items to status "5" and releasing moves them back to "2",
            // each paired with its display text.
            if (ReturnBtnText.Equals("입고보류"))
            {
                GHandler.RecvHoldPut(InputBase.MainBase.User_Info, mlist, out msgRequest);
                if (msgRequest)
                {
                    foreach (GoodsData g in SelectedList)
                    {
                        g.Stock_status = "5";
                        g.Stock_status_text = "입고보류";
                    }
                }
            }
            else
            {
                GHandler.RecvHoldRemoved(InputBase.MainBase.User_Info, mlist, out msgRequest);
                if (msgRequest)
                {
                    foreach (GoodsData g in SelectedList)
                    {
                        g.Stock_status = "2";
                        g.Stock_status_text = "재고";
                    }
                }
            }

            // Refreshing swaps the label: after holding an all-"2" selection every item is "5", so
            // the button becomes "보류취소".
            if (msgRequest)
            {
                setButtonVisibility();
            }
        }

        /// <summary>
        /// 일괄변경 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void AllPriceReplaceClick(object parameter)
        {
            // Opt_ID "1" is the base-price option from SetRepaceList, and any other choice writes
            // the adjustment. Every row in GoodsList is changed, not only checked ones, and unlike
            // the double-click copies no status is checked.
            if (SelectedReplace.Opt_ID.Equals("1"))
            {
                foreach (GoodsData g in InputBase.GoodsList)
                {
                    g.Recv_price_base = Price;
                }
            }
            else
            {
                foreach (GoodsData g in InputBase.GoodsList)
                {
                    g.Recv_price_adj = Price;
                }
            }

            InputBase.ChangePrice();
        }

        /// <summary>
        /// 검색 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchClick(object parameter)
        {
            if (string.IsNullOrEmpty(SearchText.Trim()))
            {
                MessageBoxView msg = new MessageBoxView("검색어를 입력해주세요.", 2);
                msg.ShowDialog();
                return;
            }
            if (this.InputBase.GoodsList.Count > 0)
            {
                // i is the 1-based row position and only rows past SearchIndex are tested; a hit
                // stores its position and stops. With five rows matching at 2 and 4, clicks select
                // row 2, then row 4, then report no result and reset to 0, so a fourth click
                // selects row 2 again.
                int i = 1;

                foreach (GoodsData g in InputBase.GoodsList)
                {
                    if (SearchIndex < i)
                    {
                        // A row matches when the search text is a case-insensitive substring of
                        // its model number, IMEI, Korean model name, serial number or stock UUID,
                        // with spaces removed from both sides.
                        if (g.Model_no.Replace(" ", "").IndexOf(SearchText.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0 ||
                            g.Imei_no.Replace(" ", "").IndexOf(SearchText.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0 ||
                            g.Model_name_kor.Replace(" ", "").IndexOf(SearchText.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0 ||
                            g.Serial_no.Replace(" ", "").IndexOf(SearchText.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0 ||
                            g.Stock_uuid.Replace(" ", "").IndexOf(SearchText.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0
                            )
                        {
                            InputBase.SelectedGoods = g;
                            SearchIndex = i;
                            break;
                        }
                    }
                    i++;
                }

                // i reaches Count + 1 only when the loop ends without a break; a hit on the last
                // row breaks with i equal to Count, so it is not reported as a miss.
                if (i == InputBase.GoodsList.Count + 1)
                {
                    MessageBoxView msg = new MessageBoxView("검색결과가 없습니다.", 2);
                    msg.ShowDialog();
                    SearchIndex = 0;
                }
            }
        }

        /// <summary>
        /// 매입원가 금액 수정 버튼 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void PriceReplaceClick(object parameter)
        {
            if (InputBase.GoodsList.Count <= 0)
            {
                return;
            }
            // The clicked button is passed in so its caption can switch between the edit and done
            // labels.
            Button btn = parameter as Button;

            if (PriceChange == Visibility.Collapsed)
            {
                // Entering edit mode clears every Is_Changed flag, so the later save sends only
                // rows edited during this session.
                foreach (GoodsData g in InputBase.GoodsList)
                {
                    g.Is_Changed = false;
                }
                PriceChange = Visibility.Visible;
                btn.Content = "수정완료";
            }
            else
            {
                // Leaving edit mode: each changed row is sent as a Hashtable holding its stock
                // UUID and its base, adjustment and final prices.
                List<Hashtable> hlist = new List<Hashtable>();
                bool msgIssued = false;

                foreach (GoodsData g1 in InputBase.GoodsList)
                {
                    if (g1.Is_Changed)
                    {
                        Hashtable param = new Hashtable();
                        param.Add("stock_uuid", g1.Stock_uuid);
                        param.Add("recv_price_base", g1.Recv_price_base);
                        param.Add("recv_price_adj", g1.Recv_price_adj);
                        param.Add("recv_price_final", g1.Recv_price_final);
                        hlist.Add(param);
                    }
                }
                msgIssued = false;

                if (hlist.Count > 0)
                {
                    GoodsHandler GHandler = new GoodsHandler();
                    GHandler.RecvPriceUpdated(InputBase.MainBase.User_Info, hlist, out msgIssued);
                }
                else
                {
                    // With no edited rows there is nothing to send; this counts as success and
                    // simply ends edit mode.
                    msgIssued = true;
                }

                if (msgIssued)
                {
                    PriceChange = Visibility.Collapsed;
                    btn.Content = "금액수정";
                }
                else
                {
                    // On failure edit mode stays on and the Is_Changed flags stay set, so pressing
                    // again resends the same rows.
                    MessageBoxView msg = new MessageBoxView("금액수정에 실패하였습니다.", 2);
                    msg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Passes a cost cell change on to InputBase.ChangePrice; no logic of its own.
        /// </summary>
        private void CostChange(object parameter)
        {
            InputBase.ChangePrice();
        }

        /// <summary>
        /// 매입원가 더블클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void BaseDoubleClick(object parameter)
        {
            // Walks the grid's items in the grid's own order and, from the selected row onward,
            // copies the selected row's base price into each row whose status is "2" or "1". Rows
            // above the selection keep their price, and each grid item is matched back to
            // GoodsList by stock UUID before writing.
            ReadOnlyCollection<object> items = (parameter as MyDataGrid).ItemContainerGenerator.Items;
            bool is_Continue = false;

            foreach (GoodsData g1 in items)
            {
                if (InputBase.SelectedGoods.Stock_uuid.Equals(g1.Stock_uuid))
                {
                    is_Continue = true;
                }

                if (is_Continue)
                {
                    foreach (GoodsData g in InputBase.GoodsList)
                    {
                        if (g.Stock_uuid.Equals(g1.Stock_uuid) && (g.Stock_status.Equals("2") || g.Stock_status.Equals("1")))
                        {
                            g.Recv_price_base = InputBase.SelectedGoods.Recv_price_base;
                            break;
                        }
                    }
                }
            }


            InputBase.ChangePrice();
        }

        /// <summary>
        /// 차감금액 더블클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void AdjDoubleClick(object parameter)
        {
            // Same walk as BaseDoubleClick, but copies the adjustment amount: with rows A, B, C
            // shown and B selected, B and C take B's adjustment if their status is "1" or "2", and
            // A is untouched.
            ReadOnlyCollection<object> items = (parameter as MyDataGrid).ItemContainerGenerator.Items;
            bool is_Continue = false;

            foreach (GoodsData g1 in items)
            {
                if (InputBase.SelectedGoods.Stock_uuid.Equals(g1.Stock_uuid))
                {
                    is_Continue = true;
                }

                if (is_Continue)
                {
                    foreach (GoodsData g in InputBase.GoodsList)
                    {
                        if (g.Stock_uuid.Equals(g1.Stock_uuid) && (g.Stock_status.Equals("2") || g.Stock_status.Equals("1")))
                        {
                            g.Recv_price_adj = InputBase.SelectedGoods.Recv_price_adj;
                            break;
                        }
                    }
                }
            }

            InputBase.ChangePrice();
        }

        /// <summary>
        /// 삭제된목록 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void DeletedListClick(object parameter)
        {
            // Opens the deleted goods in a modeless window, so this screen stays usable while it
            // is open.
            GoodsListView view = new GoodsListView(0, InputBase.DeletedGoodsList);
            view.Show();
        }

        /// <summary>
        /// 출고버튼
        /// </summary>
        /// <param name="parameter"></param>
        private void OutgoingClick(object parameter)
        {
            if (OutputOpacity == 0.3)
            {
                return;
            }
            if (SelectedList.Count > 0)
            {
                // The ship dialog receives the whole selection, and its result lists the UUIDs
                // that were actually shipped.
                OutputView view = new OutputView(InputBase.MainBase, SelectedList);
                view.Owner = Application.Current.MainWindow;
                view.ShowDialog();
                if (view.DialogResult == true)
                {
                    InputBase.MainBase.RefreshList();

                    // Only items listed in view.result get status "3". setButtonVisibility then
                    // finds a "3" in the selection and dims delete, hold and ship until those
                    // items are unchecked.
                    foreach (GoodsData g in SelectedList)
                    {
                        if (view.result.Contains(g.Stock_uuid))
                        {
                            g.Stock_status = "3";
                            g.Stock_status_text = "출고완료";
                        }
                    }
                    setButtonVisibility();
                }
            }
        }

        /// <summary>
        /// 데이트피커 클릭 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void DatePickerClick(object parameter)
        {
            // Opens the calendar dropdown when the date field is clicked.
            DatePicker dt = parameter as DatePicker;
            dt.IsDropDownOpen = true;
        }

        /// <summary>
        /// 매입처 변경 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void ClientTextChange(object parameter)
        {
            // Empty text hides the suggestion list; otherwise the list is refiltered by prefix and
            // shown. In both cases the chosen client is replaced by a new ClientData, so any edit
            // of the text drops the earlier choice.
            if (string.IsNullOrEmpty(InputBase.SearchClient))
            {
                InputBase.SearchClientVisibility = Visibility.Hidden;
            }
            else
            {
                setSearchClientList();
                InputBase.SearchClientVisibility = Visibility.Visible;
            }
            InputBase.SelectedClient = new ClientData();
        }

        /// <summary>
        /// 매입처 하단 이동 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void ClientDownClick(object parameter)
        {
            InputListView view = parameter as InputListView;

            // Acts only while suggestions are shown and non-empty: it selects the first suggestion
            // and moves keyboard focus from the first row's container to the next element.
            if (InputBase.SearchClientList.Count > 0 && InputBase.SearchClientVisibility == Visibility.Visible)
            {
                InputBase.SelectedClient = InputBase.SearchClientList[0];

                (view.ClientList.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// 매입처 데이터그리드 클릭이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void ClientClick(object parameter)
        {
            // SelectedClient comes from the grid's selection. Its Cus_Info becomes the search
            // text, and the client is then looked up again in SearchClientList using the Cus_ID
            // captured beforehand.
            if (InputBase.SearchClientList.Count > 0)
            {
                string id = InputBase.SelectedClient.Cus_ID;
                InputBase.SearchClient = InputBase.SelectedClient.Cus_Info;

                foreach (ClientData c in InputBase.SearchClientList)
                {
                    if (c.Cus_ID.Equals(id))
                    {
                        InputBase.SelectedClient = c;
                        break;
                    }
                }

                // The temporary save happens only in 입고모드, but the suggestion list is hidden in
                // every mode.
                if (InputBase.Mode == (int)ModeCategory.입고모드)
                {
                    InputBase.SaveTemp();
                }
                InputBase.SearchClientVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 매입처 신규등록 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void QuickAddClick(object parameter)
        {
            // Both fields must be non-empty after spaces are removed, so a name made only of
            // spaces is rejected.
            if (string.IsNullOrEmpty(QuickClientName.Replace(" ", "")))
            {
                MessageBoxView msg = new MessageBoxView("거래처명을 입력해주세요", 2);
                msg.ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(QuickClientPhone.Replace(" ", "")))
            {
                MessageBoxView msg = new MessageBoxView("연락처를 입력해주세요", 2);
                msg.ShowDialog();
                return;
            }

            ClientData m = new ClientData();
            m.Cus_Name = QuickClientName;
            m.Cus_Contact1 = QuickClientPhone;

            bool msgIssued = false;
            ClientHandler CHandler = new ClientHandler();
            CHandler.SendNewClientToAPIQuick(InputBase.MainBase.User_Info, m, out msgIssued);

            if (msgIssued)
            {
                // After a successful registration both client lists are reloaded, and the new
                // client is found by exact equality of name and phone with what was sent. If no
                // row matches, nothing is selected and the quick-add panel stays open.
                CHandler.GetClientListSync(InputBase.MainBase.User_Info, InputBase.ClientList, InputBase.SearchClientList);
                foreach (ClientData m1 in InputBase.ClientList)
                {
                    if (QuickClientName.Equals(m1.Cus_Name) && QuickClientPhone.Equals(m1.Cus_Contact1))
                    {
                        InputBase.SelectedClient = m1;
                        // QuickAdd is turned off first; setting it to false leaves the search text
                        // alone. ClientClick then writes the new client's Cus_Info there and hides
                        // the suggestions, and its parameter is unused, so "" is enough.
                        QuickAdd = false;
                        ClientClick("");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 숫자 키다운 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void NumericAccept(Object parameter)
        {
            MyTextBox ctrl = parameter as MyTextBox;

            if (string.IsNullOrEmpty(ctrl.Text))
            {
                return;
            }

            int lastDigit;
            // If the last typed character is not a digit, it is dropped from the phone value.
            if (!int.TryParse(ctrl.Text.Substring(ctrl.Text.Length - 1, 1), out lastDigit))
            {
                QuickClientPhone = ctrl.Text.Remove(ctrl.Text.Length - 1);
                ctrl.CaretIndex = ctrl.Text.Length;
            }

            // Hyphens are stripped and then reinserted by length. A number starting "02" with more
            // than two digits is cut to 10 digits: 10 give 2-4-4, as "0212345678" to
            // "02-1234-5678"; 7 to 9 give 2-3-rest, as "021234567" to "02-123-4567"; 4 to 6 give
            // 2-rest; 3 stay unchanged.
            string data = ctrl.Text.ToString().Replace("-", "");
            string retStr = string.Empty;

            if (data.Length > 2 && data.Substring(0, 2).Equals("02"))
            {
                if (data.Length > 10)
                {
                    data = data.Substring(0, 10);
                }

                if (data.Length == 10)
                {
                    retStr = data.Insert(2, "-");
                    retStr = retStr.Insert(7, "-");
                }
                else if (data.Length > 6)
                {
                    retStr = data.Insert(2, "-");
                    retStr = retStr.Insert(6, "-");
                }
                else if (data.Length > 3)
                {
                    retStr = data.Insert(2, "-");
                }
                else
                {
                    retStr = data;
                }
            }
            else
            {
                // Other numbers are cut to 12 digits: 12 give 4-4-4; 11 give 3-4-4, as
                // "01012345678" to "010-1234-5678"; 8 to 10 give 3-3-rest, as "0311234567" to
                // "031-123-4567"; 5 to 7 give 3-rest; up to 4 stay unchanged.
                if (data.Length > 12)
                {
                    data = data.Substring(0, 12);
                }

                if (data.Length == 12)
                {
                    retStr = data.Insert(4, "-");
                    retStr = retStr.Insert(9, "-");
                }
                else if (data.Length == 11)
                {
                    retStr = data.Insert(3, "-");
                    retStr = retStr.Insert(8, "-");
                }
                else if (data.Length > 7)
                {
                    retStr = data.Insert(3, "-");
                    retStr = retStr.Insert(7, "-");
                }
                else if (data.Length > 4)
                {
                    retStr = data.Insert(3, "-");
                }
                else
                {
                    retStr = data;
                }
            }
            QuickClientPhone = retStr;
            // Puts the caret after the last character of the reformatted number.
            ctrl.Select(QuickClientPhone.Length, 0);
        }

        /// <summary>
        /// 원가, 차감금액 더블 클릭 헬프 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void PriceInfoClick(object parameter)
        {
            // Shows a help dialog about the price double-click copies.
            PriceDoubleClickView ml = new PriceDoubleClickView();
            ml.ShowDialog();
        }

        /// <summary>
        /// 입고UUID복사 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void CopyStockuuidClick(object parameter)
        {
            // Copies the current row's stock UUID to the clipboard.
            Clipboard.SetText(InputBase.SelectedGoods.Stock_uuid);
        }

        /// <summary>
        /// 프린트 클릭이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintClick(object parameter)
        {
            USBPrinterHandler printer = new USBPrinterHandler();
            // Printing requires the printer use flag and a non-empty printer name, each with its
            // own message, before the current row is printed.
            if (!printer.getPrintUseFlag())
            {
                MessageBoxView msgBox = new MessageBoxView("프린터설정을 확인하세요", 2);
                msgBox.ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(printer.getPrinterName()))
            {
                MessageBoxView msgBox = new MessageBoxView("프린터이름을 확인하세요", 2);
                msgBox.ShowDialog();
                return;
            }
            printer.Print(InputBase.SelectedGoods);
        }

        /// <summary>
        /// IMEI 조회(단건)
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckImeiOneClick(object parameter)
        {
            ObservableCollection<GoodsData> imei = new ObservableCollection<GoodsData>();
            imei.Add(InputBase.SelectedGoods);
            // A single lookup needs at least one credit; unlike the batch lookup it only checks
            // for zero.
            if (InputBase.MainBase.Site_Data.Imei_credit == 0)
            {
                MessageBoxView msgBox = new MessageBoxView("IMEI 조회 횟수를 충전해주세요", 2);
                msgBox.ShowDialog();
                return;
            }
            ImeiCheckView view = new ImeiCheckView(InputBase.MainBase.User_Info, InputBase.MainBase.Site_Data, imei);
            view.ShowDialog();
        }

        /// <summary>
        /// 보류하기/취소(단건)
        /// </summary>
        /// <param name="parameter"></param>
        private void HoldOneClick(object parameter)
        {
            // Toggles hold for the current row alone, based on its own status: "2" is held, "5" is
            // released, and any other status sends nothing and leaves msgRequest false, so buttons
            // are not refreshed.
            bool msgRequest = false;
            List<StockuuidAPI> mlist = new List<StockuuidAPI>();
            mlist.Add(new StockuuidAPI { stock_uuid = InputBase.SelectedGoods.Stock_uuid });

            GoodsHandler GHandler = new GoodsHandler();

            if (InputBase.SelectedGoods.Stock_status.Equals("2"))
            {
                GHandler.RecvHoldPut(InputBase.MainBase.User_Info, mlist, out msgRequest);
                if (msgRequest)
                {
                    InputBase.SelectedGoods.Stock_status = "5";
                    InputBase.SelectedGoods.Stock_status_text = "입고보류";
                }
            }
            else if (InputBase.SelectedGoods.Stock_status.Equals("5"))
            {
                GHandler.RecvHoldRemoved(InputBase.MainBase.User_Info, mlist, out msgRequest);
                if (msgRequest)
                {
                    InputBase.SelectedGoods.Stock_status = "2";
                    InputBase.SelectedGoods.Stock_status_text = "재고";
                }
            }

            if (msgRequest)
            {
                setButtonVisibility();
            }
        }

        private void EnterClick(object parameter)
        {
            MyDataGrid sctrl = parameter as MyDataGrid;

            int rowIndex = sctrl.SelectedIndex;
            DataGridRow row = ((DataGridRow)sctrl.ItemContainerGenerator.ContainerFromIndex(rowIndex));
            DataGridColumn column = sctrl.Columns[14];

            object content = column.GetCellContent(row).Parent;
        }

        /// <summary>
        /// Rebuilds SearchClientList in place from ClientList, keeping clients whose Cus_Info
        /// starts with the search text, ignoring spaces and case: "ab c" matches "abc store". Empty
        /// text keeps every client, and a null ClientList leaves the suggestions as they are.
        /// </summary>
        public void setSearchClientList()
        {
            if (InputBase.ClientList != null)
            {
                InputBase.SearchClientList.Clear();
                foreach (ClientData c1 in InputBase.ClientList.Where(item => string.IsNullOrEmpty(InputBase.SearchClient) || item.Cus_Info.Replace(" ", "").StartsWith(InputBase.SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    InputBase.SearchClientList.Add(c1);
                }
            }
        }

        private void SetRepaceList()
        {
            // Opt_ID "1" and "2" select base price and adjustment in AllPriceReplaceClick; the
            // first is selected by default.
            ReplaceList.Add(new OptionData { Opt_ID = "1", Opt_Name = "매입원가" });
            ReplaceList.Add(new OptionData { Opt_ID = "2", Opt_Name = "차감금액" });
            SelectedReplace = ReplaceList[0];
        }

        /// <summary>
        /// 화면에 따른 버튼 활성화, 비활성화 세팅
        /// </summary>
        private void setButtonVisibility()
        {
            // Resetting to defaults first means each call depends only on the current selection,
            // not on earlier results.
            DeleteOpacity = 1d;
            ReturnOpacity = 1d;
            OutputOpacity = 0.3;

            // Any selected item with status "3", "4" or "6" dims all three actions, whatever else
            // is selected.
            if (SelectedList.Where(goods => goods.Stock_status.Equals("3") || goods.Stock_status.Equals("4") || goods.Stock_status.Equals("6")).ToList().Count > 0)
            {
                DeleteOpacity = 0.3;
                ReturnOpacity = 0.3;
                OutputOpacity = 0.3;
                return;
            }

            int stockCount = 0;
            int recvHoldCount = 0;


            // Only "2" and "5" are counted. A selected item with status "1" counts as neither, so
            // it puts the selection in the mixed case below, which dims hold and ship but keeps
            // delete enabled.
            foreach (GoodsData g in SelectedList)
            {
                if (g.Stock_status.Equals("2"))
                {
                    stockCount++;
                }
                else if (g.Stock_status.Equals("5"))
                {
                    recvHoldCount++;
                }
            }

            // The hold button flips between hold and release only when the selection is all "2" or
            // all "5". Shipping is enabled only for an all-"2" selection. An empty selection
            // leaves hold enabled and shipping disabled.
            if (SelectedList.Count == 0)
            {
                ReturnOpacity = 1d;
                ReturnBtnText = "입고보류";
                OutputOpacity = 0.3;
            }
            else if (stockCount == SelectedList.Count)
            {
                ReturnOpacity = 1d;
                ReturnBtnText = "입고보류";
                OutputOpacity = 1d;
            }
            else if (recvHoldCount == SelectedList.Count)
            {
                ReturnOpacity = 1d;
                ReturnBtnText = "보류취소";
                OutputOpacity = 0.3;
            }
            else
            {
                ReturnOpacity = 0.3;
                OutputOpacity = 0.3;
            }
        }
        #endregion METHODS
    }
}
