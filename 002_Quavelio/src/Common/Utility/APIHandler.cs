using System;
using RestSharp;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// 거래 서버 REST 요청 생성
    /// </summary>
    /// <remarks>
    /// 서버 주소는 설정 키 Api_Url 에서 읽습니다. 절대 주소로 만든 요청은 그 주소로 갑니다.
    /// </remarks>
    public class APIHandler
    {
        public RestClient client;

        public APIHandler()
        {
            string url = ConfigHandler.GetAppConfig("Api_Url");
            client = Uri.IsWellFormedUriString(url, UriKind.Absolute) ? new RestClient(url) : new RestClient();
        }

        /// <summary>
        /// check: 서버 주소가 설정되어 있는지
        /// </summary>
        public APIHandler(out bool check) : this()
        {
            check = client.BaseUrl != null;
        }

        public RestRequest Get(string resource)
        {
            return new RestRequest(resource, Method.GET);
        }

        public RestRequest Post(string resource)
        {
            return new RestRequest(resource, Method.POST);
        }

        public RestRequest Put(string resource)
        {
            return new RestRequest(resource, Method.PUT);
        }

        public RestRequest Delete(string resource)
        {
            return new RestRequest(resource, Method.DELETE);
        }
    }
}
