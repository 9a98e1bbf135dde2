/*
 * Plain transfer objects serialized as API payloads for stock events; their lower-case snake_case
 * property names appear as the JSON keys. GoodsDataAPI flattens a GoodsData into the
 * receiving-side fields only, leaving out shipping prices, customers, dates and UI flags. The
 * smaller classes carry the stock number plus, where needed, a ship_id or IMEI.
 */
using Quavelio.Base;

namespace Quavelio.Model.Product
{
    //API로 넘기기 위한 class (입고 등록 event 100)
    public class GoodsDataAPI : ViewModelBase
    {
        public string stock_uuid { get; set; }
        public string recv_id { get; set; }
        public string stock_status { get; set; }
        public string stock_status_text { get; set; }
        public string model_id { get; set; }
        public string model_no { get; set; }
        public string model_name_kor { get; set; }
        public string imei_no { get; set; }
        public string serial_no { get; set; }
        public string phone_cap { get; set; }
        public string phone_color { get; set; }
        public string phone_cond { get; set; }
        public string phone_memo { get; set; }
        public string gr_id { get; set; }
        public string gr_text { get; set; }
        public int recv_price_base { get; set; }
        public int recv_price_adj { get; set; }
        public int recv_price_final { get; set; }

        /// <summary>
        /// Values are taken once at construction, so later edits to the GoodsData do not show up
        /// here, and recv_price_final is whatever SetCost last computed on the source.
        /// </summary>
        public GoodsDataAPI(GoodsData data)
        {
            stock_uuid = data.Stock_uuid;
            recv_id = data.Recv_id;
            stock_status = data.Stock_status;
            stock_status_text = data.Stock_status_text;
            model_id = data.Model_id;
            model_no = data.Model_no;
            model_name_kor = data.Model_name_kor;
            imei_no = data.Imei_no;
            serial_no = data.Serial_no;
            phone_cap = data.Phone_cap;
            phone_color = data.Phone_color;
            phone_cond = data.Phone_cond;
            phone_memo = data.Phone_memo;
            gr_id = data.Gr_id;
            gr_text = data.Gr_text;
            recv_price_base = data.Recv_price_base;
            recv_price_adj = data.Recv_price_adj;
            recv_price_final = data.Recv_price_final;
        }
    }

    //재고번호만 넘기는 event (109, 300, 311, 400, 401, 410, 411)
    public class StockuuidAPI : ViewModelBase
    {
        public string stock_uuid { get; set; }
    }

    //출고 등록 event 310
    public class StockuuidShipAPI : ViewModelBase
    {
        public string stock_uuid { get; set; }
        public string ship_id { get; set; }
    }

    //분실폰 조회 event 500
    public class StockuuidImeiAPI : ViewModelBase
    {
        public string stock_uuid { get; set; }
        public string imei_no { get; set; }
    }
}
