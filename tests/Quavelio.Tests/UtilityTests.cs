using Quavelio.Common.Utility;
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
    }
}
