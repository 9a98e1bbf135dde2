/*
 * Filters the shared client list by the search text and the chosen search field. The filter always
 * reads from ClientBase.OriginClientList, so each search starts from the full loaded list rather
 * than from the previous result. Matching clients replace the contents of ClientBase.ClientList,
 * and the result panel is shown only when there is search text.
 */
using Quavelio.Base;
using System.Linq;
using System.Windows;
using Quavelio.Model.Setting;
using Quavelio.Model.Client;
using Quavelio.Model.Login;
using Quavelio.Common;

namespace Quavelio.ViewModel.Setting.Client
{
	public class ViewModel_ClientSearchView : ViewModelBase
	{
        // ClientBase
        private ViewModel_ClientBase clientBase;

        // 검색리스트
        private ClientSearchDataList searchList;

        // 선택된 검색 옵션
        private ClientSearchData selectedSearch;

        #region - Getter, Setter -
        // ClientBase
        public ViewModel_ClientBase ClientBase
        {
            get { return clientBase; }
            set { SetProperty(ref clientBase, value); }
        }

        // 검색리스트
        public ClientSearchDataList SearchList
        {
            get { return searchList; }
            set { SetProperty(ref searchList, value); }
        }

        // 선택된 검색 옵션
        public ClientSearchData SelectedSearch
        {
            get { return selectedSearch; }
            set { SetProperty(ref selectedSearch, value); }
        }

        // 검색버튼 클릭
        public DelegateCommand Cmd_SearchClick { get; set; }
        #endregion

        // 검색버튼 클릭
		private void SearchClick(object parameter)
		{
            // 검색어가 없을때는 검색 리스트를 닫는다.
            if (string.IsNullOrEmpty(ClientBase.SearchText))
            {
                ClientBase.SearchResult = Visibility.Collapsed;
            }
            else
            {
                ClientBase.SearchResult = Visibility.Visible;
            }

            // 선택된 SearchData에 따라 검색 필터를 다르게한다.
            // 0:거래처담당자, 1:거래처명, 2:지역, 3:전화번호
            var query = from clientdata in ClientBase.OriginClientList
                        where 
                        SelectedSearch.Search_ID == 0 ? clientdata.Cus_Manager.Replace(" ","").Contains(ClientBase.SearchText.Replace(" ", "")) :
                        SelectedSearch.Search_ID == 1 ? clientdata.Cus_Name.Replace(" ", "").Contains(ClientBase.SearchText.Replace(" ", "")) :
                        SelectedSearch.Search_ID == 2 ? clientdata.Cus_Area.Replace(" ", "").Contains(ClientBase.SearchText.Replace(" ", "")) :
                        SelectedSearch.Search_ID == 3 ? clientdata.Cus_Contact1.Replace(" ", "").Contains(ClientBase.SearchText.Replace(" ", "")) :
                        true
                        select clientdata;
            
            // 출력되었던 리스트 클리어, query에 해당하는 항목만 다시 set
            ClientBase.ClientList.Clear();
            foreach (ClientData client in query)
            {
                ClientBase.ClientList.Add(client);
            }

            // 검색결과 출력
            ClientBase.LastSearchText = ClientBase.SearchText;
        }

        // 생성자
        public ViewModel_ClientSearchView(ViewModel_ClientBase clientbase)
        {
            this.ClientBase = clientbase;
            Cmd_SearchClick = new DelegateCommand(new System.Action<object>(SearchClick));
            // SearchList must hold at least one option for the next line.
            this.SearchList = new ClientSearchDataList().GetClientSearchDataList();

            // ViewModel -> View 방향으로만 바인딩되고, View -> ViewModel 방향은 바인딩되지 않기때문에 여기서 초기값을 설정한다
            SelectedSearch = SearchList[0];
        }
    }
}
