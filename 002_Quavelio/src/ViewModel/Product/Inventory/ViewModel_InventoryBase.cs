/*
 * Holds the shared state of the inventory screen: the goods list, the checked subset, the selected
 * item and client, the option headers and the column totals. The constructor loads the option
 * headers through OptionHandler and then builds the input, search and list views, each given this
 * instance, so all three work on one set of collections. Is_AllChecked keeps each item's
 * Is_Checked flag and SelectedGoodsList in step. The totals change only when SetUnderValue runs,
 * so it must be called again after GoodsList changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Client;
using Quavelio.Model.Product;
using Quavelio.View.Product.Inventory;
using Quavelio.ViewModel.Main;
using Visibility = System.Windows.Visibility;

namespace Quavelio.ViewModel.Product.Inventory
{
    /// <summary>
    /// InventoryBase.xaml에 대한 상호 작용 논리
    /// </summary>
    public class ViewModel_InventoryBase : ViewModelBase
    {
        private UserControl inputUserControl;
        public UserControl InputUserControl
        {
            get => inputUserControl;
            set
            {
                SetProperty(ref inputUserControl, value);
            }
        }

        private UserControl listUserControl;
        public UserControl ListUserControl
        {
            get => listUserControl;
            set
            {
                SetProperty(ref listUserControl, value);
            }
        }


        private UserControl searchUserControl;
        public UserControl SearchUserControl
        {
            get => searchUserControl;
            set
            {
                SetProperty(ref searchUserControl, value);
            }
        }


        private ViewModel_MainBase mainBase;
        public ViewModel_MainBase MainBase
        {
            get => mainBase;
            set
            {
                SetProperty(ref mainBase, value);
            }
        }

        /// <summary>
        /// These are plain public fields, not properties, so assigning a new instance raises no
        /// change notification. Only changes inside OptionNameList are observed, and ClientList is
        /// a plain List that raises no notification even when items are added.
        /// </summary>
        public ObservableCollection<OptionData> OptionNameList;
        public List<ClientData> ClientList;

        private ClientData selectedClient;
        public ClientData SelectedClient
        {
            get => selectedClient;
            set
            {
                SetProperty(ref selectedClient, value);
            }
        }



        public ObservableCollection<GoodsData> goodsList;
        public ObservableCollection<GoodsData> GoodsList
        {
            get => goodsList;
            set
            {
                SetProperty(ref goodsList, value);
            }
        }

        public ObservableCollection<GoodsData> selectedGoodsList;
        public ObservableCollection<GoodsData> SelectedGoodsList
        {
            get => selectedGoodsList;
            set
            {
                SetProperty(ref selectedGoodsList, value);
            }
        }

        private GoodsData selectedGoods = new GoodsData();
        public GoodsData SelectedGoods
        {
            get => selectedGoods;
            set => SetProperty(ref selectedGoods, value);
        }

        private bool is_AllChecked;

        public bool Is_AllChecked
        {
            get => is_AllChecked;

            set
            {
                // The flag is stored first and then pushed to each item. When GoodsList is empty
                // nothing below runs, and SelectedGoodsList is left as it was.
                SetProperty(ref is_AllChecked, value);
                if (GoodsList.Count > 0)
                {
                    // Clearing and rebuilding means that checking all leaves SelectedGoodsList
                    // equal to GoodsList, in the same order and with no duplicates. Unchecking all
                    // leaves it empty.
                    SelectedGoodsList.Clear();
                    foreach (var data in GoodsList)
                    {
                        data.Is_Checked = value;
                        if (value)
                        {
                            SelectedGoodsList.Add(data);
                        }
                    }
                }
            }
        }

        private string searchDate;
        public string SearchDate
        {
            get => searchDate;
            set => SetProperty(ref searchDate, value);
        }

        private int allCount;
        public int AllCount
        {
            get => allCount;
            set => SetProperty(ref allCount, value);
        }

        private int allBaseCost;
        public int AllBaseCost
        {
            get => allBaseCost;
            set => SetProperty(ref allBaseCost, value);
        }

        private int allAdjCost;
        public int AllAdjCost
        {
            get => allAdjCost;
            set => SetProperty(ref allAdjCost, value);
        }

        private int allRealCost;
        public int AllRealCost
        {
            get => allRealCost;
            set => SetProperty(ref allRealCost, value);
        }

        public ViewModel_InventoryBase(ViewModel_MainBase mainbase)
        {
            MainBase = mainbase;
            GoodsList = new AsyncObservableCollection<GoodsData>();
            SelectedGoodsList = new ObservableCollection<GoodsData>();
            ClientList = new List<ClientData>();
            // Starts with a client whose only set field is its name, so SelectedClient is not null
            // before the user picks one.
            SelectedClient = new ClientData {Cus_Name = "전체"};

            OptionNameList = new ObservableCollection<OptionData>();
            var optionhandler = new OptionHandler();
            
            // Header options are loaded before the views are created, so OptionNameList is already
            // filled when each view receives this instance.
            optionhandler.getDeviceOptionHeaderList(MainBase.User_Info, OptionNameList);
            // The views are built last, after MainBase and every collection have been assigned.
            InputUserControl = new InventoryInputView(this);
            SearchUserControl = new InventorySearchView(this);
            ListUserControl = new InventoryListView(this);

        }

        public void SetUnderValue()
        {
            // Each call resets the totals and sums them from scratch, so calling it twice gives
            // the same result. For example, two items with Recv_price_base 1000 and 2500 give
            // AllCount 2 and AllBaseCost 3500. The adjusted and final sums work the same way, in
            // int like the per-item prices.
            AllCount = GoodsList.Count();
            AllBaseCost = 0;
            AllAdjCost = 0;
            AllRealCost = 0;
            foreach (var data in GoodsList)
            {
                AllBaseCost += data.Recv_price_base;
                AllAdjCost += data.Recv_price_adj;
                AllRealCost += data.Recv_price_final;
            }
        }

    }
}
