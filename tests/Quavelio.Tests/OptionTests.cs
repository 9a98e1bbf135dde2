using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Quavelio.Model.Product;
using Xunit;

namespace Quavelio.Tests
{
    public class OptionTests
    {
        [Fact]
        public void Option_replies_merge_into_a_model_row_with_its_makers_options_and_prices()
        {
            // The three replies OptionHandler.getStatePriceDataList joins: /settings/cond resp.opts,
            // /settings/phones2 resp.makers and /prices/options/{date} resp.phones.
            List<OptionData> headers = JsonConvert.DeserializeObject<List<OptionData>>(
                @"[{""opt_id"":""11"",""opt_type"":""O"",""opt_name"":""액정파손""},{""opt_id"":""12"",""opt_type"":""O"",""opt_name"":""잔상""}]");
            List<DeviceOptionDataAPI> makers = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(
                @"[{""maker_id"":""1"",""opts"":[{""opt_id"":""12"",""opt_type"":""O"",""opt_name"":""잔상""}]}]");
            List<DeviceOptionDataAPI> prices = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(
                @"[{""model_id"":""15"",""opts"":[{""opt_id"":""12"",""opt_price"":-30000}]}]");

            DeviceOptionData row = new DeviceOptionData { maker_id = "1", model_id = "15" };
            row.CompareOpts(headers);
            row.CompareOpts(makers[0].opts);
            row.InsertPrice(prices[0], false);

            Assert.Equal(2, row.opts.Count);
            Assert.Equal("액정파손", row.opts[0].Opt_Name);
            Assert.False(row.opts[0].Is_Enabled);
            Assert.True(row.opts[1].Is_Enabled);
            Assert.Equal(-30000, row.opts[1].Opt_price);
            Assert.False(row.opts[1].Is_Changed);

            // Prices copied from another day are flagged so the next save posts them.
            row.InsertPrice(prices[0], true);
            Assert.True(row.opts[1].Is_Changed);
            row.opts[0].Opt_price = 5000;
            Assert.True(row.opts[0].Is_Changed);
        }

        [Fact]
        public void Grade_price_reply_loads_unflagged_and_an_edit_flags_only_that_grade()
        {
            // OptionHandler.getCapacityPriceDataList reads /prices/grades/{date} resp.phones and
            // shows a copy of each model; the save posts only flagged grades.
            List<DeviceGradeData> reply = JsonConvert.DeserializeObject<List<DeviceGradeData>>(
                @"[{""maker_id"":""1"",""model_id"":""1"",""model_no"":""SM-G991N"",""model_name_kor"":""갤럭시 S21"",
                    ""caps"":[{""cap"":""256"",""grades"":[{""gr_id"":""1"",""gr_price"":100000},{""gr_id"":""4"",""gr_price"":300000}]},
                              {""cap"":""0"",""grades"":[{""gr_id"":""1"",""gr_price"":0}]}]}]");

            DeviceGradeData row = new DeviceGradeData(reply[0]);

            Assert.Equal("256G", row.caps[0].Opt_Name);
            Assert.Equal("기본", row.caps[1].Opt_Name);
            Assert.Equal(300000, row.caps[0].grades[1].Gr_price);
            Assert.DoesNotContain(row.caps.SelectMany(c => c.grades), g => g.Is_Changed);

            row.caps[0].grades[1].Gr_price = 280000;

            Assert.Equal(new[] { "4" }, row.caps.SelectMany(c => c.grades).Where(g => g.Is_Changed).Select(g => g.Gr_ID));
        }
    }
}
