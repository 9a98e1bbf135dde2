/*
 * Checks that login and staff models are filled correctly from a signed token and from server
 * JSON, and that a site record survives a read-and-send round trip. The token test builds an HS256
 * JWT with three claims and only assigns it to LoginData.Token, so the identity properties must be
 * derived from that token. The site test reads a JSON record into SiteData, edits one field,
 * copies it, wraps it in SiteDataAPI and serializes it again. The staff test reads a member row
 * and an invite row from the same list.
 */
using System;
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
            // Only the payload claims are asserted on; the secret and algorithm just produce a
            // well-formed token.
            string token = JwtBuilder.Create()
                .WithAlgorithm(new HMACSHA256Algorithm())
                .WithSecret("secret")
                .AddClaims(new Dictionary<string, object> { { "puid", "P-1" }, { "site_id", "S-7" }, { "user_id", "shop01" } })
                .Encode();

            LoginData login = new LoginData { Token = token };

            Assert.Equal("P-1", login.Puid);
            Assert.Equal("S-7", login.Site_id);
            Assert.Equal("shop01", login.User_id);
            // The token has no site name claim, yet Site_name is expected to equal the user_id
            // claim value.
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

            // Going through JSON text fills SiteData by its JSON property mapping, the same way a
            // server reply would.
            SiteData data = JsonConvert.DeserializeObject<SiteData>(site.ToString());
            data.Co_addr = "서울 강남구";
            // The record passes through the SiteData copy constructor and then SiteDataAPI, so a
            // field that either one drops, renames or retypes shows up in the comparison below.
            JObject sent = JObject.Parse(JsonConvert.SerializeObject(new SiteDataAPI(new SiteData(data))));

            // Making the same edit on the expected side leaves the address as the only change
            // allowed. DeepEquals compares key sets and value types too, so an extra key, a
            // missing key, or imei_credit sent as text would fail; the message prints what was
            // sent.
            site["co_addr"] = "서울 강남구";
            Assert.True(JToken.DeepEquals(site, sent), sent.ToString());
        }

        [Fact]
        public void Staff_reply_lists_members_and_the_join_codes_sent()
        {
            // UserHandler.getUserList reads /pc/{site_id}/users resp.users; a join code sent is a row
            // with no user_id yet.
            List<UserData> users = JsonConvert.DeserializeObject<List<UserData>>(@"[
                { ""puid"": ""1"", ""site_id"": ""S-7"", ""user_id"": ""shop01"", ""pu_name"": ""김철수"", ""phone_no"": ""010-1234-5678"",
                  ""perm"": ""1111"", ""inv_code"": """", ""created_at"": ""2024-03-05T10:30:00"", ""is_admin"": 1 },
                { ""puid"": ""9"", ""site_id"": ""S-7"", ""user_id"": """", ""pu_name"": """", ""inv_code"": ""256177"",
                  ""inv_phone_no"": ""010-4444-5555"", ""inv_status_text"": ""초대중"", ""created_at"": ""2024-03-06T09:00:00"", ""is_admin"": 0 }]");

            Assert.Equal("김철수", users[0].Pu_name);
            Assert.Equal(1, users[0].Is_admin);
            Assert.Equal(new DateTime(2024, 3, 5, 10, 30, 0), users[0].Created_at);
            // The invite row has no user yet, and its empty user_id stays "" rather than null.
            Assert.Equal("", users[1].User_id);
            Assert.Equal("256177", users[1].Inv_code);
            Assert.Equal("010-4444-5555", users[1].Inv_phone_no);
        }
    }
}
