/*
 * Bindable option and per-model option-price models. OptionData marks itself changed whenever its
 * price is set, and its constructors reset that flag so loaded or copied options start unchanged.
 * DeviceOptionData holds one model's option list and merges into it by Opt_ID. One CompareOpts
 * adds missing header options, the other marks the maker's options as enabled, and InsertPrice
 * copies prices from server data and decides whether they count as edits.
 */
using Quavelio.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Quavelio.Model.Product
{
    /// <summary>
    /// 상태("O")/색상("C") 옵션 한 개. JSON opt_id, opt_type, opt_name, opt_price와 이름이 같다.
    /// 금액을 넣으면 Is_Changed가 켜진다(GradeData.Gr_price와 같이).
    /// </summary>
    public class OptionData : ViewModelBase
    {
        private string opt_ID;
        private string opt_Name;
        private string opt_Type;
        private int opt_price;
        private bool is_Checked;
        private bool is_Enabled;
        private bool is_Changed;

        public string Opt_ID { get => opt_ID; set => SetProperty(ref opt_ID, value); }
        public string Opt_Name { get => opt_Name; set => SetProperty(ref opt_Name, value); }
        public string Opt_Type { get => opt_Type; set => SetProperty(ref opt_Type, value); }
        public int Opt_price
        {
            get => opt_price;
            set
            {
                // Any assignment sets Is_Changed, even of the same price and whatever SetProperty
                // returns, which is why each constructor sets the flag back to false after
                // assigning the price.
                SetProperty(ref opt_price, value);
                Is_Changed = true;
            }
        }
        public bool Is_Checked { get => is_Checked; set => SetProperty(ref is_Checked, value); }
        //해당 제조사에서 사용하는 옵션
        public bool Is_Enabled { get => is_Enabled; set => SetProperty(ref is_Enabled, value); }
        public bool Is_Changed { get => is_Changed; set => SetProperty(ref is_Changed, value); }

        public OptionData() { }

        //복사생성자
        public OptionData(OptionData data)
        {
            Opt_ID = data.Opt_ID;
            Opt_Name = data.Opt_Name;
            Opt_Type = data.Opt_Type;
            Opt_price = data.Opt_price;
            Is_Checked = data.Is_Checked;
            Is_Enabled = data.Is_Enabled;
            Is_Changed = false;
        }

        //api용 생성자
        public OptionData(OptionDataAPI data)
        {
            // Only id, name, type and price come from the API object; Is_Checked and Is_Enabled
            // keep their false defaults unless set afterwards, as CompareOpts does.
            Opt_ID = data.opt_id;
            Opt_Name = data.opt_name;
            Opt_Type = data.opt_type;
            Opt_price = data.opt_price;
            Is_Changed = false;
        }
    }

    /// <summary>
    /// 기종 한 개의 옵션과 옵션가; DeviceOptionDataAPI의 화면용
    /// </summary>
    public class DeviceOptionData : ViewModelBase
    {
        public string maker_id { get; set; }
        public string model_id { get; set; }
        public string model_no { get; set; }
        public string model_name_kor { get; set; }
        public ObservableCollection<OptionData> opts { get; set; }

        public DeviceOptionData()
        {
            opts = new ObservableCollection<OptionData>();
        }

        //복사
        public DeviceOptionData(DeviceOptionData data)
        {
            maker_id = data.maker_id;
            model_id = data.model_id;
            model_no = data.model_no;
            model_name_kor = data.model_name_kor;
            // A new collection of copied options, so editing the copy's prices or flags leaves the
            // source untouched, and each copy starts with Is_Changed false.
            opts = new ObservableCollection<OptionData>();
            foreach (OptionData o in data.opts)
            {
                opts.Add(new OptionData(o));
            }
        }

        /// <summary>
        /// 옵션 헤더: 없는 Opt_ID만 추가한다(사용 여부는 그대로).
        /// </summary>
        public void CompareOpts(IEnumerable<OptionData> list)
        {
            foreach (OptionData o in list)
            {
                // Existing Opt_IDs are left as they are. A duplicate id within list is added only
                // once, because the first copy is found on the later pass.
                if (FindOpt(o.Opt_ID) == null)
                {
                    opts.Add(new OptionData(o));
                }
            }
        }

        /// <summary>
        /// 제조사 옵션: 같은 Opt_ID는 사용으로 바꾸고, 없으면 사용으로 추가한다.
        /// </summary>
        public void CompareOpts(IEnumerable<OptionDataAPI> list)
        {
            foreach (OptionDataAPI p in list)
            {
                OptionData o = FindOpt(p.opt_id);
                if (o == null)
                {
                    o = new OptionData(p);
                    opts.Add(o);
                }
                // Set for both found and newly added options. Options absent from list keep
                // whatever Is_Enabled they had, so this method only turns options on.
                o.Is_Enabled = true;
            }
        }

        private OptionData FindOpt(string opt_id)
        {
            // Returns the first match by exact, case-sensitive string comparison, or null when no
            // option has that id.
            return opts.FirstOrDefault(o => o.Opt_ID == opt_id);
        }

        /// <summary>
        /// 같은 Opt_ID의 가격을 가져온다. 다른 날짜에서 가져온 가격은 저장되도록 Is_Changed를 켠다.
        /// </summary>
        public void InsertPrice(DeviceOptionDataAPI data, bool fromOtherDate)
        {
            foreach (OptionDataAPI p in data.opts)
            {
                OptionData o = FindOpt(p.opt_id);
                if (o != null)
                {
                    o.Opt_price = p.opt_price;
                    // Must follow the price assignment, because the Opt_price setter has just
                    // turned Is_Changed on. With fromOtherDate false the loaded price is not
                    // marked as changed, and server options with no matching Opt_ID are skipped.
                    o.Is_Changed = fromOtherDate;
                }
            }
        }
    }
}
