/*
 * Copies an IncomingData or OutgoingData record into one common row shape: date, counterpart name
 * and id, document number, quantity, final price and memo. BillData reads its source once, at
 * construction, and keeps no link to it, so later edits to the source do not reach the row. Every
 * setter goes through SetProperty from ViewModelBase, so views are told of changes.
 */
using Quavelio.Base;
using System;

namespace Quavelio.Model.Bill
{
    /// <summary>
    /// Common row built from either source; the parameterless constructor leaves strings and the
    /// date null and the numbers at 0.
    /// </summary>
    public class BillData : ViewModelBase
    {
        private DateTime? selectedDate;
        private string cus_name;
        private string cus_id;
        private string bill_no;
        private int count;
        private int price;
        private string memo;
        public DateTime? SelectedDate { get => selectedDate; set => SetProperty(ref selectedDate, value); }
        public string Cus_name { get => cus_name; set => SetProperty(ref cus_name, value); }
        public string Cus_id { get => cus_id; set => SetProperty(ref cus_id, value); }
        public string Bill_no { get => bill_no; set => SetProperty(ref bill_no, value); }
        public int Count { get => count; set => SetProperty(ref count, value); }
        public int Price { get => price; set => SetProperty(ref price, value); }
        public string Memo { get => memo; set => SetProperty(ref memo, value); }
        public BillData() { }
        /// <summary>
        /// Receiving side: Price takes Sum_recv_price_final, not the base or adjusted sums, and
        /// Count takes Recv_qty rather than Valid_qty or Sum_recv_qty.
        /// </summary>
        public BillData(IncomingData data)
        {
            SelectedDate = data.Recv_date;
            Cus_name = data.Vendor_name;
            Cus_id = data.Vendor_cus_id;
            Bill_no = data.Recv_id;
            Count = data.Recv_qty;
            Price = data.Sum_recv_price_final;
            Memo = data.Recv_memo;
        }
        /// <summary>
        /// Shipping side, with the buyer as counterpart and Sum_ship_price_final as Price.
        /// </summary>
        public BillData(OutgoingData data)
        {
            SelectedDate = data.Ship_date;
            Cus_name = data.Buyer_name;
            Cus_id = data.Buyer_cus_id;
            Bill_no = data.Ship_id;
            Count = data.Ship_qty;
            Price = data.Sum_ship_price_final;
            Memo = data.Ship_memo;
        }
    }
    public class IncomingData : ViewModelBase
    {
        private string recv_id;
        private DateTime? recv_date;
        private string vendor_cus_id;
        private string vendor_name;
        private int recv_qty;
        private int valid_qty;
        private int valid_amt;
        /// <summary>
        /// Only recv_memo starts as an empty string, so a BillData built from a fresh record has an
        /// empty Memo but a null Bill_no and Cus_id.
        /// </summary>
        private string recv_memo = string.Empty;
        private int send_back_qty;
        private int send_left_qty;
        private int recv_hold_qty;
        private int sum_recv_qty;
        private int sum_recv_price_base;
        private int sum_recv_price_adj;
        private int sum_recv_price_final;
        private bool is_Checked;

        public string Recv_id { get => recv_id; set => SetProperty(ref recv_id, value); }
        public DateTime? Recv_date { get => recv_date; set => SetProperty(ref recv_date, value); }
        public string Vendor_cus_id { get => vendor_cus_id; set => SetProperty(ref vendor_cus_id, value); }
        public string Vendor_name
        {
            get => vendor_name;
            set
            {
                SetProperty(ref vendor_name, value);
                // A null or empty value is replaced by a fixed placeholder text. The nested
                // assignment re-enters this setter and stops there, because the placeholder is not
                // empty. For example, setting "" passes "" and then the placeholder through
                // SetProperty.
                if (string.IsNullOrEmpty(Vendor_name)) { Vendor_name = "알수없음"; }
            }
        }
        public int Recv_qty { get => recv_qty; set => SetProperty(ref recv_qty, value); }
        public int Valid_qty { get => valid_qty; set => SetProperty(ref valid_qty, value); }
        public int Valid_amt { get => valid_amt; set => SetProperty(ref valid_amt, value); }
        public int Send_back_qty { get => send_back_qty; set => SetProperty(ref send_back_qty, value); }
        public int Send_left_qty { get => send_left_qty; set => SetProperty(ref send_left_qty, value); }
        public int Recv_hold_qty { get => recv_hold_qty; set => SetProperty(ref recv_hold_qty, value); }
        public int Sum_recv_qty { get => sum_recv_qty; set => SetProperty(ref sum_recv_qty, value); }
        public int Sum_recv_price_base { get => sum_recv_price_base; set => SetProperty(ref sum_recv_price_base, value); }
        public int Sum_recv_price_adj { get => sum_recv_price_adj; set => SetProperty(ref sum_recv_price_adj, value); }
        public int Sum_recv_price_final { get => sum_recv_price_final; set => SetProperty(ref sum_recv_price_final, value); }
        public string Recv_memo { get => recv_memo; set => SetProperty(ref recv_memo, value); }
        public bool Is_Checked { get => is_Checked; set => SetProperty(ref is_Checked, value); }
    }
}
