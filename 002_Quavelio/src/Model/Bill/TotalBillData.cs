using Quavelio.Base;

namespace Quavelio.Model.Bill
{
    /// <summary>
    /// Per-customer total row with count, sale price and profit. Every setter goes through
    /// SetProperty, so bound views refresh on change. All three figures are int, so totals beyond
    /// int range cannot be held.
    /// </summary>
    public class TotalBillData : ViewModelBase
    {

        private string cus_name;
        private string cus_id;
        private int count;
        private int price;
        private int profit;

        public string Cus_name
        {
            get
            {
                return cus_name;
            }
            set
            {
                SetProperty(ref cus_name, value);
            }
        }
        public string Cus_id
        {
            get
            {
                return cus_id;
            }
            set
            {
                SetProperty(ref cus_id, value);
            }
        }
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                SetProperty(ref count, value);
            }
        }
        public int Price
        {
            get
            {
                return price;
            }
            set
            {
                SetProperty(ref price, value);
            }
        }
        public int Profit
        {
            get
            {
                return profit;
            }
            set
            {
                SetProperty(ref profit, value);
            }
        }
    }
}
