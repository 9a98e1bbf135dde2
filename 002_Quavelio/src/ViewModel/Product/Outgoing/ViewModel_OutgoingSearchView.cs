/*
 * Drives the search panel of the outgoing screen: a date range, a client box with a type-ahead
 * list, and a search that reloads OutgoingBase.OutgoingList. The constructor loads the clients
 * into OutgoingBase.ClientList and SearchClientList, then runs one search so the list is filled
 * when the screen opens. Typing resets the selected client and filters the suggestions by name
 * prefix, and clicking a row or pressing down picks a client. SearchOutgoingList refreshes the
 * totals and the date label, and selects a bill named in MainBase.Bill_id once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Bill;
using Quavelio.Model.Client;
using Quavelio.View.Product.Outgoing;
using Visibility = System.Windows.Visibility;

namespace Quavelio.ViewModel.Product.Outgoing
{
    /// <summary>
    /// OutgoingSearchView.xaml에 대한 상호 작용 논리
    /// </summary>
    public class ViewModel_OutgoingSearchView : ViewModelBase
    {
        private ViewModel_OutgoingBase outgoingBase;
        public ViewModel_OutgoingBase OutgoingBase
        {
            get => outgoingBase; 
            set => SetProperty(ref outgoingBase, value);
        }

        /// <summary>
        /// The filtered suggestions shown under the client box. setSearchClientList rebuilds this
        /// collection in place rather than replacing it.
        /// </summary>
        private ObservableCollection<ClientData> searchClientList;
        public ObservableCollection<ClientData> SearchClientList
        {
            get => searchClientList; 
            set => SetProperty(ref searchClientList, value);
        }

        private string searchClient;
        public string SearchClient
        {
            get => searchClient;
            set => SetProperty(ref searchClient, value);
        }

        private Visibility searchClientVisibility;
        public Visibility SearchClientVisibility
        {
            get => searchClientVisibility; 
            set => SetProperty(ref searchClientVisibility, value);
        }

        public DelegateCommand Cmd_SearchClick { get; set; }
        public DelegateCommand Cmd_DatePickerClick { get; set; }
        public DelegateCommand Cmd_ClientTextChange { get; set; }
        public DelegateCommand Cmd_ClientClick { get; set; }
        public DelegateCommand Cmd_DownClick { get; set; }


        private void SearchClick(object parameter)
        {
            // Selections and stats from the previous result are cleared before the reload, so they
            // do not refer to rows of the old list.
            OutgoingBase.SelectedOutgoingList.Clear();
            OutgoingBase.StatsList.Clear();
            OutgoingBase.SelectedOutgoingCount = 0;
            OutgoingBase.SelectedOutgoingCost = 0;
            SearchOutgoingList();
        }

        private void DatePickerClick(object parameter)
        {
            // The command parameter is the DatePicker itself, and clicking opens its drop-down.
            var datepicker = parameter as DatePicker;
            datepicker.IsDropDownOpen = true;
        }

        private void ClientTextChange(object parameter)
        {
            // Any edit to the text drops the chosen client, so a search after typing uses a blank
            // ClientData rather than the last pick. An empty box also hides the suggestions.
            OutgoingBase.SelectedClient = new ClientData();
            if (string.IsNullOrEmpty(SearchClient))
            {
                SearchClientVisibility = Visibility.Hidden;
                return;
            }
            setSearchClientList();
            SearchClientVisibility = Visibility.Visible;
        
        }

        private void ClientClick(object parameter)
        {
            if (SearchClientList.Count > 0)
            {
                // Takes the current SelectedClient's id and name, puts the name in the box, then
                // swaps in the matching instance from SearchClientList. If nothing matches, the
                // current object stays selected.
                var cus_id = OutgoingBase.SelectedClient.Cus_ID;
                SearchClient = OutgoingBase.SelectedClient.Cus_Name;

                foreach (var data in SearchClientList)
                {
                    if (data.Cus_ID.Equals(cus_id))
                    {
                        OutgoingBase.SelectedClient = data;
                        break;
                    }
                }
                SearchClientVisibility = Visibility.Hidden;
            }
        }

        private void DownClick(object parameter)
        {
            var view = parameter as OutgoingSearchView;
            if(SearchClientList.Count > 0)
            {
                // Selects the first suggestion and moves keyboard focus on from the first row's
                // container.
                OutgoingBase.SelectedClient = SearchClientList[0];
                var row0 = view.ClientList.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                row0.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
            

        //생성자 정의
        public ViewModel_OutgoingSearchView(ViewModel_OutgoingBase outgoingbase)
        {
            OutgoingBase = outgoingbase;

            Cmd_SearchClick = new DelegateCommand(SearchClick);
            Cmd_DatePickerClick = new DelegateCommand(DatePickerClick);
            Cmd_ClientTextChange = new DelegateCommand(ClientTextChange);
            Cmd_ClientClick = new DelegateCommand(ClientClick);
            Cmd_DownClick = new DelegateCommand(DownClick);

            SearchClientList = new ObservableCollection<ClientData>();
            SearchClientVisibility = Visibility.Hidden;


            var clientHandler = new ClientHandler();
            // Loaded synchronously, so the search below runs only after the client lists are
            // filled.
            clientHandler.GetClientListSync(OutgoingBase.MainBase.User_Info, OutgoingBase.ClientList, SearchClientList);

            SearchOutgoingList();
        }

        public void SearchOutgoingList()
        {

            // With no selected client the list is not reloaded, but the totals and the date label
            // below are still recomputed from the current list.
            if (OutgoingBase.SelectedClient != null)
            {
                var outgoinghandler = new OutgoingHandler();
                // The range is sent as two yyyy-MM-dd dates joined by a comma.
                outgoinghandler.getOutgoingList(OutgoingBase.MainBase.User_Info, OutgoingBase.SelectedDate1.ToString("yyyy-MM-dd") + "," + OutgoingBase.SelectedDate2.ToString("yyyy-MM-dd"), OutgoingBase.SelectedClient.Cus_ID, string.Empty, OutgoingBase.OutgoingList);
            }
           
            OutgoingBase.SetUnderValue();

            OutgoingBase.SearchDate = OutgoingBase.SelectedDate1.ToString("yyyy-MM-dd") + " ~ " + OutgoingBase.SelectedDate2.ToString("yyyy-MM-dd");

            // Bill_id works as a one-time request: the matching bill is selected and the id is
            // cleared, so later searches do not select it again. If no bill matches, the id stays
            // set for the next search.
            if (!string.IsNullOrEmpty(OutgoingBase.MainBase.Bill_id))
            {
                foreach (var data in OutgoingBase.OutgoingList)
                {
                    if (data.Ship_id.Equals(OutgoingBase.MainBase.Bill_id))
                    {
                        OutgoingBase.SelectedOutgoing = data;
                        OutgoingBase.MainBase.Bill_id = string.Empty;
                        break;
                    }
                }
            }

        }

        public void setSearchClientList()
        {
            if(OutgoingBase.ClientList != null)
            {
                SearchClientList.Clear();
                // A prefix match that ignores spaces and case on both sides. For example, typing
                // "ab c" matches a client named "Abc Trading", because "AbcTrading" starts with
                // "abc". An empty SearchClient keeps every client.
                foreach (var data in OutgoingBase.ClientList.Where(item => string.IsNullOrEmpty(SearchClient) || item.Cus_Name.Replace(" ", "").StartsWith(SearchClient.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)))
                {
                    SearchClientList.Add(data);
                }
            }
            
        }


    }
}
