/*
 * Holds one shipping slip row for display and for per-customer totals, with quantities, price sums
 * and a memo. Three inputs drive a derived pair: setting the receiving cost, the base ship price
 * or the adjustment calls setCost. setCost then rewrites the final ship price and the profit.
 * Buyer_name is never left null or empty after a set, and the memo starts as an empty string.
 */
using Quavelio.Base;
using System;

namespace Quavelio.Model.Bill
{
    public class OutgoingData : ViewModelBase
    {
        private string ship_id;
        private DateTime? ship_date;
        private string buyer_cus_id;
        private string buyer_name;
        private int ship_qty;
        private int valid_qty;
        private int valid_amt;
        private int get_back_qty;
        private int get_left_qty;
        private int ship_hold_qty;
        private int sum_ship_qty;       
        private int sum_recv_price_final;
        private int sum_ship_price_base;
        private int sum_ship_price_adj ;
        private int sum_ship_price_final;
        private int profit;        
        private bool is_Checked;

        public string Ship_id
        {
            get
            {
                return ship_id;
            }
            set
            {
                SetProperty(ref ship_id, value);   
            }
        }
        public DateTime? Ship_date
        {
            get
            {
                return ship_date;
            }
            set
            {
                SetProperty(ref ship_date, value);
            }
        }
        public string Buyer_cus_id
        {
            get
            {
                return buyer_cus_id;
            }
            set
            {
                SetProperty(ref buyer_cus_id, value);
            }
        }
        public string Buyer_name
        {
            get
            {
                return buyer_name;
            }
            set
            {
                // A null or empty name is replaced by assigning the placeholder through the
                // property itself. That nested set stores a non-empty value, so the check fails
                // the second time and the recursion stops after one level.
                SetProperty(ref buyer_name, value);
                if (string.IsNullOrEmpty(Buyer_name))
                {
                    Buyer_name = "알수없음";
                }
            }
        }
        public int Ship_qty
        {
            get
            {
                return ship_qty;
            }
            set
            {
                SetProperty(ref ship_qty, value);             
            }
        }
        public int Valid_qty
        {
            get
            {
                return valid_qty;
            }
            set
            {
                SetProperty(ref valid_qty, value);
            }
        }
        public int Valid_amt
        {
            get
            {
                return valid_amt;
            }
            set
            {
                SetProperty(ref valid_amt, value);
            }
        }
        public int Get_back_qty
        {
            get
            {
                return get_back_qty;
            }
            set
            {
                SetProperty(ref get_back_qty, value);
            }
        }
        public int Get_left_qty
        {
            get
            {
                return get_left_qty;
            }
            set
            {
                SetProperty(ref get_left_qty, value);
            }
        }
        public int Ship_hold_qty
        {
            get
            {
                return ship_hold_qty;
            }
            set
            {
                SetProperty(ref ship_hold_qty, value);
            }
        }
        public int Sum_ship_qty
        {
            get
            {
                return sum_ship_qty;
            }
            set
            {
                SetProperty(ref sum_ship_qty, value);
            }
        }
        public int Sum_recv_price_final
        {
            get
            {
                return sum_recv_price_final;
            }
            set
            {
                SetProperty(ref sum_recv_price_final, value);             
                // Each of the three setters recomputes from the current values of all three
                // inputs. When a row is filled one property at a time, early results use zero for
                // any input not yet set and are overwritten as the rest arrive.
                setCost();
            }
        }
        public int Sum_ship_price_base
        {
            get
            {
                return sum_ship_price_base;
            }
            set
            {
                SetProperty(ref sum_ship_price_base, value);    
                // Changing the cost, the base price or the adjustment recomputes the final price
                // and profit.
                setCost();
            }
        }
        public int Sum_ship_price_adj
        {
            get
            {
                return sum_ship_price_adj;
            }
            set
            {
                SetProperty(ref sum_ship_price_adj, value);
                setCost();
            }
        }
        /// <summary>
        /// This property and Profit are also publicly settable. A value assigned here directly
        /// holds only until one of the three inputs is set again.
        /// </summary>
        public int Sum_ship_price_final
        {
            get
            {
                return sum_ship_price_final;
            }
            set
            {
                SetProperty(ref sum_ship_price_final, value);
            }
        }
        public int Profit
        {
            get{ 
                return profit;
            }
            set { 
                SetProperty(ref profit, value); 
            }
        }

        public string Ship_memo
        {
            get
            {
                return ship_memo;
            }
            set
            {
                SetProperty(ref ship_memo, value);
            }
        }

        public bool Is_Checked
        {
            get
            {
                return is_Checked;
            }
            set
            {
                SetProperty(ref is_Checked, value);
            }
        }

        /// <summary>
        /// Example: a base of 10000 and an adjustment of -500 give a final price of 9500; with a
        /// receiving cost of 7000 the profit is 2500. The sums use plain int arithmetic, unchecked
        /// by default, so very large totals can wrap.
        /// </summary>
        public void setCost()
        {
            Sum_ship_price_final = Sum_ship_price_base + sum_ship_price_adj;
            Profit = Sum_ship_price_final - Sum_recv_price_final;
        }

        /// <summary>
        /// Starts as an empty string, unlike the other reference fields, so Ship_memo reads as
        /// empty rather than null on a new row.
        /// </summary>
        private string ship_memo = string.Empty;

      
    }
}
