using Quavelio.Common.Utility;
using Quavelio.Model.Product;
using RestSharp;
using Xunit;

namespace Quavelio.Tests
{
    [Collection("AppConfig")]
    public class UtilityTests
    {
        [Fact]
        public void Config_value_written_is_read_back_and_a_missing_key_reads_empty()
        {
            ConfigHandler.SetAppConfig("Site_Name", "강남점");

            Assert.Equal("강남점", ConfigHandler.GetAppConfig("Site_Name"));
            Assert.Equal("", ConfigHandler.GetAppConfig("No_Such_Key"));
        }

        [Fact]
        public void Requests_go_to_the_configured_server_with_their_method()
        {
            APIHandler api = new APIHandler(out bool check);
            RestRequest post = api.Post("/auth/pc3");
            RestRequest put = api.Put("/pc/S-7");

            Assert.True(check);
            Assert.Equal(Method.POST, post.Method);
            Assert.Equal(Method.PUT, put.Method);
            Assert.Equal(ConfigHandler.GetAppConfig("Api_Url") + "/auth/pc3", api.client.BuildUri(post).ToString());
            Assert.Equal("http://update.test/v3/update/pc/1.0.0", api.client.BuildUri(api.Get("http://update.test/v3/update/pc/1.0.0")).ToString());
        }

        [Fact]
        public void Label_areas_saved_by_the_printer_screen_print_those_fields_and_the_areas_memo()
        {
            // ViewModel_PrinterBase saves each area as the comma list of ticked field numbers.
            // (Kept in this class: tests that write the config file must not run in parallel.)
            ConfigHandler.SetAppConfig("A_Area", "3,7");
            ConfigHandler.SetAppConfig("B_Area", "11");
            ConfigHandler.SetAppConfig("B_Memo", "매장 보관");
            GoodsData goods = new GoodsData { Model_name_kor = "갤럭시 S21", Phone_color = "블랙" };
            USBPrinterHandler handler = new USBPrinterHandler();

            Assert.Equal("갤럭시 S21 / 블랙", handler.setPrintArea("A", ConfigHandler.GetAppConfig("A_Area"), goods));
            Assert.Equal("매장 보관", handler.setPrintArea("B", ConfigHandler.GetAppConfig("B_Area"), goods));
            // Nothing ticked is saved as "" and prints nothing.
            Assert.Equal("", handler.setPrintArea("A", "", goods));
            // A unit not yet stocked has no 입고일: its slot stays empty.
            Assert.Equal("갤럭시 S21 / ", handler.setPrintArea("A", "3,2", goods));
        }
    }
}
