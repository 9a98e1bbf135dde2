using Quavelio.Base;
using System.Collections.ObjectModel;

namespace Quavelio.Model.Setting
{
    /// <summary>
    /// 제조사. Maker_ID는 기종(Phones)의 maker_id와 같고, "0"은 전체.
    /// </summary>
    public class MakerData : ViewModelBase
    {
        private bool maker_Used;

        public string Maker_ID { get; set; }
        public string Maker_Name { get; set; }
        //옵션을 이 제조사에서 사용
        public bool Maker_Used { get => maker_Used; set => SetProperty(ref maker_Used, value); }
    }

    public class MakerDataList : ObservableCollection<MakerData>
    {
        /// <summary>
        /// 첫 항목은 전체("0"), 그 뒤 제조사 순서는 maker_id 순
        /// </summary>
        public MakerDataList GetMakerDataList()
        {
            return new MakerDataList()
            {
                new MakerData(){ Maker_ID = "0", Maker_Name = "전체" },
                new MakerData(){ Maker_ID = "1", Maker_Name = "삼성" },
                new MakerData(){ Maker_ID = "2", Maker_Name = "애플" },
                new MakerData(){ Maker_ID = "3", Maker_Name = "LG" },
            };
        }
    }
}
