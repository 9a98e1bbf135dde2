/*
 * Checks that receiving slip replies are read into IncomingData rows for the list screen.
 * Snake-case keys map to properties, date text is parsed, and an empty vendor name turns into a
 * placeholder.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quavelio.Model.Bill;
using Xunit;

namespace Quavelio.Tests
{
    public class ProductTests
    {
        [Fact]
        public void Receiving_slip_rows_are_read_from_the_reply_and_a_slip_without_supplier_shows_unknown()
        {
            // IncomingHandler.getIncomingList reads resp.recvs this way into the 매입관리 list.
            string reply = @"{""status"":""200"",""msg"":"""",""resp"":{""recvs"":[
                {""recv_id"":""R-1"",""recv_date"":""2024-03-05T10:30:00"",""vendor_cus_id"":""C-3"",""vendor_name"":""한빛통신"",
                 ""recv_memo"":""첫 입고"",""recv_qty"":10,""valid_qty"":10,""valid_amt"":2800000,""recv_hold_qty"":3,
                 ""sum_recv_price_base"":3000000,""sum_recv_price_adj"":-200000,""sum_recv_price_final"":2800000},
                {""recv_id"":""R-2"",""recv_date"":""2024-03-06T09:00:00"",""vendor_cus_id"":"""",""vendor_name"":"""",""recv_qty"":1}]}}";
            // The second slip omits most keys, and deserialization must still succeed.
            List<IncomingData> rows = JsonConvert.DeserializeObject<List<IncomingData>>(JObject.Parse(reply)["resp"]["recvs"].ToString());

            Assert.Equal("R-1", rows[0].Recv_id);
            Assert.Equal(new DateTime(2024, 3, 5, 10, 30, 0), rows[0].Recv_date);
            Assert.Equal("한빛통신", rows[0].Vendor_name);
            Assert.Equal(3, rows[0].Recv_hold_qty);
            Assert.Equal(2800000, rows[0].Valid_amt);
            Assert.Equal("첫 입고", rows[0].Recv_memo);
            // No BillData is involved here, so the placeholder for the empty vendor_name comes
            // from IncomingData itself.
            Assert.Equal("알수없음", rows[1].Vendor_name);
        }
    }
}
