/*
 * Holds one stocked phone as a bindable model whose setters go through SetProperty. It has three
 * derived amounts: final purchase price, final shipping price and profit, which are private-set
 * and only recomputed by SetCost. Changing any base or adjustment price runs PriceChanged, which
 * sets Is_Changed and recalculates all three amounts. SwapGoodsData and the copy constructor copy
 * an item while keeping control of that flag. The two Replace methods compare this item with
 * another field by field and return a Hashtable holding stock_uuid plus only the keys whose values
 * differ.
 */
using Quavelio.Base;
using System;
using System.Collections;

namespace Quavelio.Model.Product
{
    /// <summary>
    /// 재고 한 대. 서버 JSON(stock_uuid, recv_price_base ...)과 이름이 같다(대소문자 무시).
    /// </summary>
    public class GoodsData : ViewModelBase
    {
        private string stock_uuid = string.Empty;
        private string stock_status = string.Empty;
        private string stock_status_text = string.Empty;
        private string model_id = string.Empty;
        private string model_no = string.Empty;
        private string model_name_kor = string.Empty;
        private string imei_no = string.Empty;
        private string serial_no = string.Empty;
        private string phone_cap = string.Empty;
        private string phone_color = string.Empty;
        private string phone_cond = string.Empty;
        private string phone_memo = string.Empty;
        private string gr_id = string.Empty;
        private string gr_text = string.Empty;
        private string recv_id = string.Empty;
        private string ship_id = string.Empty;
        private string vendor_cus_id = string.Empty;
        private string vendor_name = string.Empty;
        private string buyer_cus_id = string.Empty;
        private string buyer_name = string.Empty;
        private DateTime? stocked_at;
        private DateTime? shipped_at;
        private int recv_price_base;
        private int recv_price_adj;
        private int recv_price_final;
        private int ship_price_base;
        private int ship_price_adj;
        private int ship_price_final;
        private int profit;
        private bool is_Checked;
        private bool is_Changed;
        private bool is_canceled;

        public string Stock_uuid { get => stock_uuid; set => SetProperty(ref stock_uuid, value); }
        /// <summary>
        /// 1 입고대기, 2 재고, 3 출고완료, 4 출고보류, 5 입고보류
        /// </summary>
        public string Stock_status { get => stock_status; set => SetProperty(ref stock_status, value); }
        public string Stock_status_text { get => stock_status_text; set => SetProperty(ref stock_status_text, value); }
        public string Model_id { get => model_id; set => SetProperty(ref model_id, value); }
        public string Model_no { get => model_no; set => SetProperty(ref model_no, value); }
        public string Model_name_kor { get => model_name_kor; set => SetProperty(ref model_name_kor, value); }
        public string Imei_no { get => imei_no; set => SetProperty(ref imei_no, value); }
        public string Serial_no { get => serial_no; set => SetProperty(ref serial_no, value); }
        public string Phone_cap { get => phone_cap; set => SetProperty(ref phone_cap, value); }
        public string Phone_color { get => phone_color; set => SetProperty(ref phone_color, value); }
        public string Phone_cond { get => phone_cond; set => SetProperty(ref phone_cond, value); }
        public string Phone_memo { get => phone_memo; set => SetProperty(ref phone_memo, value); }
        public string Gr_id { get => gr_id; set => SetProperty(ref gr_id, value); }
        public string Gr_text { get => gr_text; set => SetProperty(ref gr_text, value); }
        public string Recv_id { get => recv_id; set => SetProperty(ref recv_id, value); }
        public string Ship_id { get => ship_id; set => SetProperty(ref ship_id, value); }
        public string Vendor_cus_id { get => vendor_cus_id; set => SetProperty(ref vendor_cus_id, value); }
        public string Vendor_name { get => vendor_name; set => SetProperty(ref vendor_name, value); }
        public string Buyer_cus_id { get => buyer_cus_id; set => SetProperty(ref buyer_cus_id, value); }
        public string Buyer_name { get => buyer_name; set => SetProperty(ref buyer_name, value); }
        public DateTime? Stocked_at { get => stocked_at; set => SetProperty(ref stocked_at, value); }
        public DateTime? Shipped_at { get => shipped_at; set => SetProperty(ref shipped_at, value); }

