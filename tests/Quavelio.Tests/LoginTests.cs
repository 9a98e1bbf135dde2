using System.Collections.Generic;
using JWT.Algorithms;
using JWT.Builder;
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
    }
}
