/*
 * Checks how receiving and shipping summary replies become one bill row per slip and one total per
 * customer. Each reply list is deserialized into IncomingData or OutgoingData. BillData maps a
 * single slip to a row, and TotalBillData.GetTotalBillList groups slips by customer, adding up
 * counts, prices and, for shipping, profit. Receiving totals carry no profit, so theirs stays
 * zero.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quavelio.Model.Bill;
using Xunit;

namespace Quavelio.Tests
{
    public class PayTests
    {
        [Fact]
        public void Receiving_sum_gives_one_row_per_slip_and_per_vendor_totals_without_profit()
        {
            // IncomingHandler.getTotalIncoming reads resp.recvs this way; ViewModel_PaySearchView makes the rows.
            string reply = @"{""status"":""200"",""msg"":"""",""resp"":{""recvs"":[
                {""recv_id"":""1006"",""recv_date"":""2024-03-14T11:00:00"",""vendor_cus_id"":""1001"",""vendor_name"":""다라폰"",
                 ""recv_memo"":"""",""recv_qty"":1,""valid_qty"":1,""valid_amt"":205000,""sum_recv_price_final"":205000},
                {""recv_id"":""1005"",""recv_date"":""2024-03-10T09:00:00"",""vendor_cus_id"":"""",""vendor_name"":"""",
                 ""recv_qty"":4,""valid_qty"":4,""valid_amt"":100000,""sum_recv_price_final"":100000},
                {""recv_id"":""1004"",""recv_date"":""2024-03-02T10:00:00"",""vendor_cus_id"":""1000"",""vendor_name"":""가나통신"",
                 ""recv_memo"":""첫 매입"",""recv_qty"":3,""valid_qty"":2,""valid_amt"":500000,""sum_recv_price_final"":790000},
                {""recv_id"":""1001"",""recv_date"":""2024-03-01T10:00:00"",""vendor_cus_id"":""1000"",""vendor_name"":""가나통신"",
                 ""recv_qty"":2,""valid_qty"":2,""valid_amt"":410000,""sum_recv_price_final"":410000}]}}";
            // Only resp.recvs is deserialized; the status and msg wrapper are dropped.
            List<IncomingData> list = JsonConvert.DeserializeObject<List<IncomingData>>(JObject.Parse(reply)["resp"]["recvs"].ToString());

            // Slip 1004: Count takes recv_qty 3 rather than valid_qty 2, and Price takes
            // sum_recv_price_final 790000 rather than valid_amt 500000.
            BillData bill = new BillData(list[2]);
            Assert.Equal(new DateTime(2024, 3, 2, 10, 0, 0), bill.SelectedDate);
            Assert.Equal("가나통신", bill.Cus_name);
            Assert.Equal("1000", bill.Cus_id);
            Assert.Equal("1004", bill.Bill_no);
            Assert.Equal(3, bill.Count);
            Assert.Equal(790000, bill.Price);
            Assert.Equal("첫 매입", bill.Memo);
            // Slip 1005 has empty vendor fields, so its row shows the placeholder name.
            Assert.Equal("알수없음", new BillData(list[1]).Cus_name);

            List<TotalBillData> totals = TotalBillData.GetTotalBillList(list);
            // The order differs from the reply, where 다라폰 comes first; the slip with no vendor
            // still forms its own group under the placeholder.
            Assert.Equal(new[] { "가나통신", "다라폰", "알수없음" }, totals.ConvertAll(total => total.Cus_name));
            Assert.Equal("1000", totals[0].Cus_id);
            // Slips 1004 and 1001 share customer 1000, giving Count 3 + 2 = 5 and Price 790000 +
            // 410000 = 1200000.
            Assert.Equal(5, totals[0].Count);
            Assert.Equal(1200000, totals[0].Price);
            // Receiving slips have no profit key, so every total's profit stays 0.
            Assert.All(totals, total => Assert.Equal(0, total.Profit));
        }

        [Fact]
        public void Shipping_sum_rows_take_the_final_ship_amount_and_buyer_totals_add_up_profit()
        {
            // OutgoingHandler.getTotalOutgoing reads resp.ships; the stand-in sends the keys in this order.
            string ships = @"[
                {""ship_id"":""2002"",""ship_date"":""2024-03-12T15:00:00"",""buyer_cus_id"":""1001"",""buyer_name"":""다라폰"",""ship_memo"":""출고2"",
                 ""ship_qty"":2,""sum_recv_price_final"":500000,""sum_ship_price_base"":600000,""sum_ship_price_adj"":-10000,
                 ""sum_ship_price_final"":590000,""profit"":90000},
                {""ship_id"":""2001"",""ship_date"":""2024-03-05T15:00:00"",""buyer_cus_id"":""1001"",""buyer_name"":""다라폰"",
                 ""ship_qty"":1,""sum_recv_price_final"":290000,""sum_ship_price_base"":350000,""sum_ship_price_adj"":-5000,
                 ""sum_ship_price_final"":345000,""profit"":55000},
                {""ship_id"":""2000"",""ship_date"":""2024-03-04T15:00:00"",""buyer_cus_id"":""1000"",""buyer_name"":""가나통신"",
                 ""ship_qty"":1,""sum_recv_price_final"":300000,""sum_ship_price_base"":280000,""sum_ship_price_adj"":0,
                 ""sum_ship_price_final"":280000,""profit"":-20000}]";
            List<OutgoingData> list = JsonConvert.DeserializeObject<List<OutgoingData>>(ships);

            BillData bill = new BillData(list[0]);
            Assert.Equal("다라폰", bill.Cus_name);
            Assert.Equal("1001", bill.Cus_id);
            Assert.Equal("2002", bill.Bill_no);
            Assert.Equal(2, bill.Count);
            // Price is sum_ship_price_final 590000, not the base 600000 and not the receiving cost
            // 500000.
            Assert.Equal(590000, bill.Price);
            Assert.Equal("출고2", bill.Memo);

            List<TotalBillData> totals = TotalBillData.GetTotalBillList(list);
            // Three slips come from two buyers, so there are two totals.
            Assert.Equal(2, totals.Count);
            Assert.Equal("가나통신", totals[0].Cus_name);
            // The single 가나통신 slip sold below cost, and its negative profit of -20000 is carried
            // through unchanged.
            Assert.Equal(-20000, totals[0].Profit);
            Assert.Equal("다라폰", totals[1].Cus_name);
            Assert.Equal(3, totals[1].Count);
            // 다라폰 combines slips 2002 and 2001: 2 + 1 = 3 units, 590000 + 345000 = 935000, and
            // profit 90000 + 55000 = 145000.
            Assert.Equal(935000, totals[1].Price);
            Assert.Equal(145000, totals[1].Profit);
        }
    }
}