        //매입가: 원가 + 차감 = 최종, 금액이 바뀌면 Is_Changed
        public int Recv_price_base { get => recv_price_base; set { if (SetProperty(ref recv_price_base, value)) PriceChanged(); } }
        /// <summary>
        /// Like the base price, the adjustment triggers PriceChanged only when SetProperty returns
        /// true, so setting the same value again leaves Is_Changed and the finals untouched.
        /// </summary>
        public int Recv_price_adj { get => recv_price_adj; set { if (SetProperty(ref recv_price_adj, value)) PriceChanged(); } }
        /// <summary>
        /// Private set, so the final price is written only by SetCost and cannot drift from base
        /// plus adjustment; for example, base 100000 and adjustment -5000 give 95000.
        /// </summary>
        public int Recv_price_final { get => recv_price_final; private set => SetProperty(ref recv_price_final, value); }

        //출고가
        public int Ship_price_base { get => ship_price_base; set { if (SetProperty(ref ship_price_base, value)) PriceChanged(); } }
        public int Ship_price_adj { get => ship_price_adj; set { if (SetProperty(ref ship_price_adj, value)) PriceChanged(); } }
        /// <summary>
        /// Also written only by SetCost. With shipping base 120000 and adjustment 0 it becomes
        /// 120000, and Profit then becomes 120000 - 95000 = 25000.
        /// </summary>
        public int Ship_price_final { get => ship_price_final; private set => SetProperty(ref ship_price_final, value); }

        //수익 = 출고 최종 - 매입 최종
        public int Profit { get => profit; private set => SetProperty(ref profit, value); }

        public bool Is_Checked { get => is_Checked; set => SetProperty(ref is_Checked, value); }
        public bool Is_Changed { get => is_Changed; set => SetProperty(ref is_Changed, value); }
        public bool Is_canceled { get => is_canceled; set => SetProperty(ref is_canceled, value); }

        public GoodsData() { }

        //복사생성자, 복사본은 변경되지 않은 상태로 시작
        public GoodsData(GoodsData data)
        {
            // SwapGoodsData ends by copying the source's Is_Changed, so the next line is needed to
            // start the copy as unchanged whatever the source's flag was.
            SwapGoodsData(data);
            Is_Changed = false;
        }

        private void PriceChanged()
        {
            // The flag is set before SetCost and regardless of its outcome, so the item counts as
            // edited even if the recomputed finals equal the old ones.
            Is_Changed = true;
            SetCost();
        }

        /// <summary>
        /// 최종 금액과 수익을 원가 + 차감으로 다시 계산
        /// </summary>
        public void SetCost()
        {
            // Recomputes the finals and profit from the stored base and adjustment values, so
            // calling it brings the derived amounts back in line with them. Int addition wraps
            // silently on overflow in the default unchecked context.
            Recv_price_final = Recv_price_base + Recv_price_adj;
            Ship_price_final = Ship_price_base + Ship_price_adj;
            Profit = Ship_price_final - Recv_price_final;
        }

