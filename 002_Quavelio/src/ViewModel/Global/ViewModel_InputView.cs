/*
 * Backs the incoming-registration and slip-edit window. The constructor reads and removes the
 * values the opener put in MainBase.Parameter, and derives Mode and InOut from the "mode" key. It
 * then splits the passed goods into active and canceled lists and resolves the selected client. It
 * builds the list and detail views last, because their view models read Mode, InOut and MainBase.
 * Selecting a row through SelectedGoods copies it into OriginSelectedGoods, which the detail view
 * edits, and refills the state, color, capacity and grade lists from per-device data loaded in the
 * constructor. ChangePrice recomputes the totals over GoodsList, and SaveTemp stores a temporary
 * slip whose number goes into Bill_ID.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Utility;
using Quavelio.Model.Client;
using Quavelio.Model.Global;
using Quavelio.Model.Product;
using Quavelio.Model.Status;
using Quavelio.View.Global.Input;
using Quavelio.View.Global.List;
using Quavelio.ViewModel.Main;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.ViewModel.Global
{
    /// <summary>
    /// 입고등록 / 전표수정 창(InputView)의 공통 ViewModel. 목록(ListUserControl)과 상세(InputUserControl)가 함께 씁니다.
    /// </summary>
    /// <remarks>
    /// 여는 쪽이 MainBase.Parameter에 넣은 값을 읽고 그 키를 지웁니다.
    /// mode 없음: 신규 입고(입고모드), "incoming": 입고전표 수정(보류모드),
    /// "outgoing": 출고전표(출고모드, OutputListView + DetailShowView), "replace": 여러 전표/재고 일괄수정(출고모드 값: 추가 없이 수정만).
    /// </remarks>
    public class ViewModel_InputView : ViewModelBase
    {
        #region Field
        /// <summary>
        /// Every key the constructor may read. All of them are removed after reading, including
        /// absent ones (Dictionary.Remove just returns false for those), so the next window opened
        /// never sees values left from this one.
        /// </summary>
        private static readonly string[] ParameterKeys = { "mode", "memo", "selecteddate", "selectedclientname", "selectedclientid", "bill_id", "GoodsList", "SelectedGoods" };

        private ViewModel_MainBase mainBase;
        private UserControl listUserControl;
        private UserControl inputUserControl;
        private ObservableCollection<GoodsData> goodsList;
        private ObservableCollection<GoodsData> deletedGoodsList;
        private GoodsData selectedGoods;
        private GoodsData originSelectedGoods;
        private ObservableCollection<ClientData> searchClientList;
        private ClientData selectedClient;
        private string searchClient = string.Empty;
        private Visibility searchClientVisibility = Visibility.Hidden;
        private Visibility searchVisibility = Visibility.Hidden;
        private DateTime? selectedDate;
        private string memo = string.Empty;
        /// <summary>
        /// The five sums below are written only by ChangePrice, so they go stale whenever GoodsList
        /// or a row's prices change until ChangePrice is called again.
        /// </summary>
        private int recv_price_final_sum;
        private int ship_price_base_sum;
        private int ship_price_adj_sum;
        private int ship_price_final_sum;
        private int price_profit_sum;
        private int mode;
        private string bill_ID = string.Empty;
        private string stockuuid;
        private bool selfInput;
        private bool inOut;
        /// <summary>
        /// Starts true because no row is selected yet, which means the user is entering a new
        /// product.
        /// </summary>
        private bool is_Editable = true;
        private ObservableCollection<OptionData> stateOptions;
        private ObservableCollection<OptionData> colorOptions;
        private ObservableCollection<VolumeData> capacityOptions;
        private ObservableCollection<GradeData> gradeOptions;

        /// <summary>
        /// 거래처 전체 (GetClientListSync가 채움)
        /// </summary>
        public List<ClientData> ClientList = new List<ClientData>();
        /// <summary>
        /// 기종 목록 (/data/phones)
        /// </summary>
        public List<Phones> DeviceList = new List<Phones>();
        // OptionHandler가 채우는 원본: 기종별 옵션과 오늘 옵션가, 전체 옵션, 기종별 용량과 오늘 등급가, 등급 이름
        private List<DeviceOptionDataAPI> DeviceStateOptionList = new List<DeviceOptionDataAPI>();
        private List<OptionData> StateOptionList = new List<OptionData>();
        private List<DeviceGradeDataAPI> DeviceCapacityOptionList = new List<DeviceGradeDataAPI>();
        /// <summary>
        /// Grade ids and names. setSearchDeviceGradeOptionList shows one entry per item here, in
        /// this order.
        /// </summary>
        private List<GradeData> CapacityOptionList = new List<GradeData>();
        #endregion

        #region Property
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set { SetProperty(ref mainBase, value); }
        }
        public UserControl ListUserControl
        {
            get { return listUserControl; }
            set { SetProperty(ref listUserControl, value); }
        }
        public UserControl InputUserControl
        {
            get { return inputUserControl; }
            set { SetProperty(ref inputUserControl, value); }
        }
        public ObservableCollection<GoodsData> GoodsList
        {
            get { return goodsList; }
            set { SetProperty(ref goodsList, value); }
        }
        /// <summary>
        /// 삭제(입고취소)된 제품
        /// </summary>
        public ObservableCollection<GoodsData> DeletedGoodsList
        {
            get { return deletedGoodsList; }
            set { SetProperty(ref deletedGoodsList, value); }
        }
        /// <summary>
        /// 목록에서 선택한 제품. 선택하면 수정용 복사본(OriginSelectedGoods)과 그 기종의 옵션을 채웁니다.
        /// </summary>
        public GoodsData SelectedGoods
        {
            get { return selectedGoods; }
            set
            {
                SetProperty(ref selectedGoods, value);
                // True only when the selection is cleared, so the stock number can be typed for a
                // new product but not changed on an existing one.
                Is_Editable = value == null;
                if (value != null)
                {
                    // A new GoodsData built from the row. The detail view binds to this separate
                    // object rather than to the list row itself.
                    OriginSelectedGoods = new GoodsData(value);
                    // 모델 텍스트가 바뀌며 열린 모델 목록을 닫는다
                    SearchVisibility = Visibility.Hidden;
                    // Both option builders read OriginSelectedGoods, so they must run after the
                    // copy above is assigned.
                    setSearchDeviceStateOptionList();
                    setSearchDeviceCapacityOptionList();
                }
            }
        }
        /// <summary>
        /// 상세 화면이 편집하는 복사본
        /// </summary>
        public GoodsData OriginSelectedGoods
        {
            get { return originSelectedGoods; }
            set { SetProperty(ref originSelectedGoods, value); }
        }
        public ObservableCollection<ClientData> SearchClientList
        {
            get { return searchClientList; }
            set { SetProperty(ref searchClientList, value); }
        }
        public ClientData SelectedClient
        {
            get { return selectedClient; }
            set { SetProperty(ref selectedClient, value); }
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
        /// <summary>
        /// 모델 검색 목록
        /// </summary>
        public Visibility SearchVisibility
        {
            get { return searchVisibility; }
            set { SetProperty(ref searchVisibility, value); }
        }
        public DateTime? SelectedDate
        {
            get { return selectedDate; }
            set { SetProperty(ref selectedDate, value); }
        }
        public string Memo
        {
            get { return memo; }
            set { SetProperty(ref memo, value); }
        }
        public int Recv_price_final_sum
        {
            get { return recv_price_final_sum; }
            set { SetProperty(ref recv_price_final_sum, value); }
        }
        public int Ship_price_base_sum
        {
            get { return ship_price_base_sum; }
            set { SetProperty(ref ship_price_base_sum, value); }
        }
        public int Ship_price_adj_sum
        {
            get { return ship_price_adj_sum; }
            set { SetProperty(ref ship_price_adj_sum, value); }
        }
        public int Ship_price_final_sum
        {
            get { return ship_price_final_sum; }
            set { SetProperty(ref ship_price_final_sum, value); }
        }
        public int Price_profit_sum
        {
            get { return price_profit_sum; }
            set { SetProperty(ref price_profit_sum, value); }
        }
        /// <summary>
        /// ModeCategory 값 (입고모드 0, 보류모드 1, 출고모드 2)
        /// </summary>
        public int Mode
        {
            get { return mode; }
            set { SetProperty(ref mode, value); }
        }
        /// <summary>
        /// 전표 번호 (신규 입고는 임시저장 후 생김)
        /// </summary>
        public string Bill_ID
        {
            get { return bill_ID; }
            set { SetProperty(ref bill_ID, value); }
        }
        /// <summary>
        /// 다음 제품의 재고번호
        /// </summary>
        public string Stockuuid
        {
            get { return stockuuid; }
            set { SetProperty(ref stockuuid, value); }
        }
        /// <summary>
        /// 실사용: 재고번호를 프로그램이 매기고 추가할 때 라벨을 출력
        /// </summary>
        public bool SelfInput
        {
            get { return selfInput; }
            set { SetProperty(ref selfInput, value); }
        }
        /// <summary>
        /// 제품을 추가하는 화면 (USB 연결 감지)
        /// </summary>
        public bool InOut
        {
            get { return inOut; }
            set { SetProperty(ref inOut, value); }
        }
        /// <summary>
        /// 새 제품 입력 중 (선택한 제품을 수정할 때는 재고번호를 바꿀 수 없음)
        /// </summary>
        public bool Is_Editable
        {
            get { return is_Editable; }
            set { SetProperty(ref is_Editable, value); }
        }
        /// <summary>
        /// 선택한 기종의 상태 옵션 (옵션가 포함)
        /// </summary>
        public ObservableCollection<OptionData> StateOptions
        {
            get { return stateOptions; }
            set { SetProperty(ref stateOptions, value); }
        }
        /// <summary>
        /// 선택한 기종의 색상
        /// </summary>
        public ObservableCollection<OptionData> ColorOptions
        {
            get { return colorOptions; }
            set { SetProperty(ref colorOptions, value); }
        }
        /// <summary>
        /// 선택한 기종의 용량
        /// </summary>
        public ObservableCollection<VolumeData> CapacityOptions
        {
            get { return capacityOptions; }
            set { SetProperty(ref capacityOptions, value); }
        }
        /// <summary>
        /// 선택한 용량의 등급과 오늘 매입가
        /// </summary>
        public ObservableCollection<GradeData> GradeOptions
        {
            get { return gradeOptions; }
            set { SetProperty(ref gradeOptions, value); }
        }

        public DelegateCommand Cmd_CloseClick { get; set; }
        #endregion

        #region Constructor
        public ViewModel_InputView(ViewModel_MainBase mainbase)
        {
            MainBase = mainbase;
            GoodsList = new ObservableCollection<GoodsData>();
            DeletedGoodsList = new ObservableCollection<GoodsData>();
            SearchClientList = new ObservableCollection<ClientData>();
            SelectedClient = new ClientData();
            OriginSelectedGoods = new GoodsData();
            StateOptions = new ObservableCollection<OptionData>();
            ColorOptions = new ObservableCollection<OptionData>();
            CapacityOptions = new ObservableCollection<VolumeData>();
            GradeOptions = new ObservableCollection<GradeData>();
            // Default date, replaced below when the opener passed a "selecteddate".
            SelectedDate = DateTime.Now;
            Stockuuid = StockuuidHandler.getStockuuid();

            // 여는 쪽은 Clear 없이 Add만 하므로 읽은 키는 여기서 지운다
            Dictionary<string, object> parameter = MainBase.Parameter;
            string modeText = Read(parameter, "mode") as string;
            // Example: "outgoing" and "replace" both give 출고모드, "incoming" gives 보류모드, and a
            // missing or any other text gives 입고모드.
            Mode = modeText == "outgoing" || modeText == "replace" ? (int)ModeCategory.출고모드
                : modeText == "incoming" ? (int)ModeCategory.보류모드 : (int)ModeCategory.입고모드;
            // Products can be added only in the incoming and hold modes. Both "outgoing" and
            // "replace" turn this off.
            InOut = Mode != (int)ModeCategory.출고모드;
            Memo = Read(parameter, "memo") as string ?? string.Empty;
            // A missing key or a value that is not a DateTime keeps DateTime.Now.
            if (Read(parameter, "selecteddate") is DateTime date)
            {
                SelectedDate = date;
            }
            Bill_ID = Read(parameter, "bill_id") as string ?? string.Empty;
            string clientID = Read(parameter, "selectedclientid") as string;
            string clientName = Read(parameter, "selectedclientname") as string;
            // The uuid is only kept here. It is resolved at the end of the constructor, after the
            // lists and views exist.
            string selectedUuid = Read(parameter, "SelectedGoods") as string;
            // 전표의 취소된 제품은 삭제된목록으로
            if (Read(parameter, "GoodsList") is ObservableCollection<GoodsData> goods)
            {
                // Each goods item goes to exactly one list. For example, three items with one
                // marked Is_canceled give GoodsList 2 and DeletedGoodsList 1.
                foreach (GoodsData g in goods)
                {
                    (g.Is_canceled ? DeletedGoodsList : GoodsList).Add(g);
                }
            }
            // Runs only after every read above, because removing a key first would make its Read
            // return null.
            foreach (string key in ParameterKeys)
            {
                parameter.Remove(key);
            }

            // Fills both the full client list and the search list before the selected client is
            // looked up in ClientList.
            new ClientHandler().GetClientListSync(MainBase.User_Info, ClientList, SearchClientList);
            if (!string.IsNullOrEmpty(clientID))
            {
                // If the id is not in the loaded list, a ClientData is built from the passed id
                // and name, so the slip still shows its client. Calling Equals on clientID means a
                // client with a null Cus_ID simply does not match.
                SelectedClient = ClientList.FirstOrDefault(c => clientID.Equals(c.Cus_ID)) ?? new ClientData { Cus_ID = clientID, Cus_Name = clientName ?? string.Empty };
                SearchClient = SelectedClient.Cus_Info;
            }
            // Runs after the canceled goods were moved out, so the totals cover active goods only.
            ChangePrice();

            Cmd_CloseClick = new DelegateCommand(CloseClick);

            // 상세 화면의 ViewModel이 Mode, InOut, MainBase를 읽으므로 마지막에 만든다
            if (modeText == "outgoing")
            {
                ListUserControl = new OutputListView(this);
                InputUserControl = new DetailShowView(this);
            }
            else
            {
                // The device list must be loaded first, because the state-option call below takes
                // DeviceList as input.
                new PhoneHandler().setDeviceListSync(MainBase.User_Info, DeviceList);
                OptionHandler optionHandler = new OptionHandler();
                optionHandler.setDevicStateOptionList(MainBase.User_Info, DeviceList, DeviceStateOptionList, StateOptionList);
                optionHandler.setDeviceCapacityOptionList(MainBase.User_Info, DeviceCapacityOptionList, CapacityOptionList);
                ListUserControl = new InputListView(this);
                InputUserControl = new DetailInputView(this);
            }

            // Restored last so the setter's option refill uses the lists loaded above. An unknown
            // uuid yields null, which leaves Is_Editable true.
            if (!string.IsNullOrEmpty(selectedUuid))
            {
                SelectedGoods = GoodsList.FirstOrDefault(g => selectedUuid.Equals(g.Stock_uuid));
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Returns null for a missing key. Together with the callers' "as" casts, a value of the
        /// wrong type also ends up as null.
        /// </summary>
        private static object Read(Dictionary<string, object> parameter, string key)
        {
            object value;
            return parameter.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// 닫기: 메인 화면의 어두운 덮개를 걷고 창을 닫는다
        /// </summary>
        private void CloseClick(object parameter)
        {
            // The dark overlay is hidden before the window closes, so the main screen is usable
            // again.
            MainBase.DialogVisibility = Visibility.Hidden;
            RequestClose();
        }

        /// <summary>
        /// 목록의 매입/출고 합계와 손익
        /// </summary>
        public void ChangePrice()
        {
            // Resets all five sums and adds up GoodsList only, leaving DeletedGoodsList out. For
            // example, two rows with Recv_price_final 100000 and 150000 give Recv_price_final_sum
            // 250000.
            Recv_price_final_sum = 0;
            Ship_price_base_sum = 0;
            Ship_price_adj_sum = 0;
            Ship_price_final_sum = 0;
            Price_profit_sum = 0;
            foreach (GoodsData g in GoodsList)
            {
                Recv_price_final_sum += g.Recv_price_final;
                Ship_price_base_sum += g.Ship_price_base;
                Ship_price_adj_sum += g.Ship_price_adj;
                Ship_price_final_sum += g.Ship_price_final;
                Price_profit_sum += g.Profit;
            }
        }

        /// <summary>
        /// 매입처를 고르면 입고전표를 임시저장(is_issuing_slip false)하고 그 번호를 이후 추가하는 제품에 붙인다
        /// </summary>
        public void SaveTemp()
        {
            Hashtable param = new Hashtable();
            param.Add("cus_id", SelectedClient.Cus_ID);
            // Requires SelectedDate to have a value, since .Value on a null DateTime? throws
            // InvalidOperationException. The format keeps minutes and drops seconds.
            param.Add("recv_date", SelectedDate.Value.ToString("yyyy-MM-dd HH:mm"));
            param.Add("recv_memo", Memo);
            // false marks the slip as a temporary save rather than an issued slip.
            param.Add("is_issuing_slip", false);

            bool isSaved = false;
            string billID = new GlobalHandler().setInputTemp(MainBase.User_Info, param, out isSaved);
            // Bill_ID changes only when the save succeeded and returned a non-empty number.
            // Otherwise the previous number stays.
            if (isSaved && !string.IsNullOrEmpty(billID))
            {
                Bill_ID = billID;
            }
        }

        /// <summary>
        /// OriginSelectedGoods 기종의 상태 옵션(체크: Phone_cond에 있는 이름)과 색상
        /// </summary>
        public void setSearchDeviceStateOptionList()
        {
            // Clearing first means a model with no entry in DeviceStateOptionList leaves both
            // lists empty.
            StateOptions.Clear();
            ColorOptions.Clear();
            DeviceOptionDataAPI device = DeviceStateOptionList.FirstOrDefault(d => d.model_id == OriginSelectedGoods.Model_id);
            if (device == null)
            {
                return;
            }
            // Phone_cond is a comma-separated list of option names, and a null becomes a single
            // empty name. For example, "A,B" checks the options named A and B. Names are compared
            // exactly as split, without trimming.
            string[] conds = (OriginSelectedGoods.Phone_cond ?? string.Empty).Split(',');
            foreach (OptionDataAPI o in device.opts)
            {
                OptionData option = new OptionData(o);
                // Options with type "C" go to the color list without a check mark. Every other
                // type becomes a state option, checked when its name is in Phone_cond.
                if ("C".Equals(o.opt_type))
                {
                    ColorOptions.Add(option);
                }
                else
                {
                    option.Is_Checked = conds.Contains(option.Opt_Name);
                    StateOptions.Add(option);
                }
            }
        }

        /// <summary>
        /// OriginSelectedGoods 기종의 용량 (체크: Phone_cap). 체크된 용량이 있으면 그 등급 목록도 채운다.
        /// </summary>
        public void setSearchDeviceCapacityOptionList()
        {
            // Grades are cleared too, because they belong to a capacity and none may be checked
            // for the new model.
            CapacityOptions.Clear();
            GradeOptions.Clear();
            DeviceGradeDataAPI device = DeviceCapacityOptionList.FirstOrDefault(d => d.model_id == OriginSelectedGoods.Model_id);
            if (device == null)
            {
                return;
            }
            foreach (CapacityDataAPI cap in device.caps)
            {
                // Opt_Id holds the capacity value itself. Only a capacity equal to the product's
                // Phone_cap is checked.
                VolumeData volume = new VolumeData { Opt_Id = cap.cap, Is_Checked = cap.cap == OriginSelectedGoods.Phone_cap };
                CapacityOptions.Add(volume);
                // The grade list is filled only for the checked capacity. If no capacity matches
                // Phone_cap, GradeOptions stays empty.
                if (volume.Is_Checked)
                {
                    setSearchDeviceGradeOptionList(volume);
                }
            }
        }

        /// <summary>
        /// 용량 하나의 등급과 오늘 등급가. 등급은 같은 용량일 때만 체크된 채로 남는다.
        /// </summary>
        public void setSearchDeviceGradeOptionList(VolumeData volume)
        {
            GradeOptions.Clear();
            // Looks the capacity up again by model and Opt_Id, so any VolumeData of the current
            // model can be passed, not just the checked one.
            CapacityDataAPI cap = DeviceCapacityOptionList.Where(d => d.model_id == OriginSelectedGoods.Model_id)
                .SelectMany(d => d.caps).FirstOrDefault(c => c.cap == volume.Opt_Id);
            // Every grade is listed even without a price for this capacity. For example, a grade
            // missing from cap.grades (or a capacity not found at all) is shown with Gr_price 0.
            foreach (GradeData grade in CapacityOptionList)
            {
                GradeDataAPI price = cap == null ? null : cap.grades.FirstOrDefault(g => g.gr_id == grade.Gr_ID);
                // A grade is checked only when it matches the product's Gr_id and the volume is
                // the product's own Phone_cap. Picking another capacity therefore shows no checked
                // grade.
                GradeOptions.Add(new GradeData
                {
                    Gr_ID = grade.Gr_ID,
                    Gr_Name = grade.Gr_Name,
                    Gr_price = price == null ? 0 : price.gr_price,
                    Is_Checked = grade.Gr_ID == OriginSelectedGoods.Gr_id && volume.Opt_Id == OriginSelectedGoods.Phone_cap
                });
            }
        }
        #endregion
    }
}
