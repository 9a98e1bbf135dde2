/*
 * Drives the inventory search panel: it turns the stock status toggles, the chosen client, the
 * capacity range and the date range into a query Hashtable, fetches matching goods through
 * GoodsHandler, filters them locally by SearchModel and writes the result into the shared
 * InventoryBase.GoodsList. The client box works as an autocomplete: each edit filters
 * InventoryBase.ClientList into SearchClientList, which fills the suggestion grid, and picking a
 * suggestion sets InventoryBase.SelectedClient. The constructor loads clients and stock statuses
 * and then runs a first search, so the list is filled as soon as the panel is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Client;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.View.Product.Inventory;

namespace Quavelio.ViewModel.Product.Inventory
{
    public class ViewModel_InventorySearchView : ViewModelBase
    {
        #region Property
        private ViewModel_InventoryBase inventoryBase;
        public ViewModel_InventoryBase InventoryBase { get => inventoryBase; set => SetProperty(ref inventoryBase, value); }
        private DateTime selectedDate1;
        public DateTime SelectedDate1 { get => selectedDate1; set => SetProperty(ref selectedDate1, value); }
        private DateTime selectedDate2;
        public DateTime SelectedDate2 { get => selectedDate2; set => SetProperty(ref selectedDate2, value); }
        private string searchCap1;
        public string SearchCap1 { get => searchCap1; set => SetProperty(ref searchCap1, value); }
        private string searchCap2;
        public string SearchCap2 { get => searchCap2; set => SetProperty(ref searchCap2, value); }

        /// <summary>
        /// Filled and emptied by PhoneStateBtnClick from the toggle button's Tag and Content.
        /// </summary>
        private List<OptionData> SearchStateList;

        private ObservableCollection<ClientData> searchClientList;
        public ObservableCollection<ClientData> SearchClientList { get => searchClientList; set => SetProperty(ref searchClientList, value); }
        private String searchClient;
        public String SearchClient { get => searchClient; set => SetProperty(ref searchClient, value); }
        private Visibility searchClientVisibility;
        public Visibility SearchClientVisibility { get => searchClientVisibility; set => SetProperty(ref searchClientVisibility, value); }
        private ObservableCollection<OptionData> stockList;
        public ObservableCollection<OptionData> StockList { get => stockList; set => SetProperty(ref stockList, value); }
        /// <summary>
        /// Rebuilt from scratch by SetHashTable before each search.
        /// </summary>
        private Hashtable SearchParameter;
        private string searchModel = string.Empty;
        /// <summary>
        /// SearchModel is not sent to the server; GoodsSearchClick applies it afterwards as a local
        /// filter.
        /// </summary>
        public string SearchModel { get => searchModel;
            set
            {
                SetProperty(ref searchModel, value);
                setSearchDeviceList();
            }
        }
        private GoodsHandler goodsHandler;
        private ObservableCollection<Model.Product.Phones> searchDeviceList;
        public ObservableCollection<Model.Product.Phones> SearchDeviceList { get => searchDeviceList; set => SetProperty(ref searchDeviceList, value); }
        private Model.Product.Phones selectedDevice;
        public Model.Product.Phones SelectedDevice { get => selectedDevice; set => SetProperty(ref selectedDevice, value); }
        private Visibility searchVisibility;
        public Visibility SearchVisibility { get => searchVisibility; set => SetProperty(ref searchVisibility, value); }
        #endregion
        #region Command
        public DelegateCommand Cmd_ToggleClick { get; set; }
        public DelegateCommand Cmd_PhoneStateBtnClick { get; set; }
        public DelegateCommand Cmd_SearchClick { get; set; }
        public DelegateCommand Cmd_StateChangeClick { get; set; }
        public DelegateCommand Cmd_GoodsSearchClick { get; set; }
        public DelegateCommand Cmd_Click { get; set; }
        public DelegateCommand Cmd_ClientSearchClick { get; set; }
        public DelegateCommand Cmd_OutgoingClick { get; set; }
        public DelegateCommand Cmd_CheckImeiClick { get; set; }
        public DelegateCommand Cmd_DownClick { get; set; }
        public DelegateCommand Cmd_ASClick { get; set; }
        public DelegateCommand Cmd_DatePickerClick { get; set; }
        public DelegateCommand Cmd_ClientTextChange { get; set; }
        public DelegateCommand Cmd_ClientClick { get; set; }
        #endregion
        #region CommandMethod
        /// <summary>
        /// The option with Opt_ID "2,4,5" is exclusive: checking it unchecks all others, and
        /// unchecking it is reverted so it stays checked. Checking any other option unchecks
        /// StockList[0]; unchecking the last checked option re-checks StockList[0], so the
        /// stock_status filter never ends empty. Each toggle reruns the search.
        /// </summary>
        private void ToggleClick(Object parameter)
        {
            OptionData od = (OptionData)parameter;
            if(od.Opt_ID.Equals("2,4,5"))
            {
                if(od.Is_Checked)
                {
                    foreach(OptionData state in StockList)
                        state.Is_Checked = false;
                    od.Is_Checked = true;
                }
                else
                {
                    od.Is_Checked = true;
                }
            }
            else
            {
                if(od.Is_Checked)
                {
                    StockList[0].Is_Checked = false;
                }    
                else
                {
                   if(StockList.Where(stockdata=>stockdata.Is_Checked).Count()==0)
                    {
                        StockList[0].Is_Checked = true;
                    }
                    
                }    
            }
            GoodsSearchClick("");
        }
        private void PhoneStateBtnClick(Object parameter)
        {
            ToggleButton tb = (ToggleButton)parameter;
            OptionData od = new OptionData { Opt_ID = tb.Tag.ToString(), Opt_Name = tb.Content.ToString(), Opt_Type = "O" };
            if(tb.IsChecked.Value)
            {
                SearchStateList.Add(od); ;
            }
            else
            {
                SearchStateList.Remove(od);
            }
        }
        /// <summary>
        /// Clears the checked rows first, because the rows they refer to are replaced below.
        /// </summary>
        private void GoodsSearchClick(Object parameter)
        {
            ObservableCollection<GoodsData> temporarylist = new ObservableCollection<GoodsData>();
            InventoryBase.SelectedGoodsList.Clear();
            SearchVisibility = Visibility.Hidden;
            SetHashTable();
            goodsHandler.getGoodsList(InventoryBase.MainBase.User_Info, temporarylist, SearchParameter);
            // An empty SearchModel passes every row; otherwise a row passes when its Model_no or
            // Model_name_kor contains the text, ignoring spaces and case, so "ab 12" matches
            // "XAB12Y".
            var filteredlist = temporarylist.Where(goods => string.IsNullOrEmpty(SearchModel) || (goods.Model_no.Replace(" ", "").IndexOf(SearchModel.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0) ||
             (string.IsNullOrEmpty(SearchModel) || (goods.Model_name_kor.Replace(" ", "").IndexOf(SearchModel.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) >= 0)));
            InventoryBase.GoodsList.Clear();
            foreach(GoodsData goods in filteredlist)
            {
                // Each row is added as a copy made by the GoodsData copy constructor.
                InventoryBase.GoodsList.Add(new GoodsData(goods));
            }
            // An empty GoodsData stands for no selection; IncomingClick and RowDoubleClick detect
            // it by its empty Stock_uuid.
            InventoryBase.SelectedGoods = new GoodsData();
            InventoryBase.SetUnderValue();
            InventoryBase.Is_AllChecked = false;
            InventoryBase.SearchDate = SelectedDate1.ToString("yyyy-MM-dd") + " ~ " + SelectedDate2.ToString("yyyy-MM-dd");
        }
        private void ASClick(Object parameter)
        {
            MessageBoxView msgbox = new MessageBoxView("준비중입니다",2);
            msgbox.ShowDialog();
        }
        /// <summary>
        /// Opens the calendar drop-down of the DatePicker passed in as the parameter.
        /// </summary>
        private void DatePickerClick(Object parameter)
        {
            DatePicker dp = (DatePicker)parameter;
            dp.IsDropDownOpen = true;
        }
        private void ClientTextChange(Object parameter)
        {
            // Any edit drops the chosen client, so SetHashTable sends no cus_id until a suggestion
            // is picked again; empty text only hides the suggestions.
            InventoryBase.SelectedClient = new ClientData();
            if(String.IsNullOrEmpty(SearchClient))
            {
                SearchClientVisibility = Visibility.Hidden;
                return;
            }
            setSearchClientList();
            SearchClientVisibility = Visibility.Visible;
        }
        /// <summary>
        /// Puts the picked client's name in the box and points SelectedClient at the instance in
        /// SearchClientList with the same Cus_ID.
        /// </summary>
        private void ClientClick(Object parameter)
        {
            if(SearchClientList.Count>0)
            {
                String client_id = InventoryBase.SelectedClient.Cus_ID;
                SearchClient = InventoryBase.SelectedClient.Cus_Name;
                foreach(ClientData client in SearchClientList)
                {
                    if (client.Cus_ID.Equals(client_id))
                    {
                        InventoryBase.SelectedClient = client;
                        break;
                    }   
                }
                SearchClientVisibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// The Down key selects the first suggestion and moves keyboard focus on from the first row
        /// of the view's ClientList, which needs that row's container to exist.
        /// </summary>
        private void DownClick(Object parameter)
        {
            InventorySearchView parentview = (InventorySearchView)parameter;
            if(SearchClientList.Count>0)
            {
                InventoryBase.SelectedClient = SearchClientList[0];
                ((DataGridRow)parentview.ClientList.ItemContainerGenerator.ContainerFromIndex(0)).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        #endregion

        #region Constructor
        private delegate void AddDelegate();

        public ViewModel_InventorySearchView(ViewModel_InventoryBase inventorybase)
        {
            InventoryBase = inventorybase;
            SearchStateList = new List<OptionData>();
            SearchParameter = new Hashtable();
            StockList = new ObservableCollection<OptionData>();
            Cmd_ToggleClick = new DelegateCommand(ToggleClick);
            Cmd_PhoneStateBtnClick = new DelegateCommand(PhoneStateBtnClick);
            Cmd_GoodsSearchClick = new DelegateCommand(GoodsSearchClick);
            Cmd_SearchClick = Cmd_GoodsSearchClick;
            Cmd_DownClick = new DelegateCommand(DownClick);
            Cmd_ASClick = new DelegateCommand(ASClick);
            Cmd_DatePickerClick = new DelegateCommand(DatePickerClick);
            Cmd_ClientTextChange = new DelegateCommand(ClientTextChange);
            Cmd_ClientClick = new DelegateCommand(ClientClick);
            // Formatting and parsing drop the time of day: on any day in March the range runs from
            // the 1st of February to today at midnight, and in January AddMonths goes back into
            // December.
            SelectedDate1 = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
            SelectedDate2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
            // GetClientList fills this list from the request's callback thread, so it is the kind
            // that hands its change notices to the UI thread (the grid binds it).
            SearchClientList = new AsyncObservableCollection<ClientData>();
            SearchClientVisibility = Visibility.Hidden;
            new ClientHandler().GetClientList(InventoryBase.MainBase.User_Info, InventoryBase.ClientList, SearchClientList);
            // StockList must be loaded before the search at the end, because SetHashTable builds
            // stock_status from it.
            StockList = new StockHandler().getStockList();
            // goodsHandler is assigned before GoodsSearchClick is called below, which uses it.
            goodsHandler = new GoodsHandler();
            SearchDeviceList = new ObservableCollection<Model.Product.Phones>();
            // Assigns the backing field directly, so no change notice is raised for this value.
            searchVisibility = Visibility.Hidden;
            GoodsSearchClick("");
        }
        /// <summary>
        /// For example, with options "1" and "3" checked, caps "64" and "128" and no client, it
        /// produces stock_status "in:1, 3" and phone_cap "between:64,128", plus search_at
        /// "between:" with both dates as yyyy-MM-dd joined by a comma. The status ids are joined
        /// with ", " but the ranges use a bare ",". A capacity range is sent only when both bounds
        /// are filled.
        /// </summary>
        private void SetHashTable()
        {
            SearchParameter.Clear();
            String stock_status = "in:";
            String search_at = "between:";
            stock_status = stock_status + String.Join(", ", StockList.Where(stockdata => stockdata.Is_Checked).Select(stockdata => stockdata.Opt_ID).ToArray());
            SearchParameter.Add("stock_status", stock_status);
            if(InventoryBase.SelectedClient != null && !String.IsNullOrEmpty(InventoryBase.SelectedClient.Cus_ID))
            {
                SearchParameter.Add("cus_id",InventoryBase.SelectedClient.Cus_ID);
            }    
            if(!String.IsNullOrEmpty(SearchCap1)&&!String.IsNullOrEmpty(SearchCap2))
            {
                SearchParameter.Add("phone_cap", "between:" + SearchCap1 + "," + SearchCap2);
            }    
            search_at = search_at + SelectedDate1.ToString("yyyy-MM-dd") + "," + SelectedDate2.ToString("yyyy-MM-dd");
            SearchParameter.Add("search_at", search_at);
        }
        public void setSearchDeviceList()
        {
        }
       
        /// <summary>
        /// Replaces the suggestions with the clients whose name starts with the typed text,
        /// ignoring spaces and case; when ClientList is null the previous suggestions stay.
        /// </summary>
        public void setSearchClientList()
        {
            if (InventoryBase.ClientList != null)
            {
                SearchClientList.Clear();
                foreach (ClientData client in InventoryBase.ClientList.Where(item => String.IsNullOrEmpty(SearchClient) || (item.Cus_Name.Replace(" ", "").StartsWith(SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)))) {
                    SearchClientList.Add(client);
                }
            }
                
        }
        #endregion
    }
}