        /// <summary>
        /// data의 값을 모두 이 객체로 복사
        /// </summary>
        public void SwapGoodsData(GoodsData data)
        {
            Stock_uuid = data.Stock_uuid;
            Stock_status = data.Stock_status;
            Stock_status_text = data.Stock_status_text;
            Model_id = data.Model_id;
            Model_no = data.Model_no;
            Model_name_kor = data.Model_name_kor;
            Imei_no = data.Imei_no;
            Serial_no = data.Serial_no;
            Phone_cap = data.Phone_cap;
            Phone_color = data.Phone_color;
            Phone_cond = data.Phone_cond;
            Phone_memo = data.Phone_memo;
            Gr_id = data.Gr_id;
            Gr_text = data.Gr_text;
            Recv_id = data.Recv_id;
            Ship_id = data.Ship_id;
            Vendor_cus_id = data.Vendor_cus_id;
            Vendor_name = data.Vendor_name;
            Buyer_cus_id = data.Buyer_cus_id;
            Buyer_name = data.Buyer_name;
            Stocked_at = data.Stocked_at;
            Shipped_at = data.Shipped_at;
            // Prices are copied through their public setters, so each value that differs from the
            // current one runs PriceChanged and recomputes the finals. The final and profit fields
            // themselves are never copied directly.
            Recv_price_base = data.Recv_price_base;
            Recv_price_adj = data.Recv_price_adj;
            Ship_price_base = data.Ship_price_base;
            Ship_price_adj = data.Ship_price_adj;
            // Checked and canceled flags are copied too, so the target keeps the source's
            // selection and cancel state.
            Is_Checked = data.Is_Checked;
            Is_canceled = data.Is_canceled;
            // Copied last, after the price setters may have turned it on, so the target ends with
            // the source's flag instead of the true set by PriceChanged.
            Is_Changed = data.Is_Changed;
        }

        /// <summary>
        /// 이 객체(목록의 원본)와 수정된 origin을 비교해 바뀐 상태값을 서버 키로 담는다.
        /// stock_uuid는 항상 들어가므로 Count > 1이면 바뀐 값이 있다.
        /// </summary>
        public Hashtable ReplaceStateGoodsData(GoodsData origin)
        {
            Hashtable table = new Hashtable { { "stock_uuid", Stock_uuid } };
            // Keys use the server's snake_case names, and the stored value is origin's, because
            // AddChanged adds its after argument.
            AddChanged(table, "model_id", Model_id, origin.Model_id);
            AddChanged(table, "model_no", Model_no, origin.Model_no);
            AddChanged(table, "model_name_kor", Model_name_kor, origin.Model_name_kor);
            AddChanged(table, "imei_no", Imei_no, origin.Imei_no);
            AddChanged(table, "serial_no", Serial_no, origin.Serial_no);
            AddChanged(table, "phone_cap", Phone_cap, origin.Phone_cap);
            AddChanged(table, "phone_color", Phone_color, origin.Phone_color);
            AddChanged(table, "phone_cond", Phone_cond, origin.Phone_cond);
            AddChanged(table, "phone_memo", Phone_memo, origin.Phone_memo);
            AddChanged(table, "gr_id", Gr_id, origin.Gr_id);
            AddChanged(table, "gr_text", Gr_text, origin.Gr_text);
            return table;
        }

        /// <summary>
        /// 금액 비교. 매입(recv_price_*)과 출고(ship_price_*) 중 바뀐 키만 담는다.
        /// </summary>
        public Hashtable ReplacePriceGoodsData(GoodsData origin)
        {
            Hashtable table = new Hashtable { { "stock_uuid", Stock_uuid } };
            AddChanged(table, "recv_price_base", Recv_price_base, origin.Recv_price_base);
            AddChanged(table, "recv_price_adj", Recv_price_adj, origin.Recv_price_adj);
            // The finals are compared as well. If base rises by 1000 and adjustment falls by 1000,
            // the final stays equal, so only the base and adjustment keys are added.
            AddChanged(table, "recv_price_final", Recv_price_final, origin.Recv_price_final);
            AddChanged(table, "ship_price_base", Ship_price_base, origin.Ship_price_base);
            AddChanged(table, "ship_price_adj", Ship_price_adj, origin.Ship_price_adj);
            AddChanged(table, "ship_price_final", Ship_price_final, origin.Ship_price_final);
            return table;
        }

        /// <summary>
        /// Equals(object, object) compares boxed ints by value and strings by content, and treats
        /// two nulls as equal. Hashtable.Add throws on a duplicate key, so each key is passed only
        /// once.
        /// </summary>
        private static void AddChanged(Hashtable table, string key, object before, object after)
        {
            if (!Equals(before, after))
            {
                table.Add(key, after);
            }
        }
    }
}
