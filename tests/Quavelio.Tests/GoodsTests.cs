/*
 * Checks the stock and shipping models: GoodsData is filled from a stock reply shaped as the
 * server sends it, then its derived prices, its change flag and its two diff tables are traced.
 * Other tests check StockuuidHandler's stock-number format, ImeiHandler's check digit, and
 * OutgoingData's slip profit. LoadedRow gives every test a fresh copy of the same row, so the
 * tests share no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quavelio.Common.Utility;
using Quavelio.Model.Bill;
using Quavelio.Model.Product;
using Xunit;

namespace Quavelio.Tests
{
    public class GoodsTests
    {
        /// <summary>
        /// The reply nests the rows under resp.stocks. Prices are JSON numbers, times are ISO
        /// strings, and shipped_at is null, which GoodsData must accept.
        /// </summary>
        private const string StocksReply = @"{""status"":""200"",""msg"":"""",""resp"":{""stocks"":[{
            ""stock_uuid"":""QX0481736259"",""stock_status"":""2"",""stock_status_text"":""재고"",
            ""model_id"":""15"",""model_no"":""SM-G991N"",""model_name_kor"":""갤럭시 S21"",
            ""imei_no"":""490154203237518"",""serial_no"":""R3CR1234"",""phone_cap"":""256"",
            ""phone_color"":""블랙"",""phone_cond"":""액정파손,잔상"",""phone_memo"":"""",
            ""gr_id"":""4"",""gr_text"":""A급"",""recv_id"":""R-7"",""vendor_cus_id"":""C-3"",""vendor_name"":""한빛통신"",
            ""recv_price_base"":300000,""recv_price_adj"":-20000,""recv_price_final"":280000,
            ""ship_price_base"":0,""ship_price_adj"":0,""ship_price_final"":0,""profit"":0,
            ""stocked_at"":""2024-03-05T10:30:00"",""shipped_at"":null,""is_canceled"":false}]}}";

        // GoodsHandler.getGoodsList reads resp.stocks this way and keeps a copy of each row.
        private static GoodsData LoadedRow()
        {
            JObject obt = JObject.Parse(StocksReply);
            List<GoodsData> list = JsonConvert.DeserializeObject<List<GoodsData>>(obt["resp"]["stocks"].ToString());
            // Rows are compared through the copy constructor's result, and that copy must start
            // with Is_Changed false.
            return new GoodsData(list[0]);
        }

        [Fact]
        public void Stock_reply_fills_a_row_that_starts_unchanged()
        {
            GoodsData g = LoadedRow();

            Assert.Equal("QX0481736259", g.Stock_uuid);
            Assert.Equal("2", g.Stock_status);
            Assert.Equal("갤럭시 S21", g.Model_name_kor);
            Assert.Equal("490154203237518", g.Imei_no);
            Assert.Equal("액정파손,잔상", g.Phone_cond);
            Assert.Equal("한빛통신", g.Vendor_name);
            Assert.Equal(new DateTime(2024, 3, 5, 10, 30, 0), g.Stocked_at);
            Assert.Null(g.Shipped_at);
            Assert.Equal(280000, g.Recv_price_final);
            Assert.False(g.Is_canceled);
            Assert.False(g.Is_Changed);
        }

        [Fact]
        public void Final_prices_and_profit_follow_base_plus_adj_and_mark_the_row_changed()
        {
            GoodsData g = LoadedRow();

            // Recv_price_final is recomputed as base plus adj: 300000 + (-50000) = 250000.
            g.Recv_price_adj = -50000;
            Assert.Equal(250000, g.Recv_price_final);
            Assert.True(g.Is_Changed);

            g.Is_Changed = false;
            g.Ship_price_base = 320000;
            g.Ship_price_adj = -5000;
            // 320000 + (-5000) = 315000. Profit is the ship final minus the recv final already
            // lowered to 250000, giving 65000.
            Assert.Equal(315000, g.Ship_price_final);
            Assert.Equal(65000, g.Profit);
            Assert.True(g.Is_Changed);

            g.Is_Changed = false;
            // Assigning the value a field already holds leaves the row unchanged.
            g.Ship_price_adj = -5000;
            Assert.False(g.Is_Changed);
        }

        [Fact]
        public void Diffs_hold_stock_uuid_and_only_the_edited_keys_with_new_values()
        {
            GoodsData row = LoadedRow();
            GoodsData edit = new GoodsData(row);

            // With no edits, each diff holds only the stock_uuid key.
            Assert.Single(row.ReplaceStateGoodsData(edit));
            Assert.Single(row.ReplacePriceGoodsData(edit));

            edit.Phone_cond = "액정파손";
            edit.Gr_id = "5";
            edit.Recv_price_base = 310000;
            edit.Ship_price_adj = 1000;

            Hashtable state = row.ReplaceStateGoodsData(edit);
            // The state diff holds stock_uuid, phone_cond and gr_id; it leaves out the price edits
            // made on the same row.
            Assert.Equal(3, state.Count);
            Assert.Equal("QX0481736259", state["stock_uuid"]);
            Assert.Equal("액정파손", state["phone_cond"]);
            Assert.Equal("5", state["gr_id"]);

            Hashtable price = row.ReplacePriceGoodsData(edit);
            // The price diff holds stock_uuid, recv_price_base, recv_price_final (310000 - 20000 =
            // 290000), ship_price_adj and ship_price_final (0 + 1000). The untouched
            // recv_price_adj stays out.
            Assert.Equal(5, price.Count);
            Assert.Equal(310000, price["recv_price_base"]);
            Assert.Equal(290000, price["recv_price_final"]);
            Assert.Equal(1000, price["ship_price_adj"]);
            Assert.Equal(1000, price["ship_price_final"]);
            Assert.False(price.ContainsKey("recv_price_adj"));

            // Once SwapGoodsData has run, the price diff is back to stock_uuid alone, so the row
            // now holds the edited prices.
            row.SwapGoodsData(edit);
            Assert.Single(row.ReplacePriceGoodsData(edit));
        }

        [Fact]
        public void Stock_numbers_are_two_capitals_and_ten_digits()
        {
            string uuid = StockuuidHandler.getStockuuid();

            // The check rejects lower case, a hyphen, a space, eleven characters and null.
            Assert.Matches("^[A-Z]{2}[0-9]{10}$", uuid);
            Assert.True(StockuuidHandler.checkStockuuid(uuid));
            Assert.True(StockuuidHandler.checkStockuuid("QX0481736259"));
            Assert.False(StockuuidHandler.checkStockuuid("qx0481736259"));
            Assert.False(StockuuidHandler.checkStockuuid("QX-481736259"));
            Assert.False(StockuuidHandler.checkStockuuid("QX 481736259"));
            Assert.False(StockuuidHandler.checkStockuuid("QX048173625"));
            Assert.False(StockuuidHandler.checkStockuuid(null));
        }

        [Fact]
        public void Imei_needs_fifteen_digits_with_a_valid_check_digit()
        {
            // The fifteenth digit must be the standard IMEI check digit; for 49015420323751 the
            // doubled-digit sum is 52, so only 8 passes and 9 fails.
            Assert.True(ImeiHandler.CheckImei("490154203237518"));
            Assert.True(ImeiHandler.CheckImei("356938035643809"));
            Assert.False(ImeiHandler.CheckImei("490154203237519"));
            Assert.False(ImeiHandler.CheckImei("49015420323751"));
            Assert.False(ImeiHandler.CheckImei("49015420323751A"));
            Assert.False(ImeiHandler.CheckImei(""));
        }

        [Fact]
        public void Shipping_slip_row_profit_is_final_ship_minus_final_cost()
        {
            // OutgoingHandler.getOutgoingList reads resp.ships this way.
            string ships = @"[{""ship_id"":""S-1"",""sum_recv_price_final"":420000,
                ""sum_ship_price_base"":520000,""sum_ship_price_adj"":-20000},
                {""ship_id"":""S-2"",""sum_ship_price_base"":300000,""sum_ship_price_adj"":0,""sum_recv_price_final"":250000}]";
            // Slip S-1 gives 520000 - 20000 = 500000 as its ship final, and 500000 - 420000 =
            // 80000 as its profit. Slip S-2 gives 300000 + 0 - 250000 = 50000.
            List<OutgoingData> slips = JsonConvert.DeserializeObject<List<OutgoingData>>(ships);

            Assert.Equal(500000, slips[0].Sum_ship_price_final);
            Assert.Equal(80000, slips[0].Profit);
            // The cost may come after the prices.
            Assert.Equal(50000, slips[1].Profit);
        }
    }
}
