/*
 * Checks how option settings from several server replies are merged into per-model and per-maker
 * rows, and how edits are flagged for saving. The first test builds one model row in a fixed
 * order: all option headers, then the maker's enabled subset, then the prices. The second test
 * turns replies into colour rows that carry one tick per maker column, then turns those ticks back
 * into per-maker lists. The third test checks that a loaded grade-price copy starts clean and
 * flags only the grade that is edited.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Quavelio.Model.Product;
using Quavelio.Model.Setting;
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
            // The first call creates one entry per header (two, in reply order). The second call,
            // with maker 1's list, enables only the options it names: 12 is enabled and 11 is not.
            row.CompareOpts(headers);
            row.CompareOpts(makers[0].opts);
            // Passing false loads the price as read, so the -30000 set on option 12 does not mark
            // it changed.
            row.InsertPrice(prices[0], false);

            Assert.Equal(2, row.opts.Count);
            Assert.Equal("액정파손", row.opts[0].Opt_Name);
            Assert.False(row.opts[0].Is_Enabled);
            Assert.True(row.opts[1].Is_Enabled);
            Assert.Equal(-30000, row.opts[1].Opt_price);
            Assert.False(row.opts[1].Is_Changed);

            // Prices copied from another day are flagged so the next save posts them.
            row.InsertPrice(prices[0], true);
            // Passing true for the same reply flags the copied price, so the next save posts it.
            Assert.True(row.opts[1].Is_Changed);
            // Setting Opt_price through the property flags the option even though it is disabled.
            row.opts[0].Opt_price = 5000;
            Assert.True(row.opts[0].Is_Changed);
        }

        [Fact]
        public void Maker_ticks_read_from_the_option_replies_are_saved_back_per_maker()
        {
            // /settings/cond resp.opts (colours and options) and /settings/phones2 resp.makers, as the 기기옵션 screen loads them.
            List<OptionData> opts = JsonConvert.DeserializeObject<List<OptionData>>(
                @"[{""opt_id"":""21"",""opt_type"":""C"",""opt_name"":""블랙""},{""opt_id"":""22"",""opt_type"":""C"",""opt_name"":""화이트""},
                   {""opt_id"":""11"",""opt_type"":""O"",""opt_name"":""액정파손""}]");
            List<DeviceOptionDataAPI> makers = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(
                @"[{""maker_id"":""1"",""opts"":[{""opt_id"":""21""},{""opt_id"":""11""}]},{""maker_id"":""2"",""opts"":[{""opt_id"":""22""}]}]");
            // With the first entry removed, three maker columns remain, which later come back as
            // maker ids "1", "2" and "3".
            MakerDataList columns = new MakerDataList().GetMakerDataList();
            columns.Remove(columns[0]);

            ObservableCollection<OptionMakerData> colors = new ObservableCollection<OptionMakerData>();
            // "C" keeps only colour headers, so 액정파손 (type O) gets no row. Each row is ticked
            // where a maker's opts contain its id: 21 is listed under maker 1 and 22 under maker
            // 2, while the third column has neither.
            OptionMakerHandler.FillOptionMakerList(colors, opts, makers, columns, "C");

            Assert.Equal(new[] { "블랙", "화이트" }, colors.Select(c => c.Opt_name));
            Assert.Equal(new[] { true, false, false }, colors[0].MakerList.Select(m => m.Maker_Used));
            Assert.Equal(new[] { false, true, false }, colors[1].MakerList.Select(m => m.Maker_Used));

            // Each row has its own ticks: LG on for 화이트 only, 삼성 off for 블랙.
            colors[1].MakerList[2].Maker_Used = true;
            colors[0].MakerList[0].Maker_Used = false;
            // Rebuilds one DeviceOptionData per column, in column order. After the edits, maker 1
            // has nothing enabled, maker 2 keeps 22, and maker 3 gains 22.
            ObservableCollection<DeviceOptionData> sent = OptionMakerHandler.GetDeviceOptionList(colors, "C");

            Assert.Equal(new[] { "1", "2", "3" }, sent.Select(d => d.maker_id));
            Assert.Empty(sent[0].opts.Where(o => o.Is_Enabled));
            Assert.Equal(new[] { "22" }, sent[1].opts.Where(o => o.Is_Enabled).Select(o => o.Opt_ID));
            Assert.Equal(new[] { "22" }, sent[2].opts.Where(o => o.Is_Enabled).Select(o => o.Opt_ID));
            // Every option sent carries the type that was passed in, so the save stays limited to
            // colours.
            Assert.All(sent.SelectMany(d => d.opts), o => Assert.Equal("C", o.Opt_Type));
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

            // The reply row is copied for display. Capacity "256" is shown as "256G" and "0" is
            // shown as 기본.
            DeviceGradeData row = new DeviceGradeData(reply[0]);

            Assert.Equal("256G", row.caps[0].Opt_Name);
            Assert.Equal("기본", row.caps[1].Opt_Name);
            Assert.Equal(300000, row.caps[0].grades[1].Gr_price);
            Assert.DoesNotContain(row.caps.SelectMany(c => c.grades), g => g.Is_Changed);

            // Editing one price flags only that grade (gr_id 4), so the save posts just this one.
            row.caps[0].grades[1].Gr_price = 280000;

            Assert.Equal(new[] { "4" }, row.caps.SelectMany(c => c.grades).Where(g => g.Is_Changed).Select(g => g.Gr_ID));
        }
    }
}
