/*
 * Holds the signed-in user's session values as bindable properties, each stored through the base
 * class's SetProperty. Assigning Token is the entry point. Its setter stores the raw string and
 * then decodes it as a JWT, copying the puid, site_id and user_id claims into Puid, Site_id,
 * Site_name and User_id. The decode leaves Is_admin, User_pass and Pc_env untouched, so they must
 * be set separately.
 */
using Quavelio.Base;
using JWT;
using JWT.Algorithms;
using JWT.Exceptions;
using JWT.Serializers;
using Newtonsoft.Json.Linq;
using System;

namespace Quavelio.Model.Login
{
    public class LoginData : ViewModelBase
    {
        private String puid;
        public String Puid
        {
            get
            {
                return puid;
            }
            set
            {
                SetProperty(ref puid, value);
            }
        }

        private String site_name;
        public String Site_name
        {
            get
            {
                return site_name;
            }
            set
            {
                SetProperty(ref site_name, value);
            }
        }

        private String site_id;
        public String Site_id
        {
            get
            {
                return site_id;
            }
            set
            {
                SetProperty(ref site_id, value);
            }
        }

        private String user_id;
        public String User_id
        {
            get
            {
                return user_id;
            }
            set
            {
                SetProperty(ref user_id, value);
            }
        }

        private String user_pass;
        public String User_pass
        {
            get
            {
                return user_pass;
            }
            set
            {
                SetProperty(ref user_pass, value);
            }
        }

        private String pc_env;
        public String Pc_env
        {
            get
            {
                return pc_env;
            }
            set
            {
                SetProperty(ref pc_env, value);
            }
        }

        private String token;
        public String Token
        {
            get
            {
                return token;
            }
            set
            {
                // The token is stored before decoding starts. If decoding then fails, Token keeps
                // the new value while the claim-derived properties keep their earlier values.
                SetProperty(ref token, value);
                DecodingToken();
            }
        }

        private int is_admin;
        public int Is_admin
        {
            get
            {
                return is_admin;
            }
            set
            {
                SetProperty(ref is_admin, value);
            }
        }

        /// <summary>
        /// Builds a Json.NET serializer, a UTC clock, a validator and an HMAC-SHA algorithm
        /// factory, decodes Token into its payload JSON, and reads the claims by name. Only the
        /// expired-token and signature exceptions are caught, and those only write a line to the
        /// console. Any other failure propagates out of the Token setter to whoever assigned it.
        /// For example, a missing claim makes the indexer return null, and the ToString call then
        /// throws.
        /// </summary>
        private void DecodingToken()
        {
            try
            {
                IJsonSerializer serializer = new JsonNetSerializer();
                IDateTimeProvider provider = new UtcDateTimeProvider();
                IJwtValidator jwtValidator = new JwtValidator(serializer, provider);
                IBase64UrlEncoder bEncoder = new JwtBase64UrlEncoder();
                var decoder = new JwtDecoder(serializer, jwtValidator, bEncoder, new HMACSHAAlgorithmFactory());
                var json = decoder.Decode(Token);
                var decodingLogin = JObject.Parse(json);
                Puid = decodingLogin["puid"].ToString();
                Site_id = decodingLogin["site_id"].ToString();
                Site_name = decodingLogin["user_id"].ToString();
                User_id = decodingLogin["user_id"].ToString();

            }
            catch (TokenExpiredException)
            {
                Console.WriteLine("Token has expired");
            }
            catch (SignatureVerificationException)
            {
                Console.WriteLine("Token has invalid signature");
            }
        }
    }
}
