/*
 * Holds the shared state of the receiving screen: the search date range and client, the statements
 * found with their footer totals, and the goods and per-model statistics of the chosen statement.
 * The search, list and input view models all get this instance and read or write its collections
 * directly. A search fills IncomingList and then calls SetUnderValue. Choosing a statement through
 * SelectedIncoming marks it checked, adds it to SelectedIncomingList and calls SetRightList, which
 * reloads GoodsList and rebuilds StatsList with its count and cost sums.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quavelio.Base;
using Quavelio.Model.Bill;
using Quavelio.Model.Client;
using Quavelio.Model.Product;
using Quavelio.ViewModel.Main;
using Quavelio.View.Product.Incoming;

namespace Quavelio.ViewModel.Product.Incoming
{
    public class ViewModel_IncomingBase : ViewModelBase
    {
        #region Field
        private System.Windows.Controls.UserControl inputUserControl;
        private System.Windows.Controls.UserControl listUserControl;
        private System.Windows.Controls.UserControl searchUserControl;
        private ViewModel_MainBase mainBase;
        /// <summary>
        /// Handed by the search view model to GetClientListSync and used by setSearchClientList as
        /// the source for client suggestions; it is a public field, so assigning it raises no
        /// change notice.
        /// </summary>
        public List<ClientData> ClientList;
        private DateTime selectedDate1;
        private DateTime selectedDate2;
        private ClientData selectedClient;
        private string searchDate;
        private ObservableCollection<IncomingData> incomingList;
        private ObservableCollection<IncomingData> selectedIncomingList;
        private IncomingData selectedIncoming;
        private int allCount;
        private int allInputCount;
        private int allSendBackCount;
        private int allBaseCost;
        private int allIncomingCost;
        public List<IncomingData> HoldIncomingList = new List<IncomingData>();
        /// <summary>
        /// Get-only, and SetRightList clears and refills it in place, so bindings keep the same
        /// collection; the list view's Excel export reads it, so it holds the goods of the
        /// statement last chosen through SelectedIncoming.
        /// </summary>
        public ObservableCollection<GoodsData> GoodsList { get; } = new ObservableCollection<GoodsData>();

        private ObservableCollection<StatsData> statsList;
        private int selectedIncomingCount;
        private int selectedIncomingCost;

        #endregion

        #region Property
        public System.Windows.Controls.UserControl InputUserControl
        {
            get { return this.inputUserControl; }
            set { this.SetProperty(ref this.inputUserControl, value, "InputUserControl"); }
        }
        public System.Windows.Controls.UserControl ListUserControl
        {
            get { return this.listUserControl; }
            set { this.SetProperty(ref this.listUserControl, value, "ListUserControl"); }
        }
        public System.Windows.Controls.UserControl SearchUserControl
        {
            get { return this.searchUserControl; }
            set { this.SetProperty(ref this.searchUserControl, value, "SearchUserControl"); }
        }
        public ViewModel_MainBase MainBase
        {
            get { return this.mainBase; }
            set { this.SetProperty(ref this.mainBase, value, "MainBase"); }
        }
        public DateTime SelectedDate1
        {
            get { return this.selectedDate1; }
            set { this.SetProperty(ref this.selectedDate1, value, "SelectedDate1"); }
        }
        public DateTime SelectedDate2
        {
            get { return this.selectedDate2; }
            set { this.SetProperty(ref this.selectedDate2, value, "SelectedDate2"); }
        }
        public ClientData SelectedClient
        {
            get { return this.selectedClient; }
            set { this.SetProperty(ref this.selectedClient, value, "SelectedClient"); }
        }
        public string SearchDate
        {
            get { return this.searchDate; }
            set { this.SetProperty(ref this.searchDate, value, "SearchDate"); }
        }
        public ObservableCollection<IncomingData> IncomingList
        {
            get { return this.incomingList; }
            set { this.SetProperty(ref this.incomingList, value, "IncomingList"); }
        }
        public ObservableCollection<IncomingData> SelectedIncomingList
        {
            get { return this.selectedIncomingList; }
            set { this.SetProperty(ref this.selectedIncomingList, value, "SelectedIncomingList"); }
        }
        public IncomingData SelectedIncoming
        {
            get { return this.selectedIncoming; }
            set
            {
                // Clear the check mark on the old statement before replacing it, so only one row
                // ever shows as checked; SelectedIncomingList follows the marks.
                if (this.SelectedIncoming != null)
                {
                    this.SelectedIncoming.Is_Checked = false;
                    this.SelectedIncomingList.Remove(this.SelectedIncoming);
                }

                this.SetProperty(ref this.selectedIncoming, value, "SelectedIncoming");

                if (this.SelectedIncoming != null)
                {
                    this.SelectedIncoming.Is_Checked = true;
                    if (!this.SelectedIncomingList.Contains(this.SelectedIncoming))
                        this.SelectedIncomingList.Add(this.SelectedIncoming);
                    // SetRightList reads SelectedIncoming.Recv_id, so it runs only for a non-null
                    // choice; setting null clears the mark and the list entry but leaves GoodsList
                    // and StatsList as they were.
                    this.SetRightList();
                }
            }
        }
        public int AllCount
        {
            get { return this.allCount; }
            set { this.SetProperty(ref this.allCount, value, "AllCount"); }
        }
        public int AllInputCount
        {
            get { return this.allInputCount; }
            set { this.SetProperty(ref this.allInputCount, value, "AllInputCount"); }
        }
        public int AllSendBackCount
        {
            get { return this.allSendBackCount; }
            set { this.SetProperty(ref this.allSendBackCount, value, "AllSendBackCount"); }
        }
        public int AllBaseCost
        {
            get { return this.allBaseCost; }
            set { this.SetProperty(ref this.allBaseCost, value, "AllBaseCost"); }
        }
        public int AllIncomingCost
        {
            get { return this.allIncomingCost; }
            set { this.SetProperty(ref this.allIncomingCost, value, "AllIncomingCost"); }
        }
        public ObservableCollection<StatsData> StatsList
        {
            get { return this.statsList; }
            set { this.SetProperty(ref this.statsList, value, "StatsList"); }
        }
        public int SelectedIncomingCount
        {
            get { return this.selectedIncomingCount; }
            set { this.SetProperty(ref this.selectedIncomingCount, value, "SelectedIncomingCount"); }
        }
        public int SelectedIncomingCost
        {
            get { return this.selectedIncomingCost; }
            set { this.SetProperty(ref this.selectedIncomingCost, value, "SelectedIncomingCost"); }
        }
        #endregion

        /// <summary>
        /// SelectedClient starts as an empty, non-null ClientData so that SearchIncomingList's null
        /// check lets a search run before any client is picked.
        /// </summary>
        public ViewModel_IncomingBase(ViewModel_MainBase mainbase)
        {
            this.MainBase = mainbase;

            // Formatting to day 01 and parsing back gives midnight of the first day of the
            // previous month: any day of month 3 becomes day 1 of month 2, and a January date goes
            // to December of the year before, since AddMonths runs first.
            this.SelectedDate1 = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
            // The format-and-parse round trip drops the time of day, leaving today at midnight.
            this.SelectedDate2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));

            this.IncomingList = new ObservableCollection<IncomingData>();
            this.SelectedIncomingList = new ObservableCollection<IncomingData>();
            this.ClientList = new List<ClientData>();
            this.SelectedClient = new ClientData();

            this.StatsList = new ObservableCollection<StatsData>();

            // The views get this instance as the last step, after every collection they may bind
            // to has been created.
            this.SearchUserControl = new IncomingSearchView(this);
            this.ListUserControl = new IncomingListView(this);
            this.InputUserControl = new IncomingInputView(this);
        }
        private delegate void AddDelegate();
        /// <summary>
        /// Recomputes the footer totals from zero over IncomingList, so it must run after each
        /// search refills that list; an empty list leaves all five at 0. Rows with Recv_qty 10 and
        /// Recv_hold_qty 2, plus Recv_qty 5 and hold 0, give AllCount 15, AllSendBackCount 2 and
        /// AllInputCount 13.
        /// </summary>
        public void SetUnderValue()
        {
            this.AllCount = 0;
            this.AllInputCount = 0;
            this.AllSendBackCount = 0;
            this.AllBaseCost = 0;
            this.AllIncomingCost = 0;

            foreach (IncomingData incoming in this.IncomingList)
            {
                this.AllCount += incoming.Recv_qty;
                this.AllInputCount = this.AllInputCount + incoming.Recv_qty - incoming.Recv_hold_qty;
                this.AllSendBackCount += incoming.Recv_hold_qty;
                this.AllBaseCost += incoming.Sum_recv_price_base;
                this.AllIncomingCost += incoming.Valid_amt;
            }

        }
        /// <summary>
        /// Needs a non-null SelectedIncoming: GoodsList is cleared and refilled from GoodsHandler
        /// by that statement's Recv_id, then StatsList gets one row per pair of model name and
        /// Gr_text among the goods that are not canceled.
        /// </summary>
        public void SetRightList()
        {
            this.GoodsList.Clear();
            // Declared before GoodsList is refilled, but LINQ runs the query only when
            // groupByItems is enumerated below, so it filters the newly loaded goods, not the
            // cleared ones.
            var NoCanceledList = from goods in GoodsList
                                 where goods.Is_canceled == false
                                 select goods;

            new GoodsHandler().getIncomingGoodsList(this.MainBase.User_Info, this.SelectedIncoming.Recv_id, this.GoodsList);

            this.StatsList.Clear();
            this.SelectedIncomingCount = 0;
            this.SelectedIncomingCost = 0;

            // Outer groups are keyed by Model_name_kor in key order; the key is carried as
            // Model_no, which StatsData stores.
            var groupByItems =
                    from item in NoCanceledList
                    group item by item.Model_name_kor into item
                    orderby item.Key
                    select new { Model_no = item.Key, @group = item };

            foreach (var i in groupByItems)
            {
                var groupByItems2 =
                    from item in i.@group
                    group item by item.Gr_text into item
                    orderby item.Key
                    select new { Gr_text = item.Key, Count = item.Count(), @group = item };

                foreach (var j in groupByItems2)
                {
                    StatsData statsData = new StatsData();

                    statsData.Model_no = i.Model_no;
                    statsData.Gr_text = j.Gr_text;
                    statsData.Count = j.Count;
                    statsData.Cost = 0;

                    // Cost sums Recv_price_final over the group, and Model_id ends as that of the
                    // group's last item; two goods of one model and Gr_text priced 100 and 200
                    // give Count 2 and Cost 300.
                    foreach (var k in j.group)
                    {
                        statsData.Cost += k.Recv_price_final;
                        statsData.Model_id = k.Model_id;
                    }

                    // After the loops these equal the sums of StatsList's Count and Cost; canceled
                    // goods stay in GoodsList but are counted in neither.
                    this.SelectedIncomingCount += j.Count;
                    this.SelectedIncomingCost += statsData.Cost;

                    this.StatsList.Add(statsData);
                }
            }
        }
    }
}
