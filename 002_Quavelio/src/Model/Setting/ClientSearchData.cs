/*
 * Defines the choices for the client search field, each pairing a numeric id with its display
 * label.
 */
using Quavelio.Base;
using System.Collections.ObjectModel;

namespace Quavelio.Model.Setting
{
    /// <summary>
    /// 거래처 검색 항목. 0:거래처담당자, 1:거래처명, 2:지역, 3:전화번호
    /// </summary>
    public class ClientSearchData : ViewModelBase
    {
        public int Search_ID { get; set; }
        public string Search_Name { get; set; }
    }

    public class ClientSearchDataList : ObservableCollection<ClientSearchData>
    {
        /// <summary>
        /// Returns a new list on each call, with ids 0 to 3 in order; it neither reads nor changes
        /// the instance it is called on.
        /// </summary>
        public ClientSearchDataList GetClientSearchDataList()
        {
            return new ClientSearchDataList()
            {
                new ClientSearchData(){ Search_ID = 0, Search_Name = "담당자" },
                new ClientSearchData(){ Search_ID = 1, Search_Name = "거래처명" },
                new ClientSearchData(){ Search_ID = 2, Search_Name = "지역" },
                new ClientSearchData(){ Search_ID = 3, Search_Name = "전화번호" },
            };
        }
    }
}
