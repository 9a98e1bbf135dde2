/*
 * One option row in the maker grid: the option's id and name plus one MakerData per maker, whose
 * Maker_Used flag marks use; the constructor starts that list empty.
 */
using Quavelio.Base;
using System.Collections.ObjectModel;

namespace Quavelio.Model.Setting
{
    /// <summary>
    /// 옵션(색상/상태) 한 개와 제조사별 사용 여부
    /// </summary>
    public class OptionMakerData : ViewModelBase
    {
        private string opt_id;
        private string opt_name;

        public string Opt_id { get => opt_id; set => SetProperty(ref opt_id, value); }
        public string Opt_name { get => opt_name; set => SetProperty(ref opt_name, value); }
        public ObservableCollection<MakerData> MakerList { get; set; }

        public OptionMakerData()
        {
            MakerList = new ObservableCollection<MakerData>();
        }
    }
}
