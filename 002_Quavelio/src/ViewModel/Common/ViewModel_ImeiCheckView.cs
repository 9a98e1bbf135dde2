using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Login;
using Quavelio.Model.Product;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Quavelio.ViewModel.Common
{
    /// <summary>
    /// IMEI(분실폰) 조회 한 건: 제품과 조회 결과 ("정상", "비정상", "조회오류")
    /// </summary>
    public class ImeiCheckData : ViewModelBase
    {
        private string result = string.Empty;

        public GoodsData Goods { get; set; }

        public string Result
        {
            get { return result; }
            set { SetProperty(ref result, value); }
        }
    }

    /// <summary>
    /// IMEI 조회 창: 창이 열리면 제품마다 조회하고, 조회된 만큼 매장의 조회 가능 횟수를 줄이고, 조회 기록(500)을 남긴다.
    /// 취소하면 남은 제품은 조회하지 않는다.
    /// </summary>
    public class ViewModel_ImeiCheckView : ViewModelBase
    {
        private LoginData User_Info;
        private SiteData site_Data;
        private ObservableCollection<ImeiCheckData> imeiList;
        private int progress;
        private bool is_Running;
        private string cancelText = "취소";

        public SiteData Site_Data
        {
            get { return site_Data; }
            set { SetProperty(ref site_Data, value); }
        }
        public ObservableCollection<ImeiCheckData> ImeiList
        {
            get { return imeiList; }
            set { SetProperty(ref imeiList, value); }
        }
        /// <summary>
        /// 조회를 마친 건수 (Progressbar)
        /// </summary>
        public int Progress
        {
            get { return progress; }
            set { SetProperty(ref progress, value); }
        }
        /// <summary>
        /// CancelBtn 글자: 조회 중 "취소", 끝나면 "닫기"
        /// </summary>
        public string CancelText
        {
            get { return cancelText; }
            set { SetProperty(ref cancelText, value); }
        }

        public DelegateCommand Cmd_Window_Loaded { get; set; }
        public DelegateCommand Cmd_CancelClick { get; set; }

        public ViewModel_ImeiCheckView(LoginData logindata, SiteData sitedata, ObservableCollection<GoodsData> list)
        {
            User_Info = logindata;
            Site_Data = sitedata;
            ImeiList = new ObservableCollection<ImeiCheckData>();
            foreach (GoodsData g in list)
            {
                ImeiList.Add(new ImeiCheckData { Goods = g });
            }

            Cmd_Window_Loaded = new DelegateCommand(Window_Loaded);
            Cmd_CancelClick = new DelegateCommand(CancelClick);
        }

        /// <summary>
        /// 창이 뜨면 한 건씩 조회한다. 건마다 화면을 그리고 취소 버튼을 받을 수 있게 디스패처에 양보한다.
        /// </summary>
        private async void Window_Loaded(object parameter)
        {
            is_Running = true;
            GoodsHandler handler = new GoodsHandler();
            List<StockuuidImeiAPI> checkedList = new List<StockuuidImeiAPI>();
            foreach (ImeiCheckData item in ImeiList)
            {
                await Dispatcher.Yield(DispatcherPriority.Background);
                if (!is_Running)
                {
                    break;
                }
                int valid = handler.CheckLostPhone(User_Info, item.Goods.Imei_no);
                item.Result = valid == 1 ? "정상" : valid == 0 ? "비정상" : "조회오류";
                // 서버가 조회한 건(1, 0)만 횟수가 줄고 기록에 남는다
                if (valid != 2)
                {
                    Site_Data.Imei_credit = Site_Data.Imei_credit - 1;
                    checkedList.Add(new StockuuidImeiAPI { stock_uuid = item.Goods.Stock_uuid, imei_no = item.Goods.Imei_no });
                }
                Progress++;
            }
            is_Running = false;
            CancelText = "닫기";

            if (checkedList.Count > 0)
            {
                bool isSuccess = false;
                handler.LostChecked(User_Info, checkedList, out isSuccess);
            }
        }

        /// <summary>
        /// 조회 중이면 멈추고, 끝났으면 창을 닫는다
        /// </summary>
        private void CancelClick(object parameter)
        {
            if (is_Running)
            {
                is_Running = false;
                return;
            }
            RequestClose();
        }
    }
}
