using System.Collections.Generic;
using JWT.Algorithms;
using JWT.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quavelio.Model.Login;
using Xunit;

namespace Quavelio.Tests
{
    public class LoginTests
    {
        [Fact]
        public void Token_fills_the_identity_from_its_claims()
        {
            string token = JwtBuilder.Create()
                .WithAlgorithm(new HMACSHA256Algorithm())
                .WithSecret("secret")
                .AddClaims(new Dictionary<string, object> { { "puid", "P-1" }, { "site_id", "S-7" }, { "user_id", "shop01" } })
                .Encode();

            LoginData login = new LoginData { Token = token };

            Assert.Equal("P-1", login.Puid);
            Assert.Equal("S-7", login.Site_id);
            Assert.Equal("shop01", login.User_id);
            Assert.Equal("shop01", login.Site_name);
        }

        [Fact]
        public void Site_record_read_from_the_server_is_sent_back_with_the_same_fields_and_nothing_else()
        {
            JObject site = JObject.Parse(@"{ ""site_id"": ""S-7"", ""site_name"": ""shop01"", ""co_name"": ""강남폰"",
                ""co_area"": ""02"", ""co_manager"": ""김철수"", ""co_email"": ""a@b.kr"", ""co_contact1"": ""010-1234-5678"",
                ""co_contact2"": """", ""co_addr"": ""서울"", ""bank_name"": ""국민"", ""bank_acc_no"": ""123"",
                ""bank_acc_holder"": ""김철수"", ""tax_no"": ""123-45-67890"", ""tax_co_name"": ""강남폰"",
                ""tax_co_repr"": ""김철수"", ""tax_co_info1"": """", ""tax_co_info2"": """", ""last_grade_date"": ""2024-03-01"",
                ""last_opt_date"": ""2024-03-02"", ""is_active"": ""1"", ""imei_credit"": 30 }");

            SiteData data = JsonConvert.DeserializeObject<SiteData>(site.ToString());
            data.Co_addr = "서울 강남구";
            JObject sent = JObject.Parse(JsonConvert.SerializeObject(new SiteDataAPI(new SiteData(data))));

            site["co_addr"] = "서울 강남구";
            Assert.True(JToken.DeepEquals(site, sent), sent.ToString());
        }
    }
}
