/*
 * Drives the detail panel of the stock input screen, working on the state held by the shared
 * ViewModel_InputView. The panel edits OriginSelectedGoods, which backs the form, while
 * SelectedGoods is the list row being edited. In intake and hold modes, a USB device notifier can
 * fill in the model and IMEI from a plugged-in phone. The add command either registers new stock
 * or sends condition and price changes for an existing item, then refreshes the list and totals.
 * ViewModel_DetailShowView is the shipping-mode counterpart, and it only sends price changes.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Component;
using Quavelio.Common.Utility;
using Quavelio.Model.Client;
using Quavelio.Model.Product;
using Quavelio.Model.Status;
using Quavelio.View.Common;
using Quavelio.View.Global.Input;
using Quavelio.View.Global.List;
using LibUsbDotNet.DeviceNotify;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Status = Quavelio.Model.Status.Status;

namespace Quavelio.ViewModel.Global.Input
{
    /// <summary>
    /// Keeps no goods state of its own. Every edit goes to InputBase.OriginSelectedGoods, so other
    /// views bound to the same InputBase see each change at once.
    /// </summary>
    public class ViewModel_DetailInputView : ViewModelBase
    {
        private ViewModel_InputView inputBase;
        /// <summary>
        /// Holds the models whose number or Korean name matches the model text. DownClick,
        /// ModelSelectClick and the USB handler read it, and they take its first entry as the best
        /// match.
        /// </summary>
        private ObservableCollection<Phones> searchDeviceList;
        private Phones selectedDevice;
        private string quickClientName = string.Empty;
        private string quickClientPhone = string.Empty;
        private bool quickAdd = false;

        public ViewModel_InputView InputBase
        {
            get { return inputBase; }
            set { SetProperty(ref inputBase, value); }
        }

        public ObservableCollection<Phones> SearchDeviceList
        {
            get { return searchDeviceList; }
            set { SetProperty(ref searchDeviceList, value); }
        }

        public Phones SelectedDevice
        {
            get { return selectedDevice; }
            set { SetProperty(ref selectedDevice, value); }
        }

        public string QuickClientName
        {
            get { return quickClientName; }
            set { SetProperty(ref quickClientName, value); }
        }

        public string QuickClientPhone
        {
            get { return quickClientPhone; }
            set { SetProperty(ref quickClientPhone, value); }
        }

        public bool QuickAdd
        {
            get { return quickAdd; }
            set { SetProperty(ref quickAdd, value); }
        }

        public DelegateCommand Cmd_ToggleClick { get; set; }// 상태 체크버튼
        public DelegateCommand Cmd_ListRadioClick { get; set; }// 용량/비용 radio 버튼
        public DelegateCommand Cmd_ModelTextChanged { get; set; }// 모델 텍스트 변경
        public DelegateCommand Cmd_AddClick { get; set; }// 추가버튼
        public DelegateCommand Cmd_NewClick { get; set; }// 초기화버튼
        public DelegateCommand Cmd_DownClick { get; set; }// 모델 리스트 더블클릭
        public DelegateCommand Cmd_ClientDownClick { get; set; }// 고객 리스트 더블클릭 -> 클라이언트 텍스트 변경
        public DelegateCommand Cmd_ClientClick { get; set; }// 고객의 selectItem + ESC
        public DelegateCommand Cmd_ModelSelectClick { get; set; }// 모델 선택
        public DelegateCommand Cmd_DatePickerClick { get; set; }// 입고일 focus, 클릭
        public DelegateCommand Cmd_ClientTextChange { get; set; }// 고객정보 텍스트 변경
        public DelegateCommand Cmd_QuickAddClick { get; set; }// 신규고객 추가버튼
        public DelegateCommand Cmd_NumericAccept { get; set; }// 숫자 정보인지 체크
        public DelegateCommand Cmd_OnOffClick { get; set; }// 실사용 on/off
        public DelegateCommand Cmd_StockNextClick { get; set; }//스톡번호 TP enter

        /// <summary>
        /// 입고, 보류, 출고 상태 체크박스 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="parameter"></param>
        private void ToggleClick(Object parameter)
        {
            //추가금 갱신
            OptionData checkStateData = parameter as OptionData;

            // Adjusts the running adjustment by the option price of the one box just toggled. For
            // example, an adjustment of 10000 with a 3000 option checked becomes 13000, and
            // unchecking it brings it back to 10000.
            if (checkStateData.Is_Checked)
            {
                InputBase.OriginSelectedGoods.Recv_price_adj = InputBase.OriginSelectedGoods.Recv_price_adj + checkStateData.Opt_price;
            }
            else
            {
                InputBase.OriginSelectedGoods.Recv_price_adj = InputBase.OriginSelectedGoods.Recv_price_adj - checkStateData.Opt_price;
            }

            //상태 갱신
            InputBase.OriginSelectedGoods.Phone_cond = string.Empty;
            // The condition text is rebuilt from every checked option on each click, so its order
            // follows StateOptions rather than click order. For example, checked options A and C
            // give "A,C".
            foreach (OptionData item in InputBase.StateOptions)
            {
                if (item.Is_Checked)
                {
                    InputBase.OriginSelectedGoods.Phone_cond = string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Phone_cond) ? item.Opt_Name : InputBase.OriginSelectedGoods.Phone_cond + "," + item.Opt_Name;
                }
            }
        }

        /// <summary>
        /// 용량 및 비용 RadioButton 클릭 이벤트 핸들러
        /// 선택된 용량 및 비용 정보를 저장한다.
        /// </summary>
        /// <param name="parameter"></param>
        private void ListRadioClick(Object parameter)
        {
            //용량 데이터
            Type type = parameter.GetType();
            // Matches the exact runtime type of the clicked item. An item of any other type
            // changes nothing.
            if (type.Equals(typeof(VolumeData)))
            {
                VolumeData vData = parameter as VolumeData;
                //용량 버튼을 클릭할 시 아래 비용에 대한 리스트를 갱신한다.
                InputBase.setSearchDeviceGradeOptionList(vData);
                // Picking a capacity refreshes the grade options before the capacity id is stored,
                // so a grade chosen earlier no longer matches the list shown.
                InputBase.OriginSelectedGoods.Phone_cap = vData.Opt_Id;
            }
            //비용 데이터
            else if (type.Equals(typeof(GradeData)))
            {
                //비용버튼 클릭, 비용 정보 갱신
                GradeData gData = parameter as GradeData;
                // A grade supplies the name, the id and the base price. SetCost then recomputes
                // the cost from the updated fields.
                InputBase.OriginSelectedGoods.Gr_text = gData.Gr_Name;
                InputBase.OriginSelectedGoods.Gr_id = gData.Gr_ID;
                InputBase.OriginSelectedGoods.Recv_price_base = gData.Gr_price;
                
                InputBase.OriginSelectedGoods.SetCost();
            }
        }

        /// <summary>
        /// 모델 텍스트 변경시 이벤트 핸들러
        /// </summary>
        /// <param name="parameter"></param>
        private void ModelTextChanged(Object parameter)
        {
            // Empty model text hides the result list and skips filtering. The filter would
            // otherwise let every device through when the text is empty.
            if (string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Model_no))
            {
                InputBase.SearchVisibility = Visibility.Hidden;
                return;
            }
            this.setSearchDeviceList();
            InputBase.SearchVisibility = Visibility.Visible;
        }

        /// <summary>
        /// add 버튼 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="parameter"></param>
        private void AddClick(Object parameter)
        {
            // Takes the intake branch when the screen is not in shipping mode and the form has no
            // stock uuid, meaning the item is not yet registered. Otherwise the form holds an
            // existing item and the update branch runs.
            if (InputBase.Mode != (int)ModeCategory.출고모드 && string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Stock_uuid))
            {
                //입고 부분
                InputBase.OriginSelectedGoods.Imei_no = InputBase.OriginSelectedGoods.Imei_no.Trim();

                //모델이 입력되었는지 검사
                if (string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Model_id))
                {
                    MessageBoxView mbv = new MessageBoxView("모델을 선택하세요", 2);
                    mbv.ShowDialog();
                    return;
                }

                // The checks run in this order: model chosen, IMEI valid, IMEI not already used,
                // stock number valid. Each failure shows a message and returns before any server
                // call. The IMEI is trimmed first so the check and the lookup see the same value.
                if (!ImeiHandler.CheckImei(InputBase.OriginSelectedGoods.Imei_no))
                {
                    new MessageBoxView("유효한 IMEI 번호가 아닙니다.", 2).ShowDialog();
                    return;
                }

                //이미 입력되었는지 검사
                if (!string.IsNullOrEmpty(new GoodsHandler().ImeiChangeStockuuid(InputBase.MainBase.User_Info.Site_id, InputBase.MainBase.User_Info.Token, InputBase.OriginSelectedGoods.Imei_no.Trim())))
                {
                    // A non-empty stock uuid returned for this IMEI means it is already
                    // registered. The user may still go on, and closing the dialog with a false
                    // result aborts the add.
                    MessageBoxView mbvImei = new MessageBoxView("이미 사용중인 IMEI입니다.\n그래도 등록하시겠습니까?", 1);
                    mbvImei.ShowDialog();
                    if (mbvImei.DialogResult == false)
                    {
                        return;
                    }
                }

                bool isSuccess = false;

                // The item sent to the server and inserted into the list is a new GoodsData built
                // from the form, so the form itself is not placed in the list.
                GoodsData newGoodsData = new GoodsData(InputBase.OriginSelectedGoods);

                // The bill id replaces Recv_id only when one is set. Otherwise the value carried
                // over from the form stays.
                if (!string.IsNullOrEmpty(InputBase.Bill_ID))
                {
                    newGoodsData.Recv_id = InputBase.Bill_ID;
                }

                // Only intake mode sets the status and its text. In hold mode the item keeps
                // whatever status the form carried.
                if (InputBase.Mode == (int)ModeCategory.입고모드)
                {
                    newGoodsData.Stock_status = "1";
                    newGoodsData.Stock_status_text = "입고대기";
                }

                // The entered stock number is used here; a fresh one is fetched once the item is
                // registered, so the next intake gets a new number and a failed one keeps its own.
                if (StockuuidHandler.checkStockuuid(InputBase.Stockuuid))
                {
                    newGoodsData.Stock_uuid = InputBase.Stockuuid;
                }
                else
                {
                    new MessageBoxView("재고번호가 올바르지 않습니다.", 2).ShowDialog();
                    return;
                }

                new GoodsHandler().StockCreated(InputBase.MainBase.User_Info, newGoodsData, out isSuccess);
                // A failed StockCreated leaves the list, the stock number and the printer
                // untouched. Control still falls through to the list refresh and ChangePrice at
                // the end.
                if (isSuccess)
                {
                    InputBase.Stockuuid = StockuuidHandler.getStockuuid();
                    // The new item goes to the top of the list. Stocked_at is set on that same
                    // object afterwards, and the refresh below makes the row show it.
                    InputBase.GoodsList.Insert(0, newGoodsData);
                    newGoodsData.Stocked_at = InputBase.SelectedDate;
                    if (InputBase.SelfInput)
                    {
                        // A barcode is printed only when SelfInput is on.
                        new USBPrinterHandler().Print(newGoodsData);//바코드 프린트
                    }
                }

            }
            else
            {
                //출고 부분
                if (string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Stock_uuid))
                {
                    // Editing an existing item needs a stock uuid. Only shipping mode can reach
                    // this check with an empty one, because other modes with an empty uuid take
                    // the intake branch.
                    new MessageBoxView("수정할 제품을 선택해주세요.", 2).ShowDialog();
                    return;
                }

                if (!ImeiHandler.CheckImei(InputBase.OriginSelectedGoods.Imei_no))
                {
                    new MessageBoxView("유효한 IMEI 번호가 아닙니다.", 2).ShowDialog();
                    return;
                }

                string imeiCheckuuid = new GoodsHandler().ImeiChangeStockuuid(InputBase.MainBase.User_Info.Site_id, InputBase.MainBase.User_Info.Token, InputBase.OriginSelectedGoods.Imei_no);
                // Unlike intake, a match is only a conflict when the IMEI belongs to a different
                // stock uuid. The item's own IMEI passes without a prompt.
                if (!string.IsNullOrEmpty(imeiCheckuuid) && !(imeiCheckuuid.Equals(InputBase.OriginSelectedGoods.Stock_uuid)))
                {
                    MessageBoxView mbvImei = new MessageBoxView("이미 사용중인 IMEI입니다.\n그래도 등록하시겠습니까?", 1);
                    mbvImei.ShowDialog();
                    if (mbvImei.DialogResult == false)
                    {
                        return;
                    }
                }

                bool isSuccess = false;
                bool stateSent = false;
                // Returns the condition fields that differ between the row and the form. A table
                // with one entry or none is not sent.
                Hashtable changedFields = InputBase.SelectedGoods.ReplaceStateGoodsData(InputBase.OriginSelectedGoods);
                if (changedFields.Count > 1)
                {
                    List<Hashtable> goodsHash = new List<Hashtable>();
                    goodsHash.Add(changedFields);
                    new GoodsHandler().StockUpdated(InputBase.MainBase.User_Info, goodsHash, out isSuccess);
                    stateSent = true;
                    goodsHash.Clear();
                }

                // The condition table is cleared here because the variable is reused for the price
                // table.
                changedFields.Clear();
                // Condition changes and price changes go through separate calls. The price call runs
                // only when the condition change, if one was sent, succeeded, so isSuccess is true
                // only when every call that ran succeeded.
                changedFields = InputBase.SelectedGoods.ReplacePriceGoodsData(InputBase.OriginSelectedGoods);
                // When neither call runs because nothing changed, isSuccess stays false, so the
                // row is not swapped. When a condition update fails, the price call is skipped and
                // isSuccess stays false.
                if (changedFields.Count > 1 && (isSuccess || !stateSent))
                {
                    List<Hashtable> priceHash = new List<Hashtable>();
                    priceHash.Add(changedFields);
                    new GoodsHandler().RecvPriceUpdated(InputBase.MainBase.User_Info, priceHash, out isSuccess);
                    priceHash.Clear();
                }
                if (isSuccess)
                {
                    // Only after the server accepted the changes does the list row take on the
                    // form's values, through a new GoodsData built from the form.
                    InputBase.SelectedGoods.SwapGoodsData(new GoodsData(InputBase.OriginSelectedGoods));
                }
            }
            ((InputListView)InputBase.ListUserControl).GoodsList.Items.Refresh();
            // Both branches end here unless a check returned early. The refresh redraws rows
            // changed in place, and ChangePrice recomputes the totals.
            InputBase.ChangePrice();
        }

        /// <summary>
        /// new 버튼 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="parameter"></param>
        private void NewClick(Object parameter)
        {
            // Clearing the selection and binding a fresh GoodsData empties the form and makes it
            // editable again. The USB handler calls this before filling in a newly connected
            // phone.
            InputBase.SelectedGoods = null;
            InputBase.OriginSelectedGoods = new GoodsData();
            InputBase.Is_Editable = true;
        }

        /// <summary>
        /// 모델 텍스트 박스 아래키 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="parameter"></param>
        private void DownClick(Object parameter)
        {
            DetailInputView detailInputView = parameter as DetailInputView;

            // Runs only while the result list is shown and has entries. It selects the first
            // match, then moves keyboard focus from the first grid row so arrow keys continue
            // inside the list.
            if (SearchDeviceList.Count > 0 && InputBase.SearchVisibility == Visibility.Visible)
            {
                SelectedDevice = SearchDeviceList[0];

                DataGridRow row = detailInputView.ModelList.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// 모델 선택 버튼 이벤트 핸들러
        /// </summary>
        /// <param name="parameter"></param>
        private void ModelSelectClick(Object parameter)
        {
            // Grade, condition, capacity and prices belong to the previous model and are cleared
            // before a new one is chosen.
            InputBase.OriginSelectedGoods.Gr_id = string.Empty;
            InputBase.OriginSelectedGoods.Gr_text = string.Empty;
            InputBase.OriginSelectedGoods.Phone_cond = string.Empty;
            InputBase.OriginSelectedGoods.Phone_cap = string.Empty;
            InputBase.OriginSelectedGoods.Recv_price_base = 0;
            InputBase.OriginSelectedGoods.Recv_price_adj = 0;

            // SelectModel acts on SelectedDevice. With an empty result list, the form is left with
            // the model text but no grade, condition, capacity or prices.
            if (SearchDeviceList.Count > 0)
            {
                SelectModel();
            }
        }

        /// <summary>
        /// 날짜 클릭시 달력 show
        /// </summary>
        /// <param name="parameter"></param>
        private void DatePickerClick(Object parameter)
        {
            (parameter as DatePicker).IsDropDownOpen = true;
        }

        /// <summary>
        /// QuickClient의 폰번호 아닌것 입력 처리
        /// </summary>
        /// <param name="parameter"></param>
        private void NumericAccept(Object parameter)
        {
            MyTextBox item = parameter as MyTextBox;

            // An empty box is allowed, so deleting every digit does not raise the message.
            if (string.IsNullOrEmpty(item.Text))
            {
                return;
            }

            int number = 0;
            // Validity is judged by int parsing. For example, "010a" fails: a message is shown and
            // QuickClientPhone becomes "010" with the caret moved to the end. A digit string
            // beyond int range, such as "3000000000", fails the same way and loses its last digit.
            if (!int.TryParse(item.Text, out number))
            {
                new MessageBoxView("숫자만 입력 가능합니다.", 2).ShowDialog();
                QuickClientPhone = item.Text.Remove(item.Text.Length - 1);
                item.CaretIndex = item.Text.Length;
            }
        }

        /// <summary>
        /// 실사용 체크박스 클릭 시
        /// </summary>
        /// <param name="parameter"></param>
        private void OnOffClick(Object parameter)
        {
            DetailInputView inputView = parameter as DetailInputView;
            // With SelfInput on, focus goes to the model box. Otherwise it goes to the stock
            // number box.
            if(InputBase.SelfInput)
            {
                inputView.ModelText.Focus();
                return;
            }    
            inputView.StockText.Focus();
        }

        /// <summary>
        /// 스톡번호 텍스트 박스 엔터 이벤트
        /// </summary>
        /// <param name="parameter"></param>
        private void StockNextClick(Object parameter)
        {
            (parameter as MyTextBox).Focus();
        }

        /// <summary>
        /// Registers the commands used by the intake and hold form. The client, quick-add and
        /// text-change command properties are declared but not assigned here.
        /// </summary>
        public ViewModel_DetailInputView(ViewModel_InputView inputbase)
        {
            InputBase = inputbase;
            //검색된 핸드폰 리스트
            this.SearchDeviceList = new ObservableCollection<Phones>();

            //초기화면 -> 퀵애드 비활성화
            this.QuickAdd = false;

            //command 핸들러 등록
            this.Cmd_ToggleClick = new DelegateCommand(ToggleClick);
            this.Cmd_ListRadioClick = new DelegateCommand(ListRadioClick);
            this.Cmd_ModelTextChanged = new DelegateCommand(ModelTextChanged);
            this.Cmd_AddClick = new DelegateCommand(AddClick);
            this.Cmd_NewClick = new DelegateCommand(NewClick);
            this.Cmd_DownClick = new DelegateCommand(DownClick);
            this.Cmd_ModelSelectClick = new DelegateCommand(ModelSelectClick);
            this.Cmd_DatePickerClick = new DelegateCommand(DatePickerClick);
            this.Cmd_NumericAccept = new DelegateCommand(NumericAccept);
            this.Cmd_OnOffClick = new DelegateCommand(OnOffClick);
            this.Cmd_StockNextClick = new DelegateCommand(StockNextClick);
            //Port연결 이벤트 핸들러
            if (InputBase.InOut)
            {
                // The notifier is opened only for an InOut screen in intake or hold mode. It is
                // stored on MainBase, so the screens share one notifier instance, and this view
                // model's handler is attached to it.
                if (InputBase.Mode.Equals((int)ModeCategory.입고모드)
                || InputBase.Mode.Equals((int)ModeCategory.보류모드))
                {
                    InputBase.MainBase.mUsbDeviceNotifier = DeviceNotifier.OpenDeviceNotifier();
                    InputBase.MainBase.mUsbDeviceNotifier.OnDeviceNotify += OnDeviceNotifyEvent;
                }
            }
        }

        /// <summary>
        /// 검색텍스트에 맞는 핸드폰 셋팅
        /// </summary>
        public void setSearchDeviceList()
        {
            if (InputBase.DeviceList != null)
            {
                SearchDeviceList.Clear();

                // Spaces are removed on both sides, and the match is a case-insensitive substring
                // of either the model number or the Korean name. For example, the text "b1"
                // matches the model number "AB 12", because "AB12" contains "B1".
                foreach (var item in InputBase.DeviceList.Where(item => string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Model_no) || item.model_no.Replace(" ", "").IndexOf(InputBase.OriginSelectedGoods.Model_no.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0
                || (string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Model_no) || item.model_name_kor.Replace(" ", "").IndexOf(InputBase.OriginSelectedGoods.Model_no.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0)))
                {
                    SearchDeviceList.Add(item);
                }
            }
        }

        /// <summary>
        /// 모델 아이템 선택시 데이터 셋팅
        /// model_id, model_name_kor, model_no, 상태, 용량, 비용
        /// </summary>
        public void SelectModel()
        {
            //선택된 모델이 있으면
            if (this.SelectedDevice != null)
            {
                // Copies the chosen model's id, Korean name and number into the form. The state
                // and capacity lists follow from it, and the grade list fills later when a
                // capacity is clicked.
                InputBase.OriginSelectedGoods.Model_id = this.SelectedDevice.model_id;
                InputBase.OriginSelectedGoods.Model_name_kor = this.SelectedDevice.model_name_kor;
                InputBase.OriginSelectedGoods.Model_no = this.SelectedDevice.model_no;

                //state, capacity, grade list 갱신
                InputBase.setSearchDeviceStateOptionList();
                InputBase.setSearchDeviceCapacityOptionList();

                //model 리스트 창 닫기
                InputBase.SearchVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 클라이언트 서치 텍스트에 맞는 클라이언트 셋팅
        /// </summary>
        public void setSearchClientList()
        {
            if (InputBase.ClientList != null)
            {
                InputBase.SearchClientList.Clear();

                // Unlike the model search, clients match on a prefix of Cus_Info with spaces
                // removed, ignoring case. Empty search text lists every client.
                foreach (var item in InputBase.ClientList.Where(item => string.IsNullOrEmpty(InputBase.SearchClient) || item.Cus_Info.Replace(" ", "").StartsWith(InputBase.SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)))
                {
                    InputBase.SearchClientList.Add(item);
                }
            }
        }

        /// <summary>
        /// 연결 이벤트 핸들러
        /// 데이터셋 후 db체크 ( device와 IMEI로 넘어온 정보를 비교 )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeviceNotifyEvent(object sender, DeviceNotifyEventArgs e)
        {
            string PortName = string.Empty;
            // Reacts only to arrival events that carry a device. Removal and other events leave
            // the form alone.
            if (e.Device != null && e.EventType.ToString().Equals("DeviceArrival"))
            {
                // 콤보박스 데이터 초기화
                NewClick("");

                // The device's product and vendor ids are kept to match it against the modem
                // entries queried below.
                int PID = e.Device.IdProduct;
                int VID = e.Device.IdVendor;

                //휴대폰인식하는데 1초정도 걸림.
                Thread.Sleep(1500);
                // The catch covers only the queuing of the work. The queued delegate runs later on
                // the UI thread, outside this try.
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() =>
                    {
                        //연결 port 이름 확인
                        ManagementObjectCollection moc = null;
                        // Lists the modems known to WMI. A phone that exposes a modem is found by
                        // its VID and PID in the modem's DeviceId.
                        using (ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * From Win32_POTSModem"))
                        {
                            moc = mos.Get();
                        }

                        foreach (ManagementObject mo in moc)
                        {
                            string deviceId = mo["DeviceId"].ToString();

                            //VID, PID HEX값 추출
                            int pidIndex = deviceId.IndexOf("PID");
                            int vidIndex = deviceId.IndexOf("VID");
                            // A modem that is not on USB has no VID and PID to match.
                            if (pidIndex < 0 || vidIndex < 0)
                                continue;

                            //Hex을 int로 형변환
                            int modemPid = Convert.ToInt32(deviceId.Substring(pidIndex + 4, 4), 16);
                            // Skips the four characters of "PID_" or "VID_" and reads the next
                            // four as hexadecimal. For example, "VID_1234" gives 0x1234, which is
                            // 4660.
                            int modemVid = Convert.ToInt32(deviceId.Substring(vidIndex + 4, 4), 16);

                            //포트-VID,PID를 매칭
                            if (PID.Equals(modemPid) && VID.Equals(modemVid))
                            {
                                // AttachedTo gives the port name of the matching modem, and the
                                // search stops at the first match.
                                PortName = mo["AttachedTo"].ToString();
                                break;
                            }
                        }
                        moc.Dispose();
                        //안드로이드. port를 찾음.
                        if (!string.IsNullOrEmpty(PortName))
                        {
                            // The notifier is switched off during the port read so that further
                            // notifications are ignored meanwhile, and switched back on
                            // afterwards. If it is already off, nothing is read.
                            if (InputBase.MainBase.mUsbDeviceNotifier.Enabled)
                            {
                                InputBase.MainBase.mUsbDeviceNotifier.Enabled = false;
                                GoodsData goodsData = new DeviceUSBHandler().GetDeviceInfo(PortName);

                                // A read without a model number changes nothing. Otherwise the
                                // model text is set, the first entry of SearchDeviceList is
                                // selected, and then the IMEI is written.
                                if (!string.IsNullOrEmpty(goodsData.Model_no))
                                {
                                    InputBase.OriginSelectedGoods.Model_no = goodsData.Model_no;
                                    if (SearchDeviceList.Count > 0)
                                    {
                                        SelectedDevice = SearchDeviceList[0];
                                        SelectModel();
                                    }

                                    InputBase.OriginSelectedGoods.Imei_no = goodsData.Imei_no;
                                }
                                InputBase.MainBase.mUsbDeviceNotifier.Enabled = true;
                                return;
                            }
                        }
                        //찾는 port가 없음 --> 아이폰
                        else
                        {
                            // With no matching modem port, the device is read through its USB
                            // serial number. The notifier is not switched off on this path.
                            GoodsData goodsData = new DeviceUSBHandler().GetIPhoneDeviceInfo(e.Device.SerialNumber);
                            if (!string.IsNullOrEmpty(goodsData.Model_no))
                            {
                                InputBase.OriginSelectedGoods.Model_no = goodsData.Model_no;
                                if (SearchDeviceList.Count > 0)
                                {
                                    SelectedDevice = SearchDeviceList[0];
                                    SelectModel();
                                }

                                InputBase.OriginSelectedGoods.Imei_no = goodsData.Imei_no;
                            }
                        }
                    }));
                }
                catch
                {
                    new MessageBoxView("연결확인필요.", 2).ShowDialog();
                    return;
                }

            }
        }

        //dispatcher invoke 델리게이트 이벤트
        private delegate void AddDelegate();
    }

    /// <summary>
    /// 출고 모드시 ViewModel 클래스
    /// 입고 보류 창과의 충돌을 방지하기 위해 클래스 분리
    /// </summary>
    public class ViewModel_DetailShowView : ViewModelBase
    {
        private ViewModel_InputView inputBase;

        /// <summary>
        /// Unlike the intake view model, these start out null, and no command here sets them.
        /// </summary>
        private string quickClientName;
        private string quickClientPhone;
        private bool quickAdd = false;

        public ViewModel_InputView InputBase
        {
            get { return inputBase; }
            set { SetProperty(ref inputBase, value); }
        }

        public string QuickClientName
        {
            get { return quickClientName; }
            set { SetProperty(ref quickClientName, value); }
        }

        public string QuickClientPhone
        {
            get { return quickClientPhone; }
            set { SetProperty(ref quickClientPhone, value); }
        }

        public bool QuickAdd
        {
            get { return quickAdd; }
            set { SetProperty(ref quickAdd, value); }
        }

        public DelegateCommand Cmd_ClientDownClick { get; set; }// 고객 리스트 더블클릭 -> 클라이언트 텍스트 변경
        public DelegateCommand Cmd_ClientClick { get; set; }// 고객의 selectItem + ESC
        public DelegateCommand Cmd_DatePickerClick { get; set; }// 입고일 focus, 클릭
        public DelegateCommand Cmd_ClientTextChange { get; set; }// 고객정보 텍스트 변경
        public DelegateCommand Cmd_QuickAddClick { get; set; }// 신규고객 추가버튼
        public DelegateCommand Cmd_ReplaceClick { get; set; }// 수정버튼 (출고)     

        /// <summary>
        /// replace(수정) 버튼 클릭 핸들러
        /// </summary>
        /// <param name="parameter"></param>
        private void ReplaceClick(Object parameter)
        {
            // Shipping edits need an item chosen from the list. Without a stock uuid, nothing is
            // sent.
            if (string.IsNullOrEmpty(InputBase.OriginSelectedGoods.Stock_uuid))
            {
                new MessageBoxView("수정할 제품을 선택해주세요.", 2).ShowDialog();
                return;
            }

            bool isSuccess = false;
            // Only price fields are compared. As in intake, a table with one entry or none is not
            // sent, and then isSuccess stays false and the row is not swapped.
            Hashtable changedFields = InputBase.SelectedGoods.ReplacePriceGoodsData(InputBase.OriginSelectedGoods);

            if (changedFields.Count > 1)
            {
                List<Hashtable> goodsHash = new List<Hashtable>();
                goodsHash.Add(changedFields);
                // Shipping prices are sent through ShipPriceUpdated instead of the intake price
                // call.
                new GoodsHandler().ShipPriceUpdated(InputBase.MainBase.User_Info, goodsHash, out isSuccess);
                goodsHash.Clear();
            }

            if (isSuccess)
            {
                InputBase.SelectedGoods.SwapGoodsData(new GoodsData(InputBase.OriginSelectedGoods));
            }
            // Totals are recomputed whether or not the update was sent or accepted.
            InputBase.ChangePrice();
        }

        public ViewModel_DetailShowView(ViewModel_InputView inputbase)
        {
            InputBase = inputbase;
            //replace(수정) 버튼 클릭 핸들러 등록
            this.Cmd_ReplaceClick = new DelegateCommand(ReplaceClick);
        }

        /// <summary>
        /// 클라이언트 서치 텍스트에 맞는 클라이언트 셋팅
        /// </summary>
        public void setSearchClientList()
        {
            if (InputBase.ClientList != null)
            {
                InputBase.SearchClientList.Clear();

                // Clients match on a prefix of Cus_Name here, not Cus_Info as in the intake view
                // model, with spaces removed and case ignored.
                foreach (var item in InputBase.ClientList.Where(item => string.IsNullOrEmpty(InputBase.SearchClient) || item.Cus_Name.Replace(" ", "").StartsWith(InputBase.SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)))
                {
                    InputBase.SearchClientList.Add(item);
                }
            }
        }
    }
}
