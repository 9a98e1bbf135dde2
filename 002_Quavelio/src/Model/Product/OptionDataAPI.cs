/*
 * Holds option records in the lowercase field shape used for the API, with constructors that build
 * them from OptionData and DeviceOptionData models or copy an existing API object.
 * DeviceOptionDataAPI pairs a maker or model id with its option list. Each of its constructors
 * allocates a fresh list, and both converting constructors wrap every source option in a new
 * OptionDataAPI, so a copy never shares option objects with its source. InsertPrice then merges
 * prices in from another list by matching opt_id.
 */
using Quavelio.Base;
using System.Collections.Generic;

namespace Quavelio.Model.Product
{
    //API로 넘기기 위한 class
    public class OptionDataAPI : ViewModelBase
    {
        public string opt_id { get; set; }
        public string opt_type { get; set; }
        public string opt_name { get; set; }
        public int opt_price { get; set; }

        public OptionDataAPI()
        {

        }

        /// <summary>
        /// Maps the model's properties one to one onto the API field names; data must not be null,
        /// or the first read throws.
        /// </summary>
        public OptionDataAPI(OptionData data)
        {
            opt_id = data.Opt_ID;
            opt_type = data.Opt_Type;
            opt_name = data.Opt_Name;
            opt_price = data.Opt_price;
        }

        //복사생성자
        public OptionDataAPI(OptionDataAPI data)
        {
            opt_id = data.opt_id;
            opt_type = data.opt_type;
            opt_name = data.opt_name;
            opt_price = data.opt_price;
        }
    }

    /// <summary>
    /// 제조사(resp.makers) 또는 기종(resp.phones)별 옵션 목록
    /// </summary>
    public class DeviceOptionDataAPI : ViewModelBase
    {
        public string maker_id { get; set; }
        public string model_id { get; set; }
        public List<OptionDataAPI> opts { get; set; }

        public DeviceOptionDataAPI()
        {
            opts = new List<OptionDataAPI>();
        }

        //api용 생성자
        public DeviceOptionDataAPI(DeviceOptionData data)
        {
            maker_id = data.maker_id;
            model_id = data.model_id;
            // data.opts must not be null; an empty source list gives an empty opts rather than
            // null.
            opts = new List<OptionDataAPI>();
            foreach (OptionData o in data.opts)
            {
                opts.Add(new OptionDataAPI(o));
            }
        }

        //복사생성자
        public DeviceOptionDataAPI(DeviceOptionDataAPI data)
        {
            maker_id = data.maker_id;
            model_id = data.model_id;
            opts = new List<OptionDataAPI>();
            foreach (OptionDataAPI o in data.opts)
            {
                opts.Add(new OptionDataAPI(o));
            }
        }

        /// <summary>
        /// 같은 opt_id의 가격을 가져온다.
        /// </summary>
        public void InsertPrice(DeviceOptionDataAPI data)
        {
            // Compares every own option with every option in data. When several entries in data
            // share an opt_id, the last one's price wins, and options with no match keep their
            // current price.
            foreach (OptionDataAPI o in opts)
            {
                foreach (OptionDataAPI p in data.opts)
                {
                    if (o.opt_id == p.opt_id)
                    {
                        o.opt_price = p.opt_price;
                    }
                }
            }
        }
    }
}
