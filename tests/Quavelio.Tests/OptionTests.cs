using System.Collections.Generic;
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
    }
}
