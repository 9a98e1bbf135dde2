/*
 * Holds the shared state of the client settings screen: the displayed client list, the full loaded
 * list, the selected client and a second ClientData built from it, edit-mode flags, search text
 * and the input panel brush. The constructor stores the main view model, creates the displayed
 * list, then builds the list, input and search views, passing this instance to each. The list,
 * input and search view models in this folder take this instance and change these properties
 * directly. Assigning SelectedClient fetches details for a saved client, rebuilds
 * OriginSelectedClient and returns the screen to read-only.
 */
using System.Collections.Generic;
using Quavelio.Base;
using System.Collections.ObjectModel;
using Quavelio.Model.Client;
using Quavelio.Model.Login;
using System.Windows.Controls;
using Quavelio.View.Setting.Client;
using System.Windows.Media;
using System.Windows;
using Quavelio.Common;
using Quavelio.Model.Product;
using Quavelio.ViewModel.Main;

namespace Quavelio.ViewModel.Setting.Client
{
    public class ViewModel_ClientBase : ViewModelBase
	{
        // 컬럼 범위
        private int colSpan = 1;

        #region - 사용자 컨트롤 Property -

        // 입력 사용자 컨트롤
        private UserControl inputUserControl;

        // 리스트 사용자 컨트롤
        private UserControl listUserControl;

        // 검색 사용자 컨트롤
        private UserControl searchUserControl;

        #endregion

        #region - MainBase Property -

        // MainBase
        private ViewModel_MainBase mainBase;

        #endregion

        #region - Client Data Property -

        // 거래처 리스트
        private ObservableCollection<ClientData> clientList;

        /// <summary>
        /// Full client list as loaded; searches filter from it into ClientList. It stays null until
        /// ViewModel_ClientListView's constructor assigns it.
        /// </summary>
        public List<ClientData> OriginClientList { get; set; }

        // 선택된 거래처 정보
        private ClientData selectedClient = new ClientData();

        // 선택된 거래처의 원본 정보 담기
        private ClientData originSelectedClient;

        // Input View에 입력이 가능한지 구분하는 변수
        private bool isEditable = false;

        // 신규버튼
        private Visibility newGroup = Visibility.Hidden;

        // 저장버튼
        private Visibility saveGroup = Visibility.Hidden;

        #endregion

        #region - Search View Property -

        // Search Result 표시 여부
        private Visibility searchResult = Visibility.Collapsed;

        // Search 입력 값
        private string searchText = string.Empty;

        // Search Text 
        private string lastSearchText = string.Empty;
        #endregion

        #region - UI Property -

        // Input View 배경색
        private SolidColorBrush inputBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

        #endregion

        // 업종 리스트
        private ObservableCollection<OptionData> clientCategoryList = new ObservableCollection<OptionData>();

        #region - Getter, Setter -

        public int ColSpan
        {
            get { return colSpan; }
            set { SetProperty(ref colSpan, value); }
        }

        // 입력 사용자 컨트롤
        public UserControl InputUserControl
        {
            get { return inputUserControl; }
            set { SetProperty(ref inputUserControl, value); }
        }

        // 리스트 사용자 컨트롤
        public UserControl ListUserControl
        {
            get { return listUserControl; }
            set { SetProperty(ref listUserControl, value); }
        }

        // 서치 사용자 컨트롤
        public UserControl SearchUserControl
        {
            get { return searchUserControl; }
            set { SetProperty(ref searchUserControl, value); }
        }

        // MainBase
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set { SetProperty(ref mainBase, value); }
        }

        // 거래처 리스트
        public ObservableCollection<ClientData> ClientList
        {
            get { return clientList; }
            set { SetProperty(ref clientList, value); }
        }

        // 선택된 거래처 정보
        public ClientData SelectedClient
        {
            get { return selectedClient; }
            set
            {
                // The field is stored first, so the reads of SelectedClient below see the new
                // value.
                SetProperty(ref selectedClient, value);
                // A null selection skips the detail query and leaves OriginSelectedClient as it
                // was; SetSelectedClient clears that separately.
                if (SelectedClient != null)
                {
                    // 거래처 ID가 없는 경우(거래처 신규 등록)를 제외하고는 DB에 쿼리 요청
                    if (!string.IsNullOrEmpty(SelectedClient.Cus_ID))
                    {
                        // A client with an empty Cus_ID, such as the blank one made by the New
                        // command, skips the server query. MainBase must already be set here.
                        new ClientHandler().GetClientDetail(MainBase.User_Info, SelectedClient);
                    }
                    // Built after the detail call, so it is made from the client as it stands
                    // after that call. It is a separate instance, and the save and replace
                    // commands send this object, not the list item.
                    OriginSelectedClient = new ClientData(value);
                }
                // Any change of selection, including to null, leaves edit mode. Code that enters
                // edit mode for a new selection must therefore set these flags after assigning
                // SelectedClient.
                NewGroup = System.Windows.Visibility.Hidden;
                SaveGroup = System.Windows.Visibility.Hidden;
                IsEditable = false;
                InputBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
            }
        }

        // 선택된 거래처의 원본 정보 담기
        public ClientData OriginSelectedClient
        {
            get { return originSelectedClient; }
            set { SetProperty(ref originSelectedClient, value); }
        }

        // Input View에 입력이 가능한지 구분하는 변수
        public bool IsEditable
        {
            get { return isEditable; }
            set { SetProperty(ref isEditable, value); }
        }

        // 신규버튼
        public Visibility NewGroup
        {
            get { return newGroup; }
            set { SetProperty(ref newGroup, value); }
        }
        
        // 저장버튼
        public Visibility SaveGroup
        {
            get { return saveGroup; }
            set { SetProperty(ref saveGroup, value); }
        }

        // Search Result List 표시 여부
        public Visibility SearchResult
        {
            get { return searchResult; }
            set { SetProperty(ref searchResult, value); }
        }

        // Search 입력 값
        public string SearchText
        {
            get { return searchText; }
            set { SetProperty(ref searchText, value); }
        }

        // 검색결과 텍스트
        public string LastSearchText
        {
            get { return lastSearchText; }
            set { SetProperty(ref lastSearchText, value); }
        }

        // Input View 배경색
        public SolidColorBrush InputBackground
        {
            get { return inputBackground; }
            set { SetProperty(ref inputBackground, value); }
        }

        // 업종 리스트
        public ObservableCollection<OptionData> ClientCategoryList
        {
            get { return clientCategoryList; }
            set { SetProperty(ref clientCategoryList, value); }
        }
        #endregion

        /// <summary>
        /// MainBase and ClientList are set before the views are created, because each view receives
        /// this instance.
        /// </summary>
        public ViewModel_ClientBase(ViewModel_MainBase mainbase)
        {
            this.MainBase = mainbase;

            // Client 정보
            ClientList = new AsyncObservableCollection<ClientData>();

            // Client Control
            this.ListUserControl = new ClientListView(this);
            this.InputUserControl = new ClientInputView(this);
            this.SearchUserControl = new ClientSearchView(this);
        }

        // 거래처 정보 셋팅
        public void SetSelectedClient()
        {
            // Selects the first displayed client, which runs the SelectedClient setter with its
            // detail query and reset of the edit state.
            if (ClientList.Count > 0)
            {
                SelectedClient = ClientList[0];
            }
            else
            {
                SelectedClient = null;
                // Needed because assigning null to SelectedClient does not touch
                // OriginSelectedClient.
                OriginSelectedClient = null;
            }
        }
    }
}
