/*
 * Drives the search panel: a client box that filters the loaded clients as the user types, and a
 * search that loads statements for the date range and chosen client into
 * IncomingBase.IncomingList. The constructor loads the client list, hides the suggestion grid and
 * runs a first search. Each search recomputes the footer totals and, when MainBase.Bill_id names a
 * statement in the results, selects it once, which through the SelectedIncoming setter loads its
 * goods and stats.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Client;
using System.Windows.Controls;
using System.Windows;
using Quavelio.View.Product.Incoming;

namespace Quavelio.ViewModel.Product.Incoming
{
    public class ViewModel_IncomingSearchView : ViewModelBase
    {
        #region Field
        private ViewModel_IncomingBase incomingBase;
        private ObservableCollection<ClientData> searchClientList;
        private string searchClient;
        private System.Windows.Visibility searchClientVisibility;
        #endregion

        #region Property
        public ViewModel_IncomingBase IncomingBase
        {
            get { return this.incomingBase; }
            set { this.SetProperty(ref this.incomingBase, value, "IncomingBase"); }
        }
        #region 거래처 검색

        public ObservableCollection<ClientData> SearchClientList
        {
            get { return this.searchClientList; }
            set { this.SetProperty(ref this.searchClientList, value, "SearchClientList"); }
        }
        public string SearchClient
        {
            get { return this.searchClient; }
            set { this.SetProperty(ref this.searchClient, value, "SearchClient"); }
        }
        public System.Windows.Visibility SearchClientVisibility
        {
            get { return this.searchClientVisibility; }
            set { this.SetProperty(ref this.searchClientVisibility, value, "SearchClientVisibility"); }
        }
        #endregion
        #endregion

        public ViewModel_IncomingSearchView(ViewModel_IncomingBase incomingbase)
        {
            this.IncomingBase = incomingbase;

            this.Cmd_SearchClick = new DelegateCommand(this.SearchClick);
            this.Cmd_DatePickerClick = new DelegateCommand(this.DatePickerClick);

            this.Cmd_ClientTextChange = new DelegateCommand(this.ClientTextChange);
            this.Cmd_ClientClick = new DelegateCommand(this.ClientClick);
            this.Cmd_DownClick = new DelegateCommand(this.DownClick);

            this.SearchClientList = new ObservableCollection<ClientData>();
            this.SearchClientVisibility = Visibility.Hidden;
            // IncomingBase.ClientList is the source setSearchClientList filters, while
            // SearchClientList is what the suggestion grid shows.
            new ClientHandler().GetClientListSync(this.IncomingBase.MainBase.User_Info, this.IncomingBase.ClientList, this.SearchClientList);

            this.SearchIncomingList();   
        }

        public DelegateCommand Cmd_SearchClick { get; set; }
        public DelegateCommand Cmd_DatePickerClick { get; set; }
        public DelegateCommand Cmd_ClientTextChange { get; set; }
        public DelegateCommand Cmd_ClientClick { get; set; }
        public DelegateCommand Cmd_DownClick { get; set; }

        /// <summary>
        /// Clears the checked list and the per-statement stats first, so neither still refers to
        /// the previous result once the new one arrives.
        /// </summary>
        private void SearchClick(object parameter)
        {
            this.IncomingBase.SelectedIncomingList.Clear();
            this.IncomingBase.StatsList.Clear();
            this.IncomingBase.SelectedIncomingCount = 0;
            this.IncomingBase.SelectedIncomingCost = 0;
            this.SearchIncomingList();
        }
        private void DatePickerClick(object parameter)
        {
            ((DatePicker)parameter).IsDropDownOpen = true;
        }
        /// <summary>
        /// Any typing swaps the chosen client for an empty one, so a search run before a suggestion
        /// is picked no longer uses the earlier client's id; the grid shows only while text is
        /// present.
        /// </summary>
        private void ClientTextChange(object parameter)
        {
            this.IncomingBase.SelectedClient = new ClientData();

            if (string.IsNullOrEmpty(this.SearchClient))
            {
                this.SearchClientVisibility = Visibility.Hidden;
            }
            else
            {
                this.setSearchClientList();
                this.SearchClientVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Expects SelectedClient to be the clicked suggestion already; copies its name into the
        /// box, then swaps in the matching instance from SearchClientList by Cus_ID and hides the
        /// grid. With no suggestions it does nothing.
        /// </summary>
        private void ClientClick(object parameter)
        {
            if (this.SearchClientList.Count > 0)
            {
                string cus_id = this.IncomingBase.SelectedClient.Cus_ID;
                this.SearchClient = this.IncomingBase.SelectedClient.Cus_Name;

                foreach (ClientData Client in this.SearchClientList)
                {
                    if (Client.Cus_ID.Equals(cus_id))
                    {
                        this.IncomingBase.SelectedClient = Client;
                        break;
                    }
                }
                this.SearchClientVisibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Selects the first suggestion and moves keyboard focus from its grid row to the next
        /// element; with no suggestions it does nothing.
        /// </summary>
        private void DownClick(object parameter)
        {
            IncomingSearchView view = parameter as IncomingSearchView;

            if (this.SearchClientList.Count > 0)
            {
                this.IncomingBase.SelectedClient = this.SearchClientList[0];
                ((DataGridRow)view.ClientList.ItemContainerGenerator.ContainerFromIndex(0)).MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            }
        }
        /// <summary>
        /// The range goes to the handler as two yyyy-MM-dd dates joined by a comma, along with the
        /// client's Cus_ID and IncomingList to fill; with a null SelectedClient no query runs.
        /// </summary>
        public void SearchIncomingList()
        {
            if (this.IncomingBase.SelectedClient != null)
            {
                new Model.Bill.IncomingHandler().getIncomingList(this.IncomingBase.MainBase.User_Info, this.IncomingBase.SelectedDate1.ToString("yyyy-MM-dd") + "," + this.IncomingBase.SelectedDate2.ToString("yyyy-MM-dd"), this.IncomingBase.SelectedClient.Cus_ID, string.Empty, this.IncomingBase.IncomingList);
            }
            // Totals are recomputed even when no query ran, from whatever IncomingList holds.
            this.IncomingBase.SetUnderValue();
            this.IncomingBase.SearchDate = this.IncomingBase.SelectedDate1.ToString("yyyy-MM-dd") + " ~ " + this.IncomingBase.SelectedDate2.ToString("yyyy-MM-dd");

            // Bill_id is cleared only on a match, so the next search does not reselect it; when no
            // row matches it stays as it is.
            if (!string.IsNullOrEmpty(this.IncomingBase.MainBase.Bill_id))
            {
                foreach (Model.Bill.IncomingData incoming in this.IncomingBase.IncomingList)
                {
                    if (incoming.Recv_id.Equals(this.IncomingBase.MainBase.Bill_id))
                    {
                        this.IncomingBase.SelectedIncoming = incoming;
                        this.IncomingBase.MainBase.Bill_id = string.Empty;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the suggestions from IncomingBase.ClientList by a prefix match that ignores
        /// spaces and case: typing "ab c" is compared as "abc" and matches a name "A Bcd", compared
        /// as "ABcd". Empty text matches every client, and nothing changes when ClientList is null.
        /// </summary>
        public void setSearchClientList()
        {
            if (this.IncomingBase.ClientList != null)
            {
                this.SearchClientList.Clear();

                IEnumerable<ClientData> FindClient = from item in this.IncomingBase.ClientList
                                                     where string.IsNullOrEmpty(SearchClient) || item.Cus_Name.Replace(" ", "").StartsWith(SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) == true
                                                     select item;

                foreach (ClientData Client in FindClient)
                {
                    this.SearchClientList.Add(Client);
                }
            }
        }
    }
}
