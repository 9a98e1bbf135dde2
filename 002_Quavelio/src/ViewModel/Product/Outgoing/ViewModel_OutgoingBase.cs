/*
 * Holds the shared state of the outgoing statement screen and builds its search, list and input
 * views, each of which is handed this same instance. OutgoingList carries the loaded statements,
 * and SetUnderValue turns it into quantity, amount and profit totals. Assigning a non-null
 * SelectedOutgoing moves the check mark to that row, adds it to SelectedOutgoingList and calls
 * SetRightList. SetRightList reloads the statement's goods into GoodsList and summarises the
 * non-cancelled ones by model and Gr_text into StatsList, with count and cost subtotals.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Main;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace Quavelio.ViewModel.Product.Outgoing
{
    public class ViewModel_OutgoingBase : Quavelio.Base.ViewModelBase
    {
        private UserControl inputUserControl;

        public UserControl InputUserControl
        {
            get { return inputUserControl; }
            set { SetProperty(ref inputUserControl, value); }
        }
        private UserControl listUserControl;

        public UserControl ListUserControl
        {
            get { return listUserControl; }
            set { SetProperty(ref listUserControl, value); }
        }
        private UserControl searchUserControl;

        public UserControl SearchUserControl
        {
            get { return searchUserControl; }
            set { SetProperty(ref searchUserControl, value); }
        }
        private ViewModel_MainBase mainBase;

        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set { SetProperty(ref mainBase, value); }
        }
        /// <summary>
        /// This is a plain field rather than a notifying property, so replacing the list raises no
        /// change. The constructor starts it empty.
        /// </summary>
        public List<Quavelio.Model.Client.ClientData> ClientList;
        private DateTime selectedDate1;

        public DateTime SelectedDate1
        {
            get { return selectedDate1; }
            set { SetProperty(ref selectedDate1, value); }
        }
        private DateTime selectedDate2;

        public DateTime SelectedDate2
        {
            get { return selectedDate2; }
            set { SetProperty(ref selectedDate2, value); }
        }
        private Quavelio.Model.Client.ClientData selectedClient;

        public Quavelio.Model.Client.ClientData SelectedClient
        {
            get { return selectedClient; }
            set { SetProperty(ref selectedClient, value); }
        }

        private string searchDate;
        public string SearchDate
        {
            get { return searchDate; }
            set { SetProperty(ref searchDate, value); }
        }
        /// <summary>
        /// Refilled in place by SetRightList, so anything bound to it sees the change without a
        /// property notification.
        /// </summary>
        public ObservableCollection<Quavelio.Model.Product.GoodsData> GoodsList { get; } = new ObservableCollection<Model.Product.GoodsData>();

        /// <summary>
        /// SetUnderValue iterates this collection, so it must be non-null before totals are
        /// computed; the constructor creates it.
        /// </summary>
        private ObservableCollection<Quavelio.Model.Bill.OutgoingData> outgoingList = null;
        public ObservableCollection<Quavelio.Model.Bill.OutgoingData> OutgoingList
        {
            get { return outgoingList; }
            set { SetProperty(ref outgoingList, value); }
        }
        /// <summary>
        /// Holds the checked statements. The SelectedOutgoing setter and the list view's check
        /// commands keep it in step with each row's Is_Checked.
        /// </summary>
        private ObservableCollection<Quavelio.Model.Bill.OutgoingData> selectedOutgoingList = null;
        public ObservableCollection<Quavelio.Model.Bill.OutgoingData> SelectedOutgoingList
        {
            get { return selectedOutgoingList; }
            set { SetProperty(ref selectedOutgoingList, value); }
        }
        private Model.Bill.OutgoingData selectedOutgoing;

        public Model.Bill.OutgoingData SelectedOutgoing
        {
            get { return selectedOutgoing; }
            // Unchecks the old row before the swap and checks the new one after, so only the
            // current statement stays marked; SelectedOutgoingList follows the marks.
            set
            {
                if (SelectedOutgoing != null)
                {
                    SelectedOutgoing.Is_Checked = false;
                    SelectedOutgoingList.Remove(SelectedOutgoing);
                }

                SetProperty(ref selectedOutgoing, value);

                // SetRightList reads SelectedOutgoing.Ship_id, so it runs only after the new value
                // is stored.
                if (SelectedOutgoing != null)
                {
                    SetRightList();
                    SelectedOutgoing.Is_Checked = true;
                    // The row may already be in the list from a check-box click, so it is added
                    // only once.
                    if (!SelectedOutgoingList.Contains(SelectedOutgoing))
                        SelectedOutgoingList.Add(SelectedOutgoing);
                }
            }
        }
        private int allCount = 0;

        public int AllCount
        {
            get { return allCount; }
            set { SetProperty(ref allCount, value); }
        }
        private int allOutputCount = 0;

        public int AllOutputCount
        {
            get { return allOutputCount; }
            set { SetProperty(ref allOutputCount, value); }
        }
        private int allGetBackCount = 0;

        public int AllGetBackCount
        {
            get { return allGetBackCount; }
            set { SetProperty(ref allGetBackCount, value); }
        }
        private int allOutgoingCost = 0;

        public int AllOutgoingCost
        {
            get { return allOutgoingCost; }
            set { SetProperty(ref allOutgoingCost, value); }
        }

        private int allProfit = 0;
        public int AllProfit
        {
            get { return allProfit; }
            set { SetProperty(ref allProfit, value); }
        }


        private ObservableCollection<Model.Bill.StatsData> statsList;

        public ObservableCollection<Model.Bill.StatsData> StatsList
        {
            get { return statsList; }
            set { SetProperty(ref statsList, value); }
        }
        /// <summary>
        /// Count and cost over the current statement's non-cancelled goods, rebuilt by
        /// SetRightList.
        /// </summary>
        private int selectedOutgoingCount = 0;

        public int SelectedOutgoingCount
        {
            get { return selectedOutgoingCount; }
            set { SetProperty(ref selectedOutgoingCount, value); }
        }
        private int selectedOutgoingCost = 0;

        public int SelectedOutgoingCost
        {
            get { return selectedOutgoingCost; }
            set { SetProperty(ref selectedOutgoingCost, value); }
        }

        private delegate void AddDelegate();

        public ViewModel_OutgoingBase(ViewModel_MainBase mainbase)
        {
            MainBase = mainbase;

            // The format-and-parse round trip drops the day and time. Run on the 15th of a month,
            // this gives midnight on the 1st of the month before.
            SelectedDate1 = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
            // Today at midnight, by the same round trip.
            SelectedDate2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
            // A placeholder client with only a display name and no ID serves as the initial client
            // choice.
            SelectedClient = new Model.Client.ClientData()
            {
                Cus_Name = "전체",
            };

            // All collections are created before the views below, since each view receives this
            // instance.
            OutgoingList = new ObservableCollection<Model.Bill.OutgoingData>();
            SelectedOutgoingList = new ObservableCollection<Model.Bill.OutgoingData>();
            ClientList = new List<Model.Client.ClientData>();
            StatsList = new ObservableCollection<Model.Bill.StatsData>();


            SearchUserControl = new Quavelio.View.Product.Outgoing.OutgoingSearchView(this);
            ListUserControl = new Quavelio.View.Product.Outgoing.OutgoingListView(this);
            InputUserControl = new Quavelio.View.Product.Outgoing.OutgoingInputView(this);
        }

        /// <summary>
        /// Zeroes and recomputes every total from OutgoingList, and each += raises its own change
        /// notification. A statement with Ship_qty 10, Ship_hold_qty 3, ship total 5000 and receive
        /// total 3800 adds 10, 7, 3, 5000 and 1200 to the five totals in turn.
        /// </summary>
        public void SetUnderValue()
        {
            AllCount = 0;
            AllOutputCount = 0;
            AllGetBackCount = 0;
            AllOutgoingCost = 0;
            AllProfit = 0;
            foreach (Quavelio.Model.Bill.OutgoingData outgoing in OutgoingList)
            {
                AllCount += outgoing.Ship_qty;
                AllOutputCount += outgoing.Ship_qty - outgoing.Ship_hold_qty;
                AllGetBackCount += outgoing.Ship_hold_qty;
                AllOutgoingCost += outgoing.Sum_ship_price_final;
                AllProfit += outgoing.Sum_ship_price_final - outgoing.Sum_recv_price_final;
            }
        }

        /// <summary>
        /// Requires SelectedOutgoing to be non-null, which the setter checks before calling it.
        /// </summary>
        public void SetRightList()
        {
            // getOutgoingGoodsList fills the collection it is given, so clearing first keeps the
            // previous statement's goods out.
            GoodsList.Clear();
            Model.Product.GoodsHandler goodsHandler = new Model.Product.GoodsHandler();
            goodsHandler.getOutgoingGoodsList(MainBase.User_Info, SelectedOutgoing.Ship_id, GoodsList);

            // This deferred query is evaluated in the loop after GoodsList is filled. Cancelled
            // goods stay in GoodsList but are left out of StatsList and both subtotals.
            var delCancel = from goods in GoodsList where !goods.Is_canceled select goods;

            StatsList.Clear();
            this.SelectedOutgoingCount = 0;
            this.SelectedOutgoingCost = 0;

            // Produces one StatsData row per pair of model name and Gr_text, both in ascending
            // order, and Model_no receives the model name key. Three goods of one model, two with
            // Gr_text X and one with Y, give the rows (model, X, 2) and (model, Y, 1).
            foreach (var item in delCancel.GroupBy(g => g.Model_name_kor).OrderBy(o => o.Key).Select(s => new { Model_no = s.Key, group = s }))
            {
                foreach (var item2 in item.group.GroupBy(g => g.Gr_text).OrderBy(o => o.Key).Select(s => new { Gr_text = s.Key, Count = s.Count(), group = s }))
                {
                    Model.Bill.StatsData statsData = new Model.Bill.StatsData();
                    statsData.Model_no = item.Model_no;
                    statsData.Gr_text = item2.Gr_text;
                    statsData.Count = item2.Count;
                    statsData.Cost = 0;
                    foreach (Model.Product.GoodsData goods in item2.group)
                    {
                        statsData.Cost += goods.Ship_price_final;
                        // Overwritten for each item, so the row keeps the Model_id of the group's
                        // last goods.
                        statsData.Model_id = goods.Model_id;
                    }
                    SelectedOutgoingCount += item2.Count;
                    SelectedOutgoingCost += statsData.Cost;
                    StatsList.Add(statsData);
                }
            }
        }
    }
}
