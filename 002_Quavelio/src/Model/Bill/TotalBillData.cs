/*
 * Builds per-customer totals from receiving or shipping slip rows for a summary view. Both public
 * overloads pair each row with a BillData and a profit value. They then hand the pairs to one
 * private grouping method.
 */
using Quavelio.Base;
using System.Collections.Generic;
using System.Linq;

namespace Quavelio.Model.Bill
{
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

        /// <summary>
        /// 매입 전표의 거래처별 합계 (수익 없음)
        /// </summary>
        public static List<TotalBillData> GetTotalBillList(IEnumerable<IncomingData> list)
        {
            // Receiving rows carry a profit of 0, so every receiving total reports Profit 0.
            return GetTotalBillList(list.Select(data => (new BillData(data), 0)));
        }
        /// <summary>
        /// 출고 전표의 거래처별 합계 (수익 = 전표 수익의 합)
        /// </summary>
        public static List<TotalBillData> GetTotalBillList(IEnumerable<OutgoingData> list)
        {
            return GetTotalBillList(list.Select(data => (new BillData(data), data.Profit)));
        }
        /// <summary>
        /// 전표 행을 거래처(Cus_id)별로 묶어 수량, 금액, 수익을 더합니다. 거래처명 순입니다.
        /// </summary>
        private static List<TotalBillData> GetTotalBillList(IEnumerable<(BillData Bill, int Profit)> rows)
        {
            // Example: two rows for one customer with Count 3 and 2, Price 1000 and 500, and
            // Profit 100 and 50 become one total of 5, 1500 and 150. Cus_name comes from the first
            // row in each group. Enumerable.Sum on int is checked, so a total past int.MaxValue
            // throws OverflowException. Empty input gives an empty list.
            return rows.GroupBy(row => row.Bill.Cus_id)
                       .Select(group => new TotalBillData()
                       {
                           Cus_id = group.Key,
                           Cus_name = group.First().Bill.Cus_name,
                           Count = group.Sum(row => row.Bill.Count),
                           Price = group.Sum(row => row.Bill.Price),
                           Profit = group.Sum(row => row.Profit),
                       })
                       .OrderBy(total => total.Cus_name)
                       .ToList();
        }
    }
}
